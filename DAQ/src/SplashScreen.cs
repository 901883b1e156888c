namespace DAQ {

using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Class managing all logic of the spash screen.
/// </summary>
public class SplashScreen : Form {
	/// <summary>Class instance.</summary>
	private static SplashScreen m_SplashScreen = null;

	/// <summary>Splash screen thread.</summary>
	private static Thread m_Thread = null;

	/// <summary>Signalled once the splash thread has set the instance and created its handle.</summary>
	private static readonly ManualResetEvent m_Ready = new ManualResetEvent(false);

	/// <summary>Picture box displaying the image.</summary>
	private PictureBox m_PictureBox;

	/// <summary>Container of the form's components.</summary>
	private System.ComponentModel.Container components;

	/// <summary>
	/// Delegate used for asynchronous calling the close method.
	/// </summary>
	private delegate void CloseFormDelegate();

	/// <summary>
	/// Gets the splash screen form.
	/// </summary>
	public static System.Windows.Forms.Form SplashScreenForm {
		get { return m_SplashScreen; }
	}

	/// <summary>
	/// Class constructor.
	/// </summary>
	public SplashScreen() {
		try {
			InitializeComponent();
        }
		catch {
			base.Dispose(true);
			throw;
        }
    }

	/// <summary>
	/// Shows the splash screen.
	/// </summary>
	public static void ShowSplashScreen() {
		m_Ready.Reset();
		m_Thread = new Thread(new ThreadStart(ShowForm));
		// A background thread does not keep the process alive if the splash is never closed.
		m_Thread.IsBackground = true;
		m_Thread.SetApartmentState(ApartmentState.STA);
		m_Thread.Start();
    }

	/// <summary>
	/// Closes the splash screen.
	/// </summary>
	public static void CloseSplashScreen() {
		if (m_Thread != null) {
			m_Ready.WaitOne();
		}
		if (m_SplashScreen != null) {
			SplashScreen l_SplashScreenObject = m_SplashScreen;
			// Invoke runs CloseForm on the splash thread that owns the form's handle and blocks
			// the caller until it finishes. The local copy is kept because CloseForm clears the
			// field.
			l_SplashScreenObject.Invoke(new CloseFormDelegate(l_SplashScreenObject.CloseForm));
        }
    }

	/// <summary>
	/// Releases the components.
	/// </summary>
	private void DisposeComponents() {
		// Release managed resources.
		if (components != null) {
			components.Dispose();
        }
    }

	/// <summary>
	/// Shows the form.
	/// </summary>
	private static void ShowForm() {
		try {
			m_SplashScreen = new SplashScreen();
			// Creates the window handle on this thread so that Invoke can be used.
			IntPtr l_Handle = m_SplashScreen.Handle;
		}
		finally {
			m_Ready.Set();
		}
		// Runs this thread's message loop until the form closes, which then ends the thread.
		Application.Run(m_SplashScreen);
    }

	/// <summary>
	/// Makes a instance of the splash form invisible.
	/// </summary>
	private void CloseForm() {
		this.Close();
		// Later calls to CloseSplashScreen then do nothing, and SplashScreenForm returns null.
		m_SplashScreen = null;
    }

	/// <summary>
	/// Initializes the Component.
	/// </summary>
	private void InitializeComponent() {
		ComponentResourceManager l_ResourceManager = new ComponentResourceManager(typeof(SplashScreen));
		this.m_PictureBox = new System.Windows.Forms.PictureBox();
		((ISupportInitialize)(this.m_PictureBox)).BeginInit();
		this.SuspendLayout();

		// m_PictureBox
		this.m_PictureBox.Image = ((Image)(l_ResourceManager.GetObject("gRecorderSplash_wide")));
		this.m_PictureBox.Location = new Point(0, 0);
		this.m_PictureBox.Name = "m_PictureBox";
		this.m_PictureBox.Size = new Size(600, 370);
		this.m_PictureBox.TabIndex = 0;
		this.m_PictureBox.TabStop = false;

		// SplashScreen
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.ClientSize = new Size(600, 370);
		this.ControlBox = false;
		this.Controls.Add(this.m_PictureBox);
		this.Enabled = false;
		this.FormBorderStyle = FormBorderStyle.None;
		this.Name = "SplashScreen";
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "SplashScreen";
		((ISupportInitialize)(this.m_PictureBox)).EndInit();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="a_IsDisposing">Dispose of the object or the components.</param>
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected override void Dispose(bool a_IsDisposing) {
		if (a_IsDisposing) {
			try {
				DisposeComponents();
            }
			finally {
				// The base form is disposed even if releasing the components throws.
				base.Dispose(true);
            }
		}
		else {
			base.Dispose(false);
        }
    }
}

}
