using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bravofen.Devices
{
    /// <summary>
    /// Titled square grid of channel displays for the configured channels firstChannel..lastChannel.
    /// Channels the device does not provide keep their place but are disabled.
    /// </summary>
    public class ImpedanceGroupControl<T> : UserControl where T : AnalogChannelConfiguration
    {
        private readonly GroupBox _groupBox;
        private readonly SortedDictionary<ushort, ImpedanceChannelControl> _channelControls;
        private int _channelCount;
        private Rectangle _channelControlsRectangle;
        private Size _channelSize;

        public ImpedanceGroupControl(SerializableDictionary<ushort, T> channelsConfiguration, ushort firstChannel, ushort lastChannel, string title, int x, int y)
        {
            Location = new Point(x, y);
            _groupBox = new GroupBox();
            _groupBox.Text = title;
            _groupBox.Dock = DockStyle.Fill;
            _groupBox.Layout += new LayoutEventHandler(GroupBox_Layout);

            _channelControls = new SortedDictionary<ushort, ImpedanceChannelControl>();
            for (int channel = firstChannel; channel <= lastChannel; channel++)
            {
                T channelConfiguration;
                if (!channelsConfiguration.TryGetValue((ushort)channel, out channelConfiguration))
                {
                    continue;
                }

                ImpedanceChannelControl channelControl = new ImpedanceChannelControl(channel.ToString());
                channelControl.Enabled = channelConfiguration.Available;
                if (channelConfiguration.Available)
                {
                    _channelCount++;
                }

                _channelControls.Add((ushort)channel, channelControl);
                _groupBox.Controls.Add(channelControl);
            }

            Controls.Add(_groupBox);
        }

        /// <summary>
        /// The display of the channel, or null if the group does not hold it.
        /// </summary>
        public ImpedanceChannelControl this[ushort channel]
        {
            get
            {
                ImpedanceChannelControl channelControl;
                return _channelControls.TryGetValue(channel, out channelControl) ? channelControl : null;
            }
        }

        public IEnumerable<ImpedanceChannelControl> ImpedanceChannelControls
        {
            get { return _channelControls.Values; }
        }

        /// <summary>
        /// Number of available channels.
        /// </summary>
        public int ChannelCount
        {
            get { return _channelCount; }
        }

        public int ChannelCountIncludingNotAvailableChannels
        {
            get { return _channelControls.Count; }
        }

        /// <summary>
        /// Area covered by the channel displays, relative to the group's content.
        /// </summary>
        public Rectangle ChannelControlsRectangle
        {
            get { return _channelControlsRectangle; }
        }

        public Size ChannelSize
        {
            get { return _channelSize; }
        }

        /// <summary>
        /// Lays the displays out row by row in the largest squares that fit, e.g. 16 channels as
        /// 4 x 4.
        /// </summary>
        private void GroupBox_Layout(object sender, LayoutEventArgs e)
        {
            Rectangle area = _groupBox.DisplayRectangle;
            int count = Math.Max(_channelControls.Count, 1);
            int columns = (int)Math.Ceiling(Math.Sqrt(count));
            int rows = (int)Math.Ceiling((double)count / columns);
            int side = Math.Max(Math.Min(area.Width / columns, area.Height / rows), 1);

            _channelSize = new Size(side, side);
            _channelControlsRectangle = new Rectangle(area.Left, area.Top, columns * side, rows * side);

            int index = 0;
            foreach (ImpedanceChannelControl channelControl in _channelControls.Values)
            {
                channelControl.Bounds = new Rectangle(area.Left + (index % columns) * side, area.Top + (index / columns) * side, side, side);
                index++;
            }
        }
    }
}
