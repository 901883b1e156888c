using System;
using System.Collections.Generic;
using FendaRel;

namespace GFeatureViewer
{

    /// <summary>
    /// Contains the feature viewer configuration items.
    /// </summary>
    [Serializable]
    public class ViewerConfiguration : ConfigurationDataBase
    {
        #region -------------------- fields ------------------

        /// <summary>
        /// List of channel numbers to choose from.
        /// </summary>
        private List<int> m_AvailableChannelNumbers;

        /// <summary>
        /// List of channel number to choose from.
        /// </summary>
        private List<int> m_AvailableRealChannelNumbers;

        /// <summary>
        /// List of selected (<b>channelnumber</b>,<b>featuretypename</b>)-pairs.
        /// </summary>
        private List<pair<int, string>> m_SelectedFeatures;

        /// <summary>
        /// List of GFeatures defined.
        /// </summary>
        protected List<GFeature> m_AvailableGFeatures = null;
        #endregion
        #region -------------------- Methods -------------------
        /// <summary>
        /// Initializes class instance with default values.
        /// </summary>
        public ViewerConfiguration()
        {
            // Name must be set because Clone calls Name.Clone; every list starts empty rather than
            // null.
            Name = "GFeatureViewer";
            AvailableChannelNumbers = new List<int>();
            AvailableRealChannelNumbers = new List<int>();
            SelectedFeatures = new List<pair<int, string>>();

            m_AvailableGFeatures = new List<GFeature>();
        }

        /// <summary>
        /// Implements deep copy of ViewerConfiguration class.
        /// </summary>
        /// <returns>A deep copy of the ViewerConfiguration</returns>
        public override object Clone()
        {
            // The copy gets its own lists, so adding or removing items in it leaves this
            // instance's lists unchanged. The GFeature items themselves are added by reference.
            ViewerConfiguration c = new ViewerConfiguration();
            c.Name = (string)Name.Clone();

            c.AvailableChannelNumbers = new List<int>();
            foreach (GFeature item in m_AvailableGFeatures)
            {
                GFeature f = item;
                c.m_AvailableGFeatures.Add(f);
            }
            foreach (int i in AvailableChannelNumbers)
            {
                c.AvailableChannelNumbers.Add(i);
            }
            foreach (int j in AvailableRealChannelNumbers)
            {
                c.AvailableRealChannelNumbers.Add(j);
            }
            foreach (pair<int, string> g in SelectedFeatures)
            {
                c.SelectedFeatures.Add(g);
            }
            return c;

        }
        #endregion
        #region ---------- Properties ----------
        /// <summary>
        /// List of channel numbers to choose from.
        /// </summary>
        public List<int> AvailableChannelNumbers
        {
            // The setters store the caller's list as is, so later changes the caller makes to it
            // show up in this configuration.
            set { m_AvailableChannelNumbers = value; }
            get { return m_AvailableChannelNumbers; }
        }

        /// <summary>
        /// List of channel numbers to choose from.
        /// </summary>
        public List<int> AvailableRealChannelNumbers
        {
            set { m_AvailableRealChannelNumbers = value; }
            get { return m_AvailableRealChannelNumbers; }
        }

        /// <summary>
        /// List of selected (<b>channelnumber</b>,<b>featuretypename</b>)-pairs.
        /// </summary>
        public List<pair<int, string>> SelectedFeatures
        {
            set { this.m_SelectedFeatures = value; }
            get { return this.m_SelectedFeatures; }
        }

        /// <summary>
        /// Gets list of all GFeatures.
        /// </summary>
        /// <returns>List of GFeatures</returns>
        public List<GFeature> GetAvailableGFeatures()
        {

            // Returns the internal list itself, so changes made by the caller alter this
            // configuration.
            return m_AvailableGFeatures;
        }

        #endregion
    }
}
