using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using FendaRel;

namespace GMobiLabPlus
{
    #region delegates
    /// <summary>
    /// Digital Out Toolstrip Button Clicked Eventhandler
    /// </summary>
    /// <param name="button">button of toolstrip clicked</param>
    /// <param name="signalDescription">signal description</param>
    public delegate void DigitalOutButtonClickedDelegate(ToolStripButton button, AsynchronSignalDescription signalDescription);
    /// <summary>
    /// Toolstrip Changed Eventhandler
    /// </summary>
    /// <param name="t">the changed toolstrip or null</param>
    public delegate void GMobiLabToolStripChangedDelegate(ToolStrip t);
    #endregion delegates

    /// <summary>
    /// Controller class to create toolstrips and attach handlers for digital outs on g.MOBIlabPlus devices
    /// </summary>
    class DigitalIOController
    {
        #region inner classes
        //class to store a Toolstrip button and to expose information of the digital out as property
        class DOToolStripButton : ToolStripButton
        {
            /// <summary>
            /// Holds the description of the output this button toggles, so the click handler and
            /// the label update can find the signal from the button alone.
            /// </summary>
            private AsynchronSignalDescription m_SignalDescription = null;
            /// <summary>Property containing information about the signal</summary>
            public AsynchronSignalDescription SignalDescription
            {
                get { return m_SignalDescription; }
                set { m_SignalDescription = value; }
            }
        }
        #endregion inner classes

        #region private fields
        // Description of the digital Outs of g.MOBIlabPlus device
        private List<AsynchronSignalDescription> m_SignalDescriptions = null;
        /// <summary>
        /// Stays null until CreateToolStrip runs, and is set back to null when no enabled digital
        /// output exists, so callers of GetToolStrip must handle null.
        /// </summary>
        private ToolStrip m_ToolStrip = null;
        private ToolStripLabel m_ToolStripLabel = null;
        /// <summary>
        /// This device is both registered and unregistered as the signal source, so it must be the
        /// same instance for both calls.
        /// </summary>
        private IAsynchronSignalSource m_MobiLabPlus = null;
        #endregion private fields

        #region Public Properties
        /// <summary>Property grants access to the Signal descriptions collection</summary>
        public List<AsynchronSignalDescription> SignalDescriptions
        { set { m_SignalDescriptions = value; } get { return m_SignalDescriptions; } }
       
        /// <summary>Event is raised when the toolstrip has changed</summary>
        public event GMobiLabToolStripChangedDelegate ToolStripChanged;

        /// <summary>
        /// Event is raised when a button on the toolstrip has been clicked
        /// </summary>
        public event DigitalOutButtonClickedDelegate DigitalOutButtonClicked;
        #endregion Public Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public DigitalIOController(IAsynchronSignalSource sourceDevice)
        {
            m_MobiLabPlus = sourceDevice;
            m_ToolStripLabel = new ToolStripLabel();
            m_ToolStripLabel.Text = "Digital Out:";
        }

