using System;
using System.Collections.Generic;

namespace Bravofen.GScope.Common.VectorScope
{
    /// <summary>
    ///     Serves as an abstract entity representation of the vectorscope to control it.
    /// </summary>
    [Serializable]
    public class PlotConfiguration
    {
        #region fields
        private IList<ChannelConfiguration> _channels = new List<ChannelConfiguration>();
        #endregion

        #region properties
        /// <summary>
        ///     Gets or sets the channels.
        /// </summary>
        public IList<ChannelConfiguration> Channels
        {
            // The getter returns the live list, so callers change the configuration directly. The
            // [Serializable] attribute requires the list type to be serializable as well.
            get { return _channels; }
            set
            {
                // Null is rejected so readers never see a missing list. An empty list is allowed.
                if (value == null)
                    throw new ArgumentNullException("Channels");
                _channels = value;
            }
        }
        #endregion
    }
}
