using System;
using System.Linq;
using System.Windows.Forms;
using FendaRel;
using VideoCapture;

namespace VideoGComponent
{
    /// <summary>
    /// The video settings (menu "Video..."): offers the cameras, the microphones and the ASF
    /// profiles available; OK configures the component with the ones chosen.
    /// </summary>
    public class VideoSettingsDialog : GComponentForm
    {
        private ComboBox m_VideoDeviceComboBox;
        private ComboBox m_AudioDeviceComboBox;
        private ComboBox m_ProfileComboBox;

        public VideoSettingsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the lists, each with the configured entry chosen (or its first).
        /// </summary>
        public override void PreShow()
        {
            var configuration = (VideoGComponentConfiguration)TargetGComponent.GetConfiguration();
            ProfileAsf[] profiles = VideoCapture.Capture.getAvailableProfileAsf();
            // Devices are offered and matched by their name strings.
            Fill(m_VideoDeviceComboBox, VideoCapture.Capture.getAvailableVideoCaptureDevices().Select(d => d.Name).ToArray(), configuration.VideoDevice);
            Fill(m_AudioDeviceComboBox, VideoCapture.Capture.getAvailableAudioCaptureDevices().Select(d => d.Name).ToArray(), configuration.AudioDevice);
            // Profiles are matched by Guid. When none matches, FirstOrDefault gives null, and Fill
            // then picks the first.
            Fill(m_ProfileComboBox, profiles, profiles.FirstOrDefault(p => p.Guid == configuration.Profile));
        }

        private static void Fill(ComboBox comboBox, object[] items, object selected)
        {
            comboBox.Items.Clear();
            comboBox.Items.AddRange(items);
            // With no items, nothing is selected. Otherwise an entry not found (IndexOf returns
            // -1) falls back to index 0.
            if (items.Length > 0)
                comboBox.SelectedIndex = Math.Max(0, Array.IndexOf(items, selected));
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The new configuration holds only these three settings.
            TargetGComponent.Configure(new VideoGComponentConfiguration
            {
                VideoDevice = (string)m_VideoDeviceComboBox.SelectedItem,
                AudioDevice = (string)m_AudioDeviceComboBox.SelectedItem,
                Profile = ((ProfileAsf)m_ProfileComboBox.SelectedItem).Guid,
            });
        }

        private void InitializeComponent()
        {
            var okButton = new Button { Name = "OkButton", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(116, 104), Size = new System.Drawing.Size(75, 23) };
            var cancelButton = new Button { Name = "CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(197, 104), Size = new System.Drawing.Size(75, 23) };
            m_VideoDeviceComboBox = new ComboBox { Name = "VideoDeviceComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(82, 12), Size = new System.Drawing.Size(190, 21) };
            m_AudioDeviceComboBox = new ComboBox { Name = "AudioDeviceComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(82, 39), Size = new System.Drawing.Size(190, 21) };
            m_ProfileComboBox = new ComboBox { Name = "ProfileComboBox", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Location = new System.Drawing.Point(82, 66), Size = new System.Drawing.Size(190, 21) };
            okButton.Click += OkButton_Click;

            SuspendLayout();
            Controls.Add(new Label { Text = "Camera:", Location = new System.Drawing.Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Microphone:", Location = new System.Drawing.Point(12, 42), AutoSize = true });
            Controls.Add(new Label { Text = "Profile:", Location = new System.Drawing.Point(12, 69), AutoSize = true });
            Controls.Add(m_VideoDeviceComboBox);
            Controls.Add(m_AudioDeviceComboBox);
            Controls.Add(m_ProfileComboBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(284, 139);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "VideoSettingsDialog";
            Text = "Video";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
