using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FendaRel;

namespace GUsbAmp3Component
{
    /// <summary>
    /// A small class to enable GUsbAmpComponent.GUsbAmpWrapper handling of Digital IO.
    /// This functionality is moved to its own class in order to make GUsbAmpComponent.GUsbAmpWrapper cleaner and
    /// to provide independency from a specific GUsbAmpComponent.GUsbAmpWrapper instance through events.
    /// 1) This class creates a ToolStrip with buttons which can be used to 
    /// toggle super threshold digital out when clicked in the GUsbAmpGui.
    ///
    /// 2) This class registers/unregisters itself at the GUsbAmpComponent.GUsbAmpWrapper's AsynchronSignalController.
    /// </summary>
    internal class DigitalIOController
    {
        #region ToolStrip

        /// <summary>
        /// Stays null until AddDigitalOutToolStrips runs, and is set back to null whenever no
        /// enabled output signal exists, so readers of DioToolStrip must handle null.
        /// </summary>
        private ToolStrip _dioToolStrip;

        /// <summary>
        /// Digital IO button with additional digital signal label for easier access.
        /// </summary>
        private class DOToolStripButton : ToolStripButton
        {
            /// <summary>
            /// Keeps the signal on the button so the click handler and SetToolStripButtonLabel can
            /// reach its color and description without a separate lookup.
            /// </summary>
            private AsynchronSignalDescription _signalDescription;

            public AsynchronSignalDescription SignalDescription
            {
                get { return _signalDescription; }
                set { _signalDescription = value; }
            }
        }

        #endregion ToolStrip

        #region Declarations

        /// <summary>
        /// The shared SignalDescriptions store for digital IO. Is initialized at the EnterControlAttachedState.
        /// </summary>
        private List<AsynchronSignalDescription> _signalDescriptions;

        private IAsynchronSignalSource _sourceDevice;
        /// <summary>
        /// One label instance is reused across rebuilds; each new ToolStrip adds this same label as
        /// its first item.
        /// </summary>
        private readonly ToolStripLabel _toolStripLabel;

        #endregion Declarations

        #region Events

        /// <summary>
        /// Notifies that the DigitalIOController's ToolStrip changed.
        /// </summary>
        public event ToolStripChangedEventHandler ToolStripChanged;

        /// <summary>
        /// Notifies that a digital out button in the DigitalIOController's ToolStrip was clicked.
        /// </summary>
        public event DigitalOutButtonClickedEventHandler DigitalOutButtonClicked;

        /// <summary>
        /// Raises the ToolStripChanged event.
        /// </summary>
        protected void OnGUsbAmpToolStripChanged(ToolStrip toolStrip)
        {
            // The handler is read twice here, so a subscriber removed between the check and the
            // call could still be invoked or could leave a null delegate.
            if (ToolStripChanged != null)
            {
                ToolStripChanged(toolStrip);
            }
        }

