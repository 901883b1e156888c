using System;

namespace DAQSimulator
{
    public partial class DAQSimulatorComponent
    {
        /// <summary>
        /// Timer callback: computes one block of m_ChannelBufferSize samples of every acquired
        /// channel from its device's sine, writes it into the data buffer and signals it.
        /// m_ElapsedSamples counts the samples generated so far, so the phase stays continuous.
        /// </summary>
        private void CollectData(object state)
        {
            if (m_AbnormalAcquisitionStop)
            {
                return;
            }

            // A tick overlapping the previous one would lose samples: stop instead.
            if (m_DataCollectionInProgress)
            {
                m_AbnormalAcquisitionStop = true;
                StopSynchronDataAcquisition();
                return;
            }

            m_DataCollectionInProgress = true;

            // Rows follow the order of SetAcquisitionTaskDescription: devices, then their channels.
            int row = 0;
            foreach (DAQSimulatorDeviceConfiguration device in m_Configuration.DeviceConfiguration)
            {
                for (int channel = 0; channel < device.AcquireChannels.Count; channel++, row++)
                {
                    for (int s = 0; s < m_ChannelBufferSize; s++)
                    {
                        m_InternalDataBuffer[row, s] = SineGenerator((int)device.SignalFrequency, (m_ElapsedSamples + (ulong)s) * m_TimeIncrement, device.DcOffset, device.Amplitude);
                    }
                }
            }

            if (m_AcquisitionRunning)
            {
                m_DataBuffer.Write(m_InternalDataBuffer, (long)CurrentSampleNumber, m_ChannelBufferSize);
                m_DataBuffer.SignalDataReady((long)CurrentSampleNumber, m_ChannelBufferSize);
                CurrentSampleNumber += (ulong)m_ChannelBufferSize;
                m_ElapsedSamples += (ulong)m_ChannelBufferSize;
            }

            m_DataCollectionInProgress = false;
        }
    }
}
