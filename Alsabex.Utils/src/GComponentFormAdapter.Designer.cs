using System.Windows.Forms;
using FendaRel;

namespace Alsabex.Utils
{
    public class GComponentFormAdapter<TForm, TComponent, TConfiguration> : GComponentForm
        where TForm : Form, new()
        where TComponent : GComponent
        where TConfiguration : ConfigurationDataBase
    {
        private TForm _targetForm;
        private TComponent _targetComponent;
        private TConfiguration _targetConfiguration;
        private System.ComponentModel.IContainer components;

        public TForm TargetForm
        {
            get
            {
                return this._targetForm;
            }
        }

        public TComponent TargetComponent
        {
            get
            {
                return this._targetComponent;
            }
        }

        public TConfiguration TargetConfiguration
        {
            get
            {
                return this._targetConfiguration;
            }
        }

        public GComponentFormAdapter()
        {
            this.InitializeComponent();
            this._targetForm = default(TForm);
            this._targetComponent = default(TComponent);
            this._targetConfiguration = default(TConfiguration);
        }

        public override void PreShow()
        {
            this._targetComponent = (TComponent)this.TargetGComponent;
            this._targetConfiguration = (TConfiguration)this._targetComponent.GetConfiguration();
            this.InitializeTargetForm();
        }

        private void InitializeTargetForm()
        {
            if (this._targetForm != null)
            {
                if (!this._targetForm.IsDisposed)
                    return;

                this.SuspendLayout();
                this._targetForm.FormClosing -= TargetForm_FormClosing;
                this.Controls.Clear();
            }

            this._targetForm = new TForm();
            this._targetForm.TopLevel = false;
            this._targetForm.TopMost = true;
            this._targetForm.FormBorderStyle = FormBorderStyle.None;
            this._targetForm.AutoSize = false;
            this._targetForm.WindowState = FormWindowState.Normal;
            this._targetForm.Dock = DockStyle.Fill;
            this._targetForm.FormClosing += TargetForm_FormClosing;

            this.Size += this._targetForm.Size - this.ClientSize;
            this.Controls.Add(this._targetForm);
            this._targetForm.Show();
            this._targetForm.Visible = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Mono disables every other open form while a dialog is modal, the hosted form included;
        /// the hosted form is part of this dialog, so it is enabled again once the dialog shows.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            if (this.Visible && this._targetForm != null)
                this._targetForm.Enabled = true;
            base.OnVisibleChanged(e);
        }

        private void TargetForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.Cancel)
                return;

            this.DialogResult = this._targetForm.DialogResult;
            this.Close();

            if (!this.IsDisposed)
                e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows-Formular-Designer-generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GComponentFormAdapter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.MaximizeBox = false;
            this.Name = "GComponentFormAdapter";
            this.Text = "GComponentFormAdapter";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
