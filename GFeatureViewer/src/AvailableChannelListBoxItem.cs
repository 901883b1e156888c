/*
 * Wraps a channel number together with its decimal text, which is built once in the constructor.
 * ToString returns that stored text.
 */
namespace GFeatureViewer
{
    class AvailableChannelListBoxItem
    {
        private int m_ChannelNumber;
        private string m_ChannelString;

        public AvailableChannelListBoxItem(int channelNumber)
        {
            m_ChannelNumber = channelNumber;
            // Concatenating with an empty string gives the int's decimal text, e.g. 7 gives "7"
            // and -1 gives "-1".
            m_ChannelString = "" + channelNumber;
        }

        public override string ToString()
        {
            return m_ChannelString;
        }

        #region Properties

        public int ChannelNumber { get => m_ChannelNumber; set => m_ChannelNumber = value; }
        /// <summary>
        /// The two setters are independent: assigning ChannelNumber later does not rebuild
        /// ChannelString, so ToString keeps showing the old number.
        /// </summary>
        public string ChannelString { get => m_ChannelString; set => m_ChannelString = value; }
        #endregion
    }
}
