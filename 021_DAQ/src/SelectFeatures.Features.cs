using System.Collections.Generic;
using FendaRel;

namespace DAQ
{
    public partial class SelectFeatures
    {
        /// <summary>
        /// Lists the features stored in the open data file, as the feature viewer saves them: the
        /// section "SavedFeatues" holds "NumberOfFeatures" and "NameOfFeatureNr" + i, each name
        /// being the feature's own section with its "NiceName" and "Channel".
        /// </summary>
        private void GetListFromIO(ref List<string> featureNames, ref List<string> displayNames)
        {
            IoGComponent ioGComponent = ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(SupportedIoGComponentName) as IoGComponent;
            IOElementCLI savedFeatures = ioGComponent.OpenReplayIOSection("SavedFeatues");
            // a recording made without the feature viewer has no features
            if (savedFeatures == null || !savedFeatures.contains("NumberOfFeatures"))
                return;

            int numberOfFeatures;
            savedFeatures.read("NumberOfFeatures", out numberOfFeatures);
            for (int i = 0; i < numberOfFeatures; i++)
            {
                string featureName = null;
                savedFeatures.read("NameOfFeatureNr" + i, ref featureName);

                IOElementCLI feature = ioGComponent.OpenReplayIOSection(featureName);
                string niceName = null;
                int channel;
                feature.read("NiceName", ref niceName);
                feature.read("Channel", out channel);

                featureNames.Add(featureName);
                displayNames.Add(niceName + " (Channel " + channel + ")");
            }
        }
    }
}
