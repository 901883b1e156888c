using System;
using FendaRel;

namespace IoHdf5GComponent
{
    public partial class IoHdf5GComponent
    {
        /**
         * \brief
         * Replay timer method: moves the samples due since the last call (sampling frequency
         * times ReplaySpeed) from the file into the replay buffer and signals them. At the end of
         * the file the replay stops with GIoTrigger.DataEnd.
         * m_SamplePositionRead is the sample number of the next sample (file sample + 1; 0 before
         * the first), the number the replay buffer gets it under.
         * */
        private void Ticker(object state)
        {
            // A tick that comes while the previous one still reads is skipped.
            if (false == m_IsReplaying || m_IsReadingReplayData)
            {
                return;
            }
            m_IsReadingReplayData = true;
            try
            {
                if (0 == m_SamplePositionRead)
                {
                    m_SamplePositionRead = 1;
                }
                double samplesPerSecond = m_ReplayDataBuffer.TaskDescription.SamplingFrequency * m_IOConfiguration.ReplaySpeed;
                long due = (long)((DateTime.Now - m_LastTickerCall).TotalSeconds * samplesPerSecond);
                ulong first = m_SamplePositionRead - 1;
                ulong left = (first < m_ReplayFileMaxSamples) ? m_ReplayFileMaxSamples - first : 0;
                int count = (int)Math.Min(Math.Min((ulong)Math.Max(due, 0), left), (ulong)m_ReplayDataBuffer.ChannelBufferSize);

                if (count > 0)
                {
                    // The fraction of a sample not yet due is kept for the next tick.
                    m_LastTickerCall = m_LastTickerCall.AddSeconds(count / samplesPerSecond);
                    // readByRef reshapes the copy buffer to [channels, count] when it differs.
                    m_ReplayIOElement.readByRef(SAMPLES, ref m_ReplayCopyBuffer, first, (ulong)count);
                    m_ReplayDataBuffer.Write(m_ReplayCopyBuffer, (long)m_SamplePositionRead, count);
                    m_ReplayDataBuffer.SignalDataReady((long)m_SamplePositionRead, count);
                    m_SamplePositionRead += (ulong)count;
                }

                if (m_SamplePositionRead - 1 >= m_ReplayFileMaxSamples)
                {
                    StopReplay();
                    this.raise_OnStopReplay(GIoTrigger.DataEnd, "");
                }
            }
            catch (Exception e)
            {
                m_Logger.LogMessage("IoHdf5GComponent::Ticker exception at sample " + m_SamplePositionRead + ": " + e.Message);
                StopReplay();
                this.raise_OnStopReplay(GIoTrigger.IoError, e.ToString());
            }
            finally
            {
                m_IsReadingReplayData = false;
            }
        }
    }
}
