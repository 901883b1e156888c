/*
 * Turns the enabled digital-output signal descriptions of one signal source into a ToolStrip of
 * toggle buttons and relays button clicks to subscribers. AddDigitalOutToolStrips filters
 * SignalDescriptions, and CreateToolStrip builds one DOToolStripButton per output, each carrying
 * its description and a round coloured H or L image, then raises ToolStripChanged with the new
 * strip, or with null when none remain. A click raises DigitalOutButtonClicked with the button and
 * its description, and the receiver can redraw the image through SetToolStripButtonLabel.
 * RegisterSignals and UnregisterSignals tie the source and its descriptions to the shared
 * AsynchronSignalController instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Collections.Generic;
using FendaRel;

namespace GBSAmp
{
    internal class DigitalIOController
    {
        private List<AsynchronSignalDescription> m_SignalDescriptions;
        /// <summary>
        /// The accessors are synchronized on the instance, so concurrent subscribe and unsubscribe
        /// calls cannot lose a handler while the delegate is being combined.
        /// </summary>
        public event GBSAmpToolStripChangedDelegate ToolStripChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_ToolStripChanged = (GBSAmpToolStripChangedDelegate)System.Delegate.Combine(m_ToolStripChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_ToolStripChanged = (GBSAmpToolStripChangedDelegate)System.Delegate.Remove(m_ToolStripChanged, value);
            }
        }

        [SpecialName]
        protected void raise_ToolStripChanged(ToolStrip toolStrip)
        {
            // Copying the delegate to a local before the null check keeps a concurrent unsubscribe
            // between the check and the call from causing a null call.
            GBSAmpToolStripChangedDelegate handler = m_ToolStripChanged;
            if (handler != null)
                handler(toolStrip);
        }

        private GBSAmpToolStripChangedDelegate m_ToolStripChanged;
        /// <summary>
        /// Same synchronized accessor pattern as ToolStripChanged.
        /// </summary>
        public event DigitalOutButtonClickedDelegate DigitalOutButtonClicked
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_DigitalOutButtonClicked = (DigitalOutButtonClickedDelegate)System.Delegate.Combine(m_DigitalOutButtonClicked, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_DigitalOutButtonClicked = (DigitalOutButtonClickedDelegate)System.Delegate.Remove(m_DigitalOutButtonClicked, value);
            }
        }

        [SpecialName]
        protected void raise_DigitalOutButtonClicked(ToolStripButton button, AsynchronSignalDescription signalDescription)
        {
            // Same local-copy pattern as raise_ToolStripChanged.
            DigitalOutButtonClickedDelegate handler = m_DigitalOutButtonClicked;
            if (handler != null)
                handler(button, signalDescription);
        }

        private DigitalOutButtonClickedDelegate m_DigitalOutButtonClicked;
        private IAsynchronSignalSource m_GBSAmp;
        private ToolStrip m_ToolStrip;
        /// <summary>
        /// Created once in the constructor and placed at the front of every strip that
        /// CreateToolStrip builds.
        /// </summary>
        private ToolStripLabel m_ToolStripLabel;

        public List<AsynchronSignalDescription> SignalDescriptions
        {
            get { return m_SignalDescriptions; }
            set { m_SignalDescriptions = value; }
        }

        public DigitalIOController(IAsynchronSignalSource sourceDevice)
        {
            m_GBSAmp = sourceDevice;
            ToolStripLabel toolStripLabel = new ToolStripLabel();
            m_ToolStripLabel = toolStripLabel;
            toolStripLabel.Text = "Digital Out:";
        }

        /// <summary>
        /// Does nothing when SignalDescriptions is null or empty, which leaves any existing strip
        /// in place. Otherwise it passes the enabled outputs to CreateToolStrip, which clears the
        /// strip if none qualify.
        /// </summary>
        public void AddDigitalOutToolStrips()
        {
            List<AsynchronSignalDescription> digitalOutDescriptions = new List<AsynchronSignalDescription>();
            List<AsynchronSignalDescription> list = SignalDescriptions;
            if (list != null && list.Count > 0)
            {
                foreach (AsynchronSignalDescription descr in SignalDescriptions)
                {
                    if (descr.IsEnabled && descr.Direction == DigitalIODirection.Out)
                        digitalOutDescriptions.Add(descr);
                }
                CreateToolStrip(digitalOutDescriptions);
            }
        }

        /// <summary>
        /// Returns the current tool strip showing the digital out buttons.
        /// </summary>
        /// 
        /// <returns>
        /// The current tool strip showing digital out buttons or <code>null</code>, if there are no digital outputs.
        /// </returns>
        public ToolStrip GetToolStrip()
        {
            return m_ToolStrip;
        }

        /// <summary>
        /// Registers only when descriptions exist; UnregisterSignals removes the source
        /// unconditionally.
        /// </summary>
        public void RegisterSignals()
        {
            AsynchronSignalController instance = AsynchronSignalController.GetInstance();
            List<AsynchronSignalDescription> list = SignalDescriptions;
            if (list != null && list.Count > 0)
            {
                instance.RegisterSignalSource(m_GBSAmp);
                instance.RegisterSignalDescription(m_GBSAmp, SignalDescriptions);
            }
        }

        /// <summary>
        /// Buttons not created by this class are ignored. For its own buttons, the image is redrawn
        /// in the description's colour, showing H for high and L for low.
        /// </summary>
        public void SetToolStripButtonLabel(ToolStripButton button, bool isHigh)
        {
            DigitalIOController.DOToolStripButton doButton = button as DigitalIOController.DOToolStripButton;
            if (doButton != null)
            {
                Color foreColor = doButton.ForeColor;
                Color color = Color.FromArgb(doButton.SignalDescription.Color);
                doButton.Image = CreateButtonImage(color, foreColor, isHigh);
            }
        }

        public void UnregisterSignals()
        {
            AsynchronSignalController.GetInstance().UnregisterSignalSource(m_GBSAmp);
        }

        private void CreateToolStrip(List<AsynchronSignalDescription> digitalOutDescriptions)
        {
            if (digitalOutDescriptions.Count > 0)
            {
                // Each call builds a new strip and stores it in m_ToolStrip; subscribers learn of
                // it through ToolStripChanged.
                ToolStrip toolStrip1 = new ToolStrip();
                m_ToolStrip = toolStrip1;
                toolStrip1.Items.Add(m_ToolStripLabel);
                foreach (AsynchronSignalDescription signalDescription in digitalOutDescriptions)
                {
                    DigitalIOController.DOToolStripButton toolStripButton = new DigitalIOController.DOToolStripButton();
                    toolStripButton.SignalDescription = signalDescription;
                    toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    toolStripButton.Text = signalDescription.Name;
                    // The initial state shown follows the edge setting: RaisingEdge shows H, and
                    // any other edge shows L.
                    bool isHigh = signalDescription.Edge == EdgeDetection.RaisingEdge;
                    Color foreColor = toolStripButton.ForeColor;
                    // The description's Color is a packed ARGB integer, which is the form
                    // Color.FromArgb(int) reads.
                    Color color = Color.FromArgb(signalDescription.Color);
                    toolStripButton.Image = CreateButtonImage(color, foreColor, isHigh);
                    toolStripButton.Click += new System.EventHandler(DigitalOutButtonClickedHandler);
                    toolStripButton.AutoToolTip = false;
                    toolStripButton.ToolTipText = "Press button to toggle digital output of device" + signalDescription.SourceDevice.DeviceSerial;
                    m_ToolStrip.Items.Add(toolStripButton);
                }
                GBSAmpToolStripChangedDelegate handler = m_ToolStripChanged;
                if (handler == null)
                    return;
                ToolStrip toolStrip2 = m_ToolStrip;
                handler(toolStrip2);
            }
            else
            {
                // With no outputs, the old strip is disposed and subscribers receive null, which
                // matches the null that GetToolStrip documents.
                ToolStrip toolStrip = m_ToolStrip;
                if (toolStrip != null)
                    toolStrip.Dispose();
                m_ToolStrip = null;
                GBSAmpToolStripChangedDelegate handler = m_ToolStripChanged;
                if (handler == null)
                    return;
                handler(null);
            }
        }

        /// <summary>
        /// Draws a filled circle in imageColor on a 40x40 bitmap, then a bold 30-pixel H or L in
        /// textColor on top; the font, brushes, pen and graphics are disposed before returning.
        /// </summary>
        private Image CreateButtonImage(Color imageColor, Color textColor, bool isHigh)
        {
            Bitmap bitmap = new Bitmap(40, 40);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            SolidBrush solidBrush1 = new SolidBrush(imageColor);
            Pen pen = new Pen(imageColor);
            Rectangle rectangle1 = new Rectangle(5, 5, 35, 35);
            graphics.DrawEllipse(pen, rectangle1);
            Rectangle rect = new Rectangle(5, 5, 35, 35);
            graphics.FillEllipse(solidBrush1, rect);
            SolidBrush solidBrush2 = new SolidBrush(textColor);
            // The returned bitmap is owned by the caller and is set as the button image.
            Font font1 = new Font(FontFamily.GenericSansSerif, 30f, FontStyle.Bold, GraphicsUnit.Pixel);
            string s = isHigh ? "H" : "L";
            graphics.SmoothingMode = SmoothingMode.None;
            PointF point = new PointF(8f, 5f);
            graphics.DrawString(s, font1, solidBrush2, point);
            font1.Dispose();
            if (solidBrush2 != null)
                solidBrush2.Dispose();
            if (solidBrush1 != null)
                solidBrush1.Dispose();
            if (pen != null)
                pen.Dispose();
            if (graphics != null)
                graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Finds the description carried by the clicked button and forwards both to the
        /// DigitalOutButtonClicked subscribers, if there are any.
        /// </summary>
        private void DigitalOutButtonClickedHandler(object sender, EventArgs e)
        {
            DigitalIOController.DOToolStripButton doToolStripButton = sender as DigitalIOController.DOToolStripButton;
            AsynchronSignalDescription signalDescription = doToolStripButton.SignalDescription;
            DigitalOutButtonClickedDelegate handler = m_DigitalOutButtonClicked;
            if (handler == null)
                return;
            handler(doToolStripButton, signalDescription);
        }

        /// <summary>
        /// A ToolStripButton that carries the AsynchronSignalDescription it controls, so the click
        /// handler and SetToolStripButtonLabel can find the signal from the button alone.
        /// </summary>
        private class DOToolStripButton : ToolStripButton
        {
            private AsynchronSignalDescription m_SignalDescription;
            public AsynchronSignalDescription SignalDescription
            {
                get { return m_SignalDescription; }
                set { m_SignalDescription = value; }
            }
        }
    }
}
