using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FendaRel;


namespace GHiAmpComponent
{
    /// <summary>
    ///  This class demonstrates how to use the <see cref="AsynchronSignalController"/> class to send asynchrous digital inputs/outputs.
    /// </summary>
    internal class DigitalIoController
    {
        /// <summary>
        /// The button carries its signal description so the click handler can report which output
        /// was pressed without a lookup.
        /// </summary>
        private class DOutToolStripButton : ToolStripButton
        {
            private AsynchronSignalDescription _signalDescription;
            /// <summary>
            ///    Gets/sets the signal description assigned to the button.
            /// </summary>
            public AsynchronSignalDescription SignalDescription
            {
                get { return _signalDescription; }
                set { _signalDescription = value; }
            }
        }

        #region [fields]
	    private List<AsynchronSignalDescription>		    _signalDescriptions;
        private ToolStrip                               _dIoToolStrip;
        private IAsynchronSignalSource                  _sourceDevice; 
        
        private ToolStripLabel							_toolStripLabel;


        #endregion

         #region [events]
        /// <summary>
        ///    This event is raised if the content of the tool strip changes.
        ///    If there are no digital outputs, the passed tool strip is null.
        /// </summary>
        public event ToolStripChangedEventHandler ToolStripChanged;

        /// <summary>
        ///    This event is raised, after the user has clicked a digital out button.
        /// </summary>
        public event DigitalOutButtonClickedEventHandler DigitalOutButtonClicked;


        protected void OnToolStripChanged(ToolStrip toolStrip)
        {
            if (ToolStripChanged != null)
            {
                ToolStripChanged(toolStrip);
            }
        }

        protected void OnDigitalOutButtonClicked(ToolStripButton sender, AsynchronSignalDescription signalDescription)
        {
            if (DigitalOutButtonClicked != null)
            {
                DigitalOutButtonClicked(sender, signalDescription);
            }
        }


        #endregion

        #region [properties]
        /// <summary>
        ///    Gets/sets a list of <see cref="AsynchronSignalDescription"/> objects that describe all the digital inputs/outputs.
        /// </summary>
        public List<AsynchronSignalDescription> SignalDescriptions
        {
            get { return _signalDescriptions; }
            set { _signalDescriptions = value; }
        }

		/// <summary>
        ///    Gets the tool strip with all digital outputs added as buttons.
        /// </summary>
        public ToolStrip DIoToolStrip
        {
            get { return _dIoToolStrip; }
        }
        #endregion

        /// <summary>
        ///    Constructor of class <see cref="DigitalIoController"/>.
        /// </summary>
        /// <param name="sourceDevice">Source device corresponding to this instance of the class.</param>
        public DigitalIoController(IAsynchronSignalSource sourceDevice)
        {
            _sourceDevice = sourceDevice;
            // The single label instance is created once and put at the front of every tool strip
            // that CreateToolStrip builds.
            _toolStripLabel = new ToolStripLabel("Digital Out:");
        }

        /// <summary>
        ///    This method adds all digital outputs that are enabled and should be set to the <see cref="ToolStrip"/> as buttons.
        /// </summary>
        public void AddDigitalOutToolStrips()
        {
            List<AsynchronSignalDescription> digitalOutDescriptions = new List<AsynchronSignalDescription>();

            // With a null or empty list, CreateToolStrip is never called: no ToolStripChanged
            // event is raised and the previous strip is kept.
            if (SignalDescriptions != null && SignalDescriptions.Count > 0)
            {
                // filter only enabled
                foreach (AsynchronSignalDescription asyncDescription in SignalDescriptions)
                {
                    if (asyncDescription.IsEnabled)
                    {
                        // Only outputs that are both enabled and in the output direction get
                        // buttons; inputs are ignored here.
                        if (asyncDescription.Direction == DigitalIODirection.Out)
                        {
                            digitalOutDescriptions.Add(asyncDescription);
                        }
                    }
                }
                CreateToolStrip(digitalOutDescriptions);
            }
        }

        /// <summary>
        ///    This method registers the currently enabled signals at the <see cref="AsynchronSignalController"/> instance.
        /// </summary>
        public void RegisterSignals()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();

            // With no descriptions at all, neither the source nor any descriptions are registered.
            if (SignalDescriptions != null && SignalDescriptions.Count > 0)
            {
                // set up list of enabled signal descriptions
                List<AsynchronSignalDescription> enabledDescriptions = new List<AsynchronSignalDescription>();

                foreach (AsynchronSignalDescription asyncDescription in SignalDescriptions)
                {
                    if (asyncDescription.IsEnabled)
                    {
                        enabledDescriptions.Add(asyncDescription);
                    }
                }
                // The source is registered before its descriptions, since the descriptions are
                // registered against that source.
                controller.RegisterSignalSource(_sourceDevice);
                controller.RegisterSignalDescription(_sourceDevice, enabledDescriptions);
            }
        }

