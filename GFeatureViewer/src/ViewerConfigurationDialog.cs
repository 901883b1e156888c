using System;
using System.Linq;
using System.Windows.Forms;
using FendaRel;

namespace GFeatureViewer
{
    /// <summary>
    /// The features of the feature viewer (menu "Features..."): a feature component chosen for an
    /// available channel is added to the list, a selected feature removed from it. OK configures
    /// the viewer with the list, so its features and panes are rebuilt as a loaded setup rebuilds
    /// them; Cancel leaves the viewer as it is.
    /// </summary>
    public partial class ViewerConfigurationDialog : GComponentForm
    {
        private Viewer m_Viewer;

        public ViewerConfigurationDialog()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            m_Viewer = (Viewer)TargetGComponent;
        }

        /// <summary>
        /// Lists the viewer's channels, the loaded feature components and the features shown now.
        /// </summary>
        public override void PreShow()
        {
            ViewerConfiguration configuration = (ViewerConfiguration)m_Viewer.GetConfiguration();
            m_AvailableChannelsListBox.Items.Clear();
            foreach (int channelNumber in configuration.AvailableChannelNumbers)
            {
                m_AvailableChannelsListBox.Items.Add(new AvailableChannelListBoxItem(channelNumber));
            }
            m_FeatureComboBox.Items.Clear();
            foreach (GFeatureComponent component in m_Viewer.GetFeatureGComponents())
            {
                m_FeatureComboBox.Items.Add(new FeatureComboBoxItem(component));
            }
            m_SelectedFeaturesListBox.Items.Clear();
            foreach (GFeature feature in configuration.GetAvailableGFeatures())
            {
                m_SelectedFeaturesListBox.Items.Add(new SelectedChannelListBoxItem(feature.ChannelToObserve(), feature));
            }
        }

        /// <summary>
        /// The new feature's number follows every number of the list and of the viewer's features,
        /// so it gets a configuration of its own ("number component").
        /// </summary>
        private void m_AddButton_Click(object sender, EventArgs e)
        {
            AvailableChannelListBoxItem channel = m_AvailableChannelsListBox.SelectedItem as AvailableChannelListBoxItem;
            FeatureComboBoxItem featureItem = m_FeatureComboBox.SelectedItem as FeatureComboBoxItem;
            if (channel == null || featureItem == null)
            {
                return;
            }
            int number = m_SelectedFeaturesListBox.Items.Cast<SelectedChannelListBoxItem>().Select(item => item.Feature.GetConfiguration().name)
                .Concat(((ViewerConfiguration)m_Viewer.GetConfiguration()).SelectedFeatures.Select(selected => selected.second))
                .Select(name => GFeatureConfig.ExtractFeatureNumber(name) ?? -1).DefaultIfEmpty(-1).Max() + 1;
            GFeature feature = m_Viewer.CreateFeature(GFeatureConfig.MakeConfigurationName(number, featureItem.Component.Name), channel.ChannelNumber);
            m_SelectedFeaturesListBox.Items.Add(new SelectedChannelListBoxItem(channel.ChannelNumber, feature));
        }

        private void m_RemoveButton_Click(object sender, EventArgs e)
        {
            m_SelectedFeaturesListBox.Items.Remove(m_SelectedFeaturesListBox.SelectedItem);
        }

        private void m_OkButton_Click(object sender, EventArgs e)
        {
            ViewerConfiguration configuration = (ViewerConfiguration)m_Viewer.GetConfiguration().Clone();
            configuration.SelectedFeatures.Clear();
            configuration.GetAvailableGFeatures().Clear();
            foreach (SelectedChannelListBoxItem item in m_SelectedFeaturesListBox.Items)
            {
                configuration.SelectedFeatures.Add(new pair<int, string>(item.ChannelNumber, item.Feature.GetConfiguration().name));
                configuration.GetAvailableGFeatures().Add(item.Feature);
            }
            m_Viewer.Configure(configuration);
        }
    }
}
