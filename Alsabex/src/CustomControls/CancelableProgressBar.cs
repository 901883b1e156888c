using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Alsabex.CustomControls
{
    /// <summary>
    /// Shows a progress bar with description and cancel button.
    /// </summary>
    public class CancelableProgressBar : Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private ProgressBar progressBar;
        private Label lblHeader;

        /// <summary>
        /// The user clicked on the cancel button.
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Raises the Cancel event.
        /// </summary>
        protected void OnCancel()
        {
            // Copied to a local so an unsubscribe between the check and the call cannot leave a
            // null handler.
            EventHandler handler = this.Cancel;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the description to be shown on top of the progress bar.
        /// </summary>
        public string Description
        {
            get { return this.lblHeader.Text; }
            set { this.lblHeader.Text = value; }
        }

        /// <summary>
        /// Gets or sets the progress to be displayed on the progress bar.
        /// </summary>
        public int ProgressPercentage
        {
            get { return this.progressBar.Value; }
            // ProgressBar.Value throws outside Minimum..Maximum, which stay at the default 0..100
            // here.
            set { this.progressBar.Value = value; }
        }

        /// <summary>
        /// Gets or sets the progressbar style.
        /// </summary>
        public ProgressBarStyle Style
        {
            get { return this.progressBar.Style; }
            set { this.progressBar.Style = value; }
        }

        /// <summary>
        /// Gets or sets whether the cancel button is visible
        /// </summary>
        public bool SupportsCancellation
        {
          get { return this.btnCancel.Visible; }
          set { this.btnCancel.Visible = value; }
        }

        /// <summary>
        /// Initializes a new instance of the CancelableProgressBar class.
        /// </summary>
        public CancelableProgressBar()
        {
            InitializeComponent();
            this.Description = string.Empty;
            this.ProgressPercentage = 0;
            this.SupportsCancellation = true;
        }
        
        /// <summary>
        /// Executes a long-lasting operation in a different thread showing a progress bar.
        /// If the operation takes less than dueTime to execute, the method returns before showing the progress bar.
        /// Call this method from your UI thread.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="longLastingOperation">The long-lasting method to be executed.</param>
        /// <param name="getProgress">Optional method to retrieve current progress from your long-lasting method.</param>
        /// <param name="supportsCancellation">Whether or not to support cancellation.</param>
        /// <param name="description">The description to display on top of the progress bar.</param>
        /// <param name="dueTime">Time in milliseconds before showing progress bar.</param>
        /// <returns>False if user cancelled operation, true otherwise.</returns>
        public static bool ShowDialog(IWin32Window owner, Action<CancellationToken> longLastingOperation, Func<ProgressChangedEventArgs> getProgress = null, bool supportsCancellation = true, string description = "Please wait...", int dueTime = 0)
        {
            // cancellation token
            using (var cts = new CancellationTokenSource())
            {
                // updateTimer raises worker progress change events
                using (var updateTimer = new System.Windows.Forms.Timer())
                {
                    // the progress bar is only to be shown after dueTime
                    // the worker sets this event when the operation has completed,
                    // so the calling thread can wait up to dueTime for it
                    var workerFinished = new ManualResetEvent(false);
                    // Guards the finish signal so a timer tick never reports progress after the
                    // worker has signalled completion.
                    object workerFinishedLock = new object();

                    object progressBarLock = new object();
                    bool progressBarClosed = false;
                    Exception workerError = null;

                    // create progress bar
                    var progressBar = new CancelableProgressBar();
                    progressBar.Description = description;
                    // Without a progress source there is no percentage to show, so the bar
                    // animates instead.
                    progressBar.Style = getProgress == null ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
                    progressBar.SupportsCancellation = supportsCancellation;
                    progressBar.Cancel += (sender, e) =>
                    {
                        // This only requests cancellation. The operation has to observe the token,
                        // and the dialog stays open until the operation returns.
                        cts.Cancel();
                    };

                    // create worker
                    var worker = new BackgroundWorker();
                    worker.WorkerReportsProgress = true;
                    worker.DoWork += (sender, e) =>
                    {
                        longLastingOperation(cts.Token);
                        // Set under the same lock as the tick's check-and-report.
                        lock (workerFinishedLock) workerFinished.Set();
                    };
                    worker.RunWorkerCompleted += (sender, e) =>
                    {
                        // The timer is stopped before closing so no further tick reports progress
                        // into a closed dialog.
                        updateTimer.Stop();
                        workerError = e.Error;
                        // The flag tells the showing code not to open a dialog that completion has
                        // already closed.
                        lock (progressBarLock)
                        {
                            progressBarClosed = true;
                            progressBar.Close();
                        }
                    };
                    worker.ProgressChanged += (sender, e) =>
                    {
                        // Clamped so out-of-range values from getProgress don't throw in the
                        // setter. For example, 130 shows 100 and -5 shows 0.
                        progressBar.ProgressPercentage = Math.Max(Math.Min(e.ProgressPercentage, 100), 0);
                        // Only a string state replaces the description; any other state is
                        // ignored.
                        if (e.UserState is string)
                            progressBar.Description = e.UserState as string;
                    };

                    // init update timer
                    updateTimer.Interval = 100;
                    // This runs on the UI thread while the operation runs on the worker thread, so
                    // getProgress must tolerate being called concurrently with it.
                    updateTimer.Tick += (sender, e) =>
                    {
                        ProgressChangedEventArgs progress = null;
                        if (getProgress != null)
                            progress = getProgress();

                        // it might happen that this event is raised
                        // even if the worker has already finished
                        // therefore we need to check if the worker
                        // has finished
                        lock (workerFinishedLock)
                        {
                            // A null progress, whether getProgress is absent or returns null,
                            // stops the timer for good.
                            if (progress != null && !workerFinished.WaitOne(0))
                                worker.ReportProgress(progress.ProgressPercentage, progress.UserState);
                            else
                                updateTimer.Enabled = false;
                        }
                    };

                    // execute long lasting operation
                    worker.RunWorkerAsync();
                    // Ticks are only handled once the modal dialog pumps messages, because this
                    // thread blocks in WaitOne first.
                    updateTimer.Start();

                    // delay showing progress bar
                    if (!workerFinished.WaitOne(dueTime))
                    {
                        try
                        {
                            // Completion is raised on this UI thread inside the modal loop.
                            // Monitor is reentrant, so the completion handler still enters this
                            // lock and closes the dialog.
                            lock (progressBarLock)
                            {
                                if (!progressBarClosed)
                                {
                                    // show progress bar
                                    progressBar.ShowDialog(owner);
                                }
                            }
                        }
                        catch
                        {
                            // catch "Cannot access a disposed object" exception
                            // if progress bar gets closed after the lock
                        }
                    }

                    if (workerError != null && !(workerError is OperationCanceledException && cts.IsCancellationRequested))
                        throw new TargetInvocationException(workerError);

                    // False whenever cancellation was requested, even if the operation then ran to
                    // the end.
                    return !cts.IsCancellationRequested;
                } // using
            } // using
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
          // Ignores a click while cancellation is turned off.
          if (SupportsCancellation)
          {
            OnCancel();
          }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.progressBar = new ProgressBar();
            this.lblHeader = new Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.Location = new Point(245, 87);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(12, 45);
            this.progressBar.MarqueeAnimationSpeed = 35;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(308, 23);
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 1;
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblHeader.Location = new Point(12, 9);
            this.lblHeader.Margin = new Padding(3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new Size(308, 30);
            this.lblHeader.TabIndex = 2;
            this.lblHeader.Text = "lblHeader";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CancelableProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 114);
            this.ControlBox = false;
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "CancelableProgressBar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Please wait...";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
