/*
 * Binds a feature to one channel. Constructing an item writes the channel into the feature's
 * configuration and calls the feature's Init, so creating the item changes the feature itself. The
 * display text is the channel number followed by the configuration's description.
 */
using FendaRel;

namespace GFeatureViewer
{
    class SelectedChannelListBoxItem
    {
        private int m_ChannelNumber;
        private GFeature m_Feature;
        private string m_ChannelString;

        public SelectedChannelListBoxItem(int channelNumber, GFeature feature)
        {
            m_ChannelNumber = channelNumber;
            m_Feature = feature;
            // For example, channel 2 with description "Peak" gives "2 Peak"; the description is
            // read once and is not refreshed later.
            m_ChannelString = "" + channelNumber + " " + feature.GetConfiguration().description;

            // The channel is stored in the configuration before Init is called, so the feature is
            // initialised with that channel already set.
            feature.GetConfiguration().ChannelToObserve = channelNumber;
            feature.Init();
        }

        public override string ToString()
        {
            return m_ChannelString;
        }

        #region Properties

        /// <summary>
        /// These setters only change the item's fields; they neither rebind the feature's channel
        /// nor rebuild ChannelString.
        /// </summary>
        public int ChannelNumber { get => m_ChannelNumber; set => m_ChannelNumber = value; }
        public GFeature Feature { get => m_Feature; set => m_Feature = value; }
        public string ChannelString { get => m_ChannelString; set => m_ChannelString = value; }
        
        #endregion
    }
}
