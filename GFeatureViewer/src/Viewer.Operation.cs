using System;
using System.Collections.Generic;
using System.IO;
using FendaRel;

namespace GFeatureViewer
{
    public partial class Viewer
    {
        /// <summary>
        /// Hands the mode on to every feature. Closing a file (back to Idle or NoDevice) gives back
        /// the features that were shown before it was opened.
        /// </summary>
        private void SetOperationMode(OperationModes operationMode)
        {
            m_PreviousOperationMode = m_OperationMode;
            m_OperationMode = operationMode;
            RegisterIoGComponent();

            if (m_BackupConfiguration != null && (operationMode == OperationModes.Idle || operationMode == OperationModes.NoDevice))
            {
                ViewerConfiguration liveConfiguration = m_BackupConfiguration;
                m_BackupConfiguration = null;
                Configure(liveConfiguration);
            }

            foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
            {
                feature.OperationMode = operationMode;
            }
        }

        /// <summary>
        /// Live data: the features take the channels and rate of the new buffer. Replayed data:
        /// the features saved in the file replace the shown ones, and their first page is shown.
        /// </summary>
        private void NewDataBufferReadyHandler(IDataBuffer dataBuffer)
        {
            m_DataBuffer = dataBuffer;
            m_DataTransfer.SetSourceBuffer(dataBuffer);
            RegisterIoGComponent();

            if (dataBuffer.Source == DataSource.IO)
            {
                if (m_BackupConfiguration == null)
                {
                    m_BackupConfiguration = m_Configuration;
                }
                InitFeaturesFromFile();
                m_Form.SetPosition(TimeSpan.Zero);
            }
            else
            {
                m_Configuration.AvailableChannelNumbers.Clear();
                AddChannelNumbers(m_Configuration, dataBuffer);
                foreach (GFeature feature in m_Configuration.GetAvailableGFeatures())
                {
                    feature.SetAcquisitionTaskDescription(dataBuffer.TaskDescription);
                }
            }
        }

        /// <summary>
        /// The features are saved with each recording of the record and replay component.
        /// </summary>
        private void RegisterIoGComponent()
        {
            if (m_IoGComponentRegistered || m_GComponentConfigurator == null)
            {
                return;
            }
            m_IoComponent = GetIoGComponent();
            if (m_IoComponent != null)
            {
                m_IoComponent.OnStartRecording += StartIORecordingHandler;
                m_IoComponent.OnStopRecording += StopIORecordingHandler;
                m_IoGComponentRegistered = true;
            }
        }

        /// <summary>
        /// The section names of the features saved in the replayed file, as
        /// StartIORecordingHandler writes them; none for a file recorded without features.
        /// </summary>
        private void GetListFromIO(ref List<string> listOfFeatures)
        {
            IOElementCLI savedFeatures;
            try
            {
                savedFeatures = m_IoComponent.OpenReplayIOSection(SAVEDFEATURESKEY);
            }
            catch (IOException)
            {
                return;
            }
            int numberOfFeatures;
            savedFeatures.read(NRFEATURESKEY, out numberOfFeatures);
            for (int i = 0; i < numberOfFeatures; i++)
            {
                string featureName = null;
                savedFeatures.read(FEATUREUNIQUENAME + i, ref featureName);
                listOfFeatures.Add(featureName);
            }
        }
    }
}
