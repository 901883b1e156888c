using System.Windows.Forms;

namespace GFeatureViewer
{
    public partial class ViewerConfigurationDialog
    {
        private ListBox m_AvailableChannelsListBox;
        private ComboBox m_FeatureComboBox;
        private ListBox m_SelectedFeaturesListBox;
        private Button m_AddButton;
        private Button m_RemoveButton;
        private Button m_OkButton;
        private Button m_CancelButton;

        private void InitializeComponent()
        {
            m_AvailableChannelsListBox = new ListBox { Name = "m_AvailableChannelsListBox", Location = new System.Drawing.Point(12, 28), Size = new System.Drawing.Size(80, 160) };
            m_FeatureComboBox = new ComboBox { Name = "m_FeatureComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(104, 28), Size = new System.Drawing.Size(100, 21) };
            m_AddButton = new Button { Name = "m_AddButton", Text = "Add >>", Location = new System.Drawing.Point(116, 64), Size = new System.Drawing.Size(75, 23) };
            m_RemoveButton = new Button { Name = "m_RemoveButton", Text = "<< Remove", Location = new System.Drawing.Point(116, 93), Size = new System.Drawing.Size(75, 23) };
            m_SelectedFeaturesListBox = new ListBox { Name = "m_SelectedFeaturesListBox", Location = new System.Drawing.Point(216, 28), Size = new System.Drawing.Size(120, 160) };
            m_OkButton = new Button { Name = "m_OkButton", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(180, 200), Size = new System.Drawing.Size(75, 23) };
            m_CancelButton = new Button { Name = "m_CancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(261, 200), Size = new System.Drawing.Size(75, 23) };
            m_AddButton.Click += m_AddButton_Click;
            m_RemoveButton.Click += m_RemoveButton_Click;
            m_OkButton.Click += m_OkButton_Click;

            SuspendLayout();
            Controls.Add(new Label { Text = "Channels:", Location = new System.Drawing.Point(12, 9), AutoSize = true });
            Controls.Add(new Label { Text = "Feature:", Location = new System.Drawing.Point(104, 9), AutoSize = true });
            Controls.Add(new Label { Text = "Selected features:", Location = new System.Drawing.Point(216, 9), AutoSize = true });
            Controls.Add(m_AvailableChannelsListBox);
            Controls.Add(m_FeatureComboBox);
            Controls.Add(m_AddButton);
            Controls.Add(m_RemoveButton);
            Controls.Add(m_SelectedFeaturesListBox);
            Controls.Add(m_OkButton);
            Controls.Add(m_CancelButton);
            AcceptButton = m_OkButton;
            CancelButton = m_CancelButton;
            ClientSize = new System.Drawing.Size(348, 235);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ViewerConfigurationDialog";
            Text = "Feature Viewer Configuration";
            ResumeLayout(false);
        }
    }
}
