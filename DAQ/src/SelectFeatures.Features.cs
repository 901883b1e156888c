using System.Collections.Generic;
using System.IO;
using FendaRel;
using IoHdf5 = IoHdf5GComponent.IoHdf5GComponent;

namespace DAQ
{
    public partial class SelectFeatures
    {
        /// <summary>
        /// Lists the features stored in the open data file, as the feature viewer saves them; each
        /// feature's own section holds its "NiceName" and "Channel".
        /// </summary>
        private void GetListFromIO(ref List<string> featureNames, ref List<string> displayNames)
        {
            IoGComponent ioGComponent = ApplicationConfigurator.GetGComponentConfigurator().GetGComponent(SupportedIoGComponentName) as IoGComponent;
            IOElementCLI savedFeatures;
            try
            {
                savedFeatures = ioGComponent.OpenReplayIOSection(IoHdf5.SAVEDFEATURESKEY);
            }
            catch (IOException)
            {
                // a recording made without the feature viewer has no features
                return;
            }
            if (savedFeatures == null || !savedFeatures.contains(IoHdf5.NRFEATURESKEY))
                return;

            int numberOfFeatures;
            savedFeatures.read(IoHdf5.NRFEATURESKEY, out numberOfFeatures);
            for (int i = 0; i < numberOfFeatures; i++)
            {
                string featureName = null;
                savedFeatures.read(IoHdf5.FEATUREUNIQUENAME + i, ref featureName);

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