        /// <summary>
        /// This method unregisters the signal source at the asynchronous signal controller.
        /// </summary>
		/// <exception cref="ArgumentException"> Thrown if the signal source object was not registered at the asynchronous signal controller.</exception>
        public void UnregisterSignals()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();

            // According to the documented contract, this throws if RegisterSignals never
            // registered the source.
            controller.UnregisterSignalSource(_sourceDevice);
        }


        /// <summary>
        ///    This method can be use to alternate the image of a configured button.
        /// </summary>
        /// <param name="button"><see cref="ToolStripButton"/> that was returned by the <see cref="ToolStripChangedEventHandler"/> delegate or contained in the <see cref="DIoToolStrip"/> toolstrip.</param>
        /// <param name="isHigh">Specifies the type of the image (binary 1 or binary 0).</param>
        public void SetToolStripButtonLabel(ToolStripButton button, bool isHigh)
        {
            DOutToolStripButton dOutButton = button as DOutToolStripButton;

            if (dOutButton != null)
            {
                // The disc keeps the signal's own color and the letter uses the button's fore
                // color, so only the H/L letter changes.
                dOutButton.Image = CreateButtonImage(Color.FromArgb(dOutButton.SignalDescription.Color), dOutButton.ForeColor, isHigh);
            }
        }

        #region [ToolStrip]
        private void CreateToolStrip(List<AsynchronSignalDescription> digitalOutDescriptions)
        {
            // If signals exist but none is an enabled output, the strip is cleared and subscribers
            // receive null, which tells them to remove it.
            if (digitalOutDescriptions.Count == 0)
            {
                _dIoToolStrip = null;
                OnToolStripChanged(null);
                return;
            }
            _dIoToolStrip = new ToolStrip();
            _dIoToolStrip.Items.Add(_toolStripLabel);

            foreach (AsynchronSignalDescription asyncDescription in digitalOutDescriptions)
            {
                // The initial letter follows the edge setting: RaisingEdge shows H, any other edge
                // shows L.
                bool isHigh = (asyncDescription.Edge == EdgeDetection.RaisingEdge);
                
                DOutToolStripButton element = new DOutToolStripButton();
                element.SignalDescription = asyncDescription;
                element.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                element.Text = asyncDescription.Name;
                element.Image = CreateButtonImage(Color.FromArgb(asyncDescription.Color), element.ForeColor, isHigh);
                element.AutoToolTip = false;
                // The tooltip names the source device serial, which tells apart buttons from
                // several devices on one strip.
                element.ToolTipText = string.Format("Press button to toggle digital output of device {0}", asyncDescription.SourceDevice.DeviceSerial);
                element.Click += new EventHandler(DOutToolStripButton_Click);

                _dIoToolStrip.Items.Add(element);
            }
            OnToolStripChanged(_dIoToolStrip);
        }

        #region [ButtonImage]
        private Image CreateButtonImage(Color imageColor, Color textColor, bool isHigh)
        {
            // The disc is drawn at offset 5 with size 35, so it reaches the right and bottom edges
            // of the 40x40 bitmap.
            Bitmap image = new Bitmap(40, 40);
            Graphics graphics = Graphics.FromImage(image);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Brush discBrush = new SolidBrush(imageColor);
            Pen discPen = new Pen(imageColor);
            graphics.DrawEllipse(discPen, new Rectangle(5, 5, 35, 35));
            graphics.FillEllipse(discBrush, new Rectangle(5, 5, 35,35));        

            Brush textBrush = new SolidBrush(textColor);
            // The 30 px bold letter drawn at (8, 5) sits roughly centered on the disc.
            Font font = new Font(FontFamily.GenericSansSerif, 30, FontStyle.Bold, GraphicsUnit.Pixel);
            string text = isHigh ? "H" : "L";
            // Smoothing is turned off for the letter only; the disc above was drawn with
            // high-quality smoothing.
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            graphics.DrawString(text, font, textBrush, 8, 5);
            font.Dispose();
            textBrush.Dispose();
            discPen.Dispose();
            discBrush.Dispose();
            graphics.Dispose();

            return image;

        }


        #endregion
        #endregion
        #region [handler]

        void DOutToolStripButton_Click(object sender, EventArgs e)
        {
            DOutToolStripButton buttonSent = sender as DOutToolStripButton;
            // This handler is only attached to DOutToolStripButton instances, so the cast yields a
            // non-null button.
            OnDigitalOutButtonClicked(buttonSent, buttonSent.SignalDescription);
        }


        #endregion
    }
}