        /// <summary>
        /// Raises the DigitalOutButtonClicked event.
        /// </summary>
        protected void OnDigitalOutButtonClicked(ToolStripButton sender, AsynchronSignalDescription signalDescription)
        {
            if (DigitalOutButtonClicked != null)
            {
                DigitalOutButtonClicked(sender, signalDescription);
            }
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// Left null until assigned from outside; AddDigitalOutToolStrips and RegisterSignals treat
        /// null and empty the same and do nothing with the signals.
        /// </summary>
        public List<AsynchronSignalDescription> SignalDescriptions
        {
            get { return _signalDescriptions; }
            set { _signalDescriptions = value; }
        }

        public ToolStrip DioToolStrip
        {
            get { return _dioToolStrip; }
        }

        #endregion Properties

        #region Constructors

        public DigitalIOController(IAsynchronSignalSource sourceDevice)
        {
            _sourceDevice = sourceDevice;
            _toolStripLabel = new ToolStripLabel("Digital Out:");
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// This method checks if there are any digital out signals to display.
        /// </summary>
        public void AddDigitalOutToolStrips()
        {
            // Only signals that are both enabled and of direction Output get a button; inputs and
            // disabled outputs are left out.
            var digitalOutputDescriptions = new List<AsynchronSignalDescription>();

            // get all enabled digital outs
            if (SignalDescriptions != null && SignalDescriptions.Count > 0)
            {
                foreach (var signalDescription in SignalDescriptions)
                {
                    if (signalDescription.IsEnabled
                        && signalDescription.Direction == DigitalIODirection.Out)
                    {
                        digitalOutputDescriptions.Add(signalDescription);
                    }
                }
            }
            // Called even when the list is empty, so that subscribers are told the strip is gone
            // (null) rather than left with an old one.
            CreateToolStrip(digitalOutputDescriptions);
        }

        public void RegisterSignals()
        {
            var asynchronSignalController = AsynchronSignalController.GetInstance();
            // With a null or empty list the source is not registered at all, not even with an
            // empty signal list.
            if (SignalDescriptions != null && SignalDescriptions.Count > 0)
            {
                var signals = new List<AsynchronSignalDescription>();
                foreach (var signal in SignalDescriptions)
                {
                    if (signal.IsEnabled)
                    {
                        signals.Add(signal);
                    }
                }
                // The source is registered before its descriptions, since the descriptions are
                // keyed by _sourceDevice.
                asynchronSignalController.RegisterSignalSource(_sourceDevice);
                asynchronSignalController.RegisterSignalDescription(_sourceDevice, signals);
            }
        }

        /// <summary>
        /// Removes the source from the shared controller regardless of whether RegisterSignals ever
        /// registered it.
        /// </summary>
        public void UnregisterSignals()
        {
            AsynchronSignalController.GetInstance().UnregisterSignalSource(_sourceDevice);
        }

        public void SetToolStripButtonLabel(ToolStripButton button, bool isHigh)
        {
            // Buttons not created by this class are ignored silently.
            DOToolStripButton button2 = button as DOToolStripButton;
            if (button2 != null)
            {
                // The stored color is an ARGB int; the button's own ForeColor is reused for the
                // letter so it matches the button text.
                button2.Image = CreateButtonImage(Color.FromArgb(button2.SignalDescription.Color), button2.ForeColor, isHigh);
            }
        }

        #endregion Methods

        #region Private functional methods

        private void CreateToolStrip(List<AsynchronSignalDescription> digitalOutDescriptions)
        {
            if (digitalOutDescriptions.Count == 0)
            {
                // Each call replaces the previous strip; the old strip and its buttons are not
                // reused.
                _dioToolStrip = null;
                OnGUsbAmpToolStripChanged(null);
                return;
            }

            _dioToolStrip = new ToolStrip();
            _dioToolStrip.Items.Add(_toolStripLabel);

            // per signal one button
            foreach (var signalDescription in digitalOutDescriptions)
            {
                // The initial H/L state is taken from the edge setting: Rising shows H, any other
                // edge shows L.
                bool hightlevel = signalDescription.Edge == EdgeDetection.RaisingEdge;

                var button = new DOToolStripButton();
                button.SignalDescription = signalDescription;

                button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                button.Text = signalDescription.Name;
                button.Image = CreateButtonImage(Color.FromArgb(signalDescription.Color), button.ForeColor, hightlevel);

                button.AutoToolTip = false;
                // Reads SourceDevice on the description, so every output description must carry a
                // source device or this throws.
                button.ToolTipText = String.Format("Press button to toggle digital output of device {0}", signalDescription.SourceDevice.DeviceSerial);
                button.Click += DOToolStripButton_Click;

                _dioToolStrip.Items.Add(button);
            }

            OnGUsbAmpToolStripChanged(_dioToolStrip);
        }

        private Image CreateButtonImage(Color imageColor, Color textColor, bool isHigh)
        {
            // the per signal button image
            Bitmap image = new Bitmap(40, 40);
            // A fresh 40x40 bitmap is made on each call, so every state toggle creates a new
            // image.
            Graphics graphics = Graphics.FromImage(image);
            {
                graphics.SmoothingMode = SmoothingMode.HighQuality;

                // circle
                Brush brush = new SolidBrush(imageColor);
                Pen pen = new Pen(imageColor);
                // The circle starts at (5,5) with size 35, so it reaches the right and bottom
                // edges of the 40 pixel bitmap exactly.
                graphics.DrawEllipse(pen, new Rectangle(5, 5, 35, 35));
                graphics.FillEllipse(brush, new Rectangle(5, 5, 35, 35));

                // text H or L
                Brush textBrush = new SolidBrush(textColor);
                Font font = new Font(FontFamily.GenericSansSerif, 30, FontStyle.Bold, GraphicsUnit.Pixel);
                string textH = isHigh ? "H" : "L";

                // Smoothing is switched off only for the letter; the circle above is drawn with
                // HighQuality.
                graphics.SmoothingMode = SmoothingMode.None;
                graphics.DrawString(textH, font, textBrush, 8, 5);
                font.Dispose();
                textBrush.Dispose();
                pen.Dispose();
                brush.Dispose();
                graphics.Dispose();
            }
            return image;
        }

		#endregion Private functional methods

		#region DigitalOut events

		/// <summary>
		/// The click event handler for the (per signalDescription) dynamically created buttons.
		/// </summary>
		private void DOToolStripButton_Click(object sender, EventArgs e)
		{
			// Only DOToolStripButton instances subscribe to this handler, so the cast is expected
			// to succeed.
			DOToolStripButton button = sender as DOToolStripButton;
			OnDigitalOutButtonClicked(button, button.SignalDescription);
		}

		#endregion DigitalOut events
	}
}