        #region Public Methods
        /// <summary>
        /// This procedure adds the toolstrip to the application if enableddigital outs exist
        /// </summary>
        public void AddDigitalOutToolStrips()
        {
            // Collects only outputs that are both enabled and set to OUT; an empty list still
            // reaches CreateToolStrip, which then reports a null toolstrip.
            List<AsynchronSignalDescription> digOuts = new List<AsynchronSignalDescription>();
            
            //get the digital outs of the device
            if (m_SignalDescriptions != null && m_SignalDescriptions.Count > 0)
            {
                //get the digital outs
                foreach (AsynchronSignalDescription ad in m_SignalDescriptions)
                {
                    //only use enabled digital outputs
                    if (ad.IsEnabled)
                    {
                        // Enabled channels that are inputs are skipped, so they never get a
                        // button.
                        if (ad.Direction == DigitalIODirection.Out)
                        {
                            //add this to the collection of digitalouts
                            digOuts.Add(ad);
                        }
                    }                    
                }
                //create toolstrip
                CreateToolStrip(digOuts);
            }

        }
        /// <summary>
        /// This procedure returns the created toolstrip
        /// </summary>
        public ToolStrip GetToolStrip()
        {
            // Returns null before AddDigitalOutToolStrips has built a strip, and also when the
            // last build found no enabled outputs.
            return m_ToolStrip;
        }
        /// <summary>
        /// This procedure registers the digital signal out on the acquisitionmanager
        /// </summary>
        public void RegisterSignals()
        {
            // The controller is a shared singleton, so a registration made here is visible to
            // every user of it until UnregisterSignals runs.
            AsynchronSignalController asc = AsynchronSignalController.GetInstance(); 

            // Nothing is registered for a null or empty list, but UnregisterSignals still
            // unregisters the source unconditionally.
            if (m_SignalDescriptions != null && m_SignalDescriptions.Count > 0)
            {
                //register the signal source
                asc.RegisterSignalSource(m_MobiLabPlus);
                //register the signal descriptions
                asc.RegisterSignalDescription(m_MobiLabPlus, m_SignalDescriptions);
            }
        }
        /// <summary>
        /// This procedure toggle the label of the toolstrip button
        /// </summary>
        public void SetToolStripButtonLabel(ToolStripButton button, bool isHigh)
        {                       
            // Buttons not created by this controller fail the cast and are left unchanged.
            DOToolStripButton dButton = button as DOToolStripButton;
            if (dButton != null)
            {
                // The button's current text color is reused so the H or L letter matches the
                // button text.
                Color foreColor = dButton.ForeColor;
                //attention ImageColor corresponds to the BackColor of AsynchronSignalDescription,
                //because we want the backcolor of the button to adopt to the color of the signal.
                Color color = System.Drawing.Color.FromArgb((int)dButton.SignalDescription.Color);

                //set the image
                dButton.Image = CreateButtonImage(color, foreColor, isHigh);
            }
        }
        /// <summary>
        /// This procedure unregisters the digital out from the acquisition manager
        /// </summary>
        public void UnregisterSignals()
        {
            // Drops the device as a source; its descriptions are not removed separately here.
            AsynchronSignalController.GetInstance().UnregisterSignalSource(m_MobiLabPlus);
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// This procedure create a toolstrip if one select signal group has at least one enabled
        /// digital out signal
        /// </summary>
        private void CreateToolStrip(List<AsynchronSignalDescription> digitalOutDescriptions)
        {   
            //create only toolstrip items if signalgroup is present
            if (digitalOutDescriptions.Count > 0)
            {
                // A new ToolStrip is created on every call, so calling AddDigitalOutToolStrips
                // again replaces the strip and the old buttons are not reused.
                DOToolStripButton button;
                m_ToolStrip = new ToolStrip();
                // The same label instance goes onto each new strip; it is created once in the
                // constructor.
                m_ToolStrip.Items.Add(m_ToolStripLabel);
                //create toolstripbutton for each digital out
                foreach (AsynchronSignalDescription ad in digitalOutDescriptions)
                {
                    //create button
                    button = new DOToolStripButton();
                    button.SignalDescription = ad;
                    //setup button display style to show image and edit description
                    button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    // The button text is the signal name, and the H/L image appears beside it.
                    button.Text = ad.Name;

                    //init image color
                    bool isHighEdge = (ad.Edge == EdgeDetection.RaisingEdge);
                    // A fresh button's ForeColor is the default text color at this point.
                    Color foreColor = button.ForeColor;
                    // The signal color is read as a packed ARGB integer, so an alpha byte of 0
                    // gives a transparent circle.
                    Color imageColor = System.Drawing.Color.FromArgb((int)ad.Color);
                    //create button image
                    button.Image = CreateButtonImage(imageColor, foreColor, isHighEdge);
                    //add clickhandler of the button
                    button.Click += new System.EventHandler(DigitalOutButtonClickedHandler);
                    //no tooltip shown
                    button.AutoToolTip = false;
                    //tooltiptext
                    string toolTipText="Press button to toggle digital output of device" + ad.SourceDevice.DeviceSerial;
                    // The device serial is appended directly, with no separator, so the tooltip
                    // text runs straight into the serial number.
                    button.ToolTipText = toolTipText;
                    //add button to toolstrip
                    m_ToolStrip.Items.Add(button);
                }
                //raise change
                if (ToolStripChanged != null)
                {
                    // Subscribers receive the new strip and must swap out any strip they received
                    // earlier.
                    ToolStripChanged(m_ToolStrip);
                }
            }
            else
            {
                // Subscribers receive null here, which means any strip shown before should be
                // removed.
                m_ToolStrip = null;
                //raise change
                if (ToolStripChanged != null)
                {
                    ToolStripChanged(null);
                }
            }
        }
        /// <summary>
        /// Create the image for the toolstrip button depending on the color and label
        /// </summary>
        /// <returns>Image of the button</returns>
        private Image CreateButtonImage(Color imageColor, Color textColor, bool isHigh)
        {
            // The image is 40x40 pixels; the circle at (5,5) with size 35x35 reaches the right and
            // bottom edges exactly.
            Bitmap img = new Bitmap(40, 40);
            Graphics g;

            g = Graphics.FromImage(img);
                        
            
            // Antialiasing is on for the circle only; it is switched off again before the letter
            // is drawn.
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Brush brush = new SolidBrush(imageColor);
            Pen pen = new Pen(imageColor);            

            Rectangle theRect = new Rectangle(5, 5, 35, 35);
            g.DrawEllipse(pen, theRect);
            Rectangle theFillRect = new Rectangle(5, 5, 35, 35);
            g.FillEllipse(brush, theFillRect);

            //create brush for text drawing
            Brush textBrush = new SolidBrush(textColor);
            //create font
            Font font = new Font(FontFamily.GenericSansSerif, 30f, FontStyle.Bold, GraphicsUnit.Pixel);
            //draw string
            string toDraw;
            if (isHigh)
            {
                toDraw = "H";
            }
            else
            {
                toDraw = "L";
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            // The 30 px bold letter is drawn at (8,5), which places it inside the 35 px circle.
            g.DrawString(toDraw, font, textBrush, 8F, 5F);

            //clean up ressources
            textBrush.Dispose();
            brush.Dispose();
            pen.Dispose();
            font.Dispose();
            g.Dispose();
            return img;
        }
        /// <summary>
        /// eventhandle digital out button clicked, raise event
        /// </summary>
        private void DigitalOutButtonClickedHandler(object sender, EventArgs e)
        {
            //sender is the button, get object sender
            DOToolStripButton button = sender as DOToolStripButton;
            // A sender that is not a DOToolStripButton gives null here and throws; only this
            // class's own buttons are wired to this handler.
            AsynchronSignalDescription ad = button.SignalDescription;
            if (DigitalOutButtonClicked != null)
            {
                // The button is passed along so the receiver can call SetToolStripButtonLabel
                // after toggling the output.
                DigitalOutButtonClicked(button, ad);
            }
        }
        #endregion Private Methods
    }
}
