/*
 * Base for builders that fill a device description with channel properties; subclasses implement
 * BuildChannelProperties and can collect analog channel properties in the shared list.
 */
using System.Collections.Generic;
using FendaRel;
using Bravofen.Devices;

namespace GHiAmpComponent
{
    abstract class ComponentDescriptionBuilder
    {
        #region members

        private List<ChannelProperties> _analogChannelProperties;

        #endregion

        #region properties

        public List<ChannelProperties> AnalogChannelProperties
        {
            get { return _analogChannelProperties; }
            set { _analogChannelProperties = value; }
        }

        #endregion

        #region abstract

        /// <summary>
        /// logicalChannelBase is passed by ref so an implementation can advance it from one device
        /// to the next.
        /// </summary>
        public abstract void BuildChannelProperties(ComponentDeviceConfiguration deviceConfiguration, DAQDeviceDescription deviceDescription, int deviceNumber, bool acquiredChannelsOnly, ref int logicalChannelBase);

        #endregion
    }
}
