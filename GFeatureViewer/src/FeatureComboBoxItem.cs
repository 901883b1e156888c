/*
 * Pairs a feature component with its description's NiceName, read once at construction, and
 * returns that name from ToString as the item's display text.
 */
using FendaRel;

namespace GFeatureViewer
{
    class FeatureComboBoxItem
    {
        private GFeatureComponent m_FeatureComp;
        private string m_FeatureString;

        public FeatureComboBoxItem(GFeatureComponent component)
        {
            m_FeatureComp = component;
            // The component and its Description must be non-null here; the name is copied now, so
            // later changes to the description's NiceName are not reflected.
            m_FeatureString = m_FeatureComp.Description.NiceName;
        }

        public override string ToString()
        {
            return m_FeatureString;
        }

        /// <summary>
        /// Replacing Component does not refresh FeatureString; set both to keep the displayed name
        /// consistent.
        /// </summary>
        public GFeatureComponent Component { get => m_FeatureComp; set => m_FeatureComp = value; }
        public string FeatureString { get => m_FeatureString; set => m_FeatureString = value; }
    }
}
