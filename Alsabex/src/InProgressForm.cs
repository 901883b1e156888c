/*
 * Shows a small always-on-top dialog centred on the screen, with a header label, a "Please
 * wait..." footer and an InProgressControl between them. Start, Stop and Reset and the colour and
 * speed settings are passed straight to that control, and Close can be called from any thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alsabex
{
  /// <summary>
  /// Summary description for InProgressForm.
  /// </summary>
  /// 
  public class InProgressForm : Form
  {
    private System.Windows.Forms.Label HeaderLabel;
    private System.Windows.Forms.Label FooterLabel;
    protected InProgressControl m_InProgressControl;

  private System.ComponentModel.Container components = null;

    public String HeaderText
    {
      set { HeaderLabel.Text = value; }
    }

    /// <summary>
    /// Pause between two animation steps in milliseconds (the control's UpdateFrequency).
    /// </summary>
    public Int32 Speed
    {
      set { m_InProgressControl.UpdateFrequency = value; }
    }

    public Color CircleColor
    {
      set { m_InProgressControl.CircleColor = value; }
      get { return m_InProgressControl.CircleColor; }
    }

    public Color HighlightedCircleColor
    {
      set { m_InProgressControl.HighlightedCircleColor = value; }
      get { return m_InProgressControl.HighlightedCircleColor; }
    }

    private delegate void  CloseDelegate();

    public InProgressForm()
    {
      try
      {

        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        m_InProgressControl = new InProgressControl();

        // ClientSize is 76 pixels high after InitializeComponent, so the 10-pixel control lands at
        // y 33, centred vertically.
        m_InProgressControl.Location =  new Point(20, ClientSize.Height / 2 - 5); 

        Controls.Add(m_InProgressControl);
        
        InitializeEvents();
      }
      catch(Exception)
      {
        Dispose(true);


        throw;
      }

    }

    /// <summary>
    /// Hides Form.Close rather than overriding it, so the thread check applies only when called
    /// through an InProgressForm reference; from another thread, Invoke waits until the form has
    /// closed.
    /// </summary>
    public virtual void Close()
    {
      if (InvokeRequired)
        Invoke(new CloseDelegate(base.Close));
      else
        base.Close();
    }

    public void Start()
    {
      m_InProgressControl.Start();
    }

    public void Stop()
    {
      m_InProgressControl.Stop();
    }

    public void Reset()
    {
      m_InProgressControl.Reset();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      // Base disposal also disposes child controls, and the progress control's own Dispose stops
      // its worker thread if one was started.
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      HeaderLabel = new System.Windows.Forms.Label();
      FooterLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // HeaderLabel
      // 
      HeaderLabel.Location = new System.Drawing.Point(60, 9);
      HeaderLabel.Name = "HeaderLabel";
      HeaderLabel.Size = new System.Drawing.Size(200, 13);
      HeaderLabel.TabIndex = 0;
      HeaderLabel.Text = "Header";
      HeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      HeaderLabel.UseWaitCursor = true;
      // 
      // FooterLabel
      // 
      FooterLabel.ForeColor = System.Drawing.SystemColors.ControlText;
      FooterLabel.Location = new System.Drawing.Point(60, 62);
      FooterLabel.Name = "FooterLabel";
      FooterLabel.Size = new System.Drawing.Size(200, 13);
      FooterLabel.TabIndex = 1;
      FooterLabel.Text = "Please wait...";
      FooterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      FooterLabel.UseWaitCursor = true;
      // 
      // InProgressForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.ControlLight;
      this.ClientSize = new System.Drawing.Size(302, 76);
      this.ControlBox = false;
      this.Controls.Add(FooterLabel);
      this.Controls.Add(HeaderLabel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Name = "InProgressForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.TopMost = true;
      this.UseWaitCursor = true;
      this.ResumeLayout(false);

    }

    private void InitializeEvents()
    {
    this.SuspendLayout();
    this.Paint += new PaintEventHandler(InProgressForm_Paint);
    this.Shown += new EventHandler(InProgressForm_Shown);
    this.ResumeLayout(false);
    }

    private void InProgressForm_Paint(object sender, PaintEventArgs  e)
    {

    }
    private void InProgressForm_Shown(object sender, EventArgs e)
    {

    }
    

  }
}
