using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
    public partial class MainForm
    {
        /// <summary>
        /// Pauses live display, the display of a recording (the recording goes on) or a replay.
        /// </summary>
        private void PauseHandler()
        {
            m_OperationModeController.NewAction(OperationModeChangeAction.Pause);
            // The viewers take the paused mode before they are told to pause.
            ApplyOperationMode(m_OperationModeController.CurrentMode);

            // only live display stops the device; the IO controller pauses a replay
            if (m_OperationModeController.PreviousMode == OperationModes.StreamRunning)
            {
                DAQBoardController.PauseDisplay();
            }
            OnPauseDisplay?.Invoke();
        }

        /// <summary>
        /// Stops a recording, or a replay, which then stays open at its end.
        /// </summary>
        private void StopHandler()
        {
            m_OperationModeController.NewAction(OperationModeChangeAction.Stop);
            ApplyOperationMode(m_OperationModeController.CurrentMode);

            switch (m_OperationModeController.PreviousMode)
            {
                case OperationModes.RecordStarting:
                case OperationModes.RecordRunning:
                case OperationModes.RecordPaused:
                {
                    m_RecordingTimer.Stop();
                    // The IO component's echo of this stop comes back as GComponentCommand and
                    // is not passed on again (RecordingStoppedHandler).
                    OnStopRecording?.Invoke();
                    DAQBoardController.StopRecording();

                    Form stopAcquisitionDialog = DAQBoardController.SelectedDaqBoardGComponent.GetStopAcquisitionDialog();
                    if (null != stopAcquisitionDialog)
                    {
                        stopAcquisitionDialog.ShowDialog();
                    }
                    break;
                }
                case OperationModes.PlayRunning:
                {
                    OnStopReplay?.Invoke();
                    break;
                }
            }
        }
    }
}
