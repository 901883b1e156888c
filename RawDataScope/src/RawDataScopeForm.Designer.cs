namespace RawDataScope
{
    partial class RawDataScopeForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pnlBottom = new System.Windows.Forms.TableLayoutPanel();
            this.timeSpanControl = new TimeSpanControl();
            this.horizontalScrollBar = new HorizontalScrollBar();
            this.pnlMain = new System.Windows.Forms.SplitContainer();
            this.rawDataScope = new Bravofen.GScope.WinForms.SampledScope();
            this.asynchronSignalNavigator = new AsynchronSignalNavigator();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).BeginInit();
            this.pnlMain.Panel1.SuspendLayout();
            this.pnlMain.Panel2.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.AutoSize = true;
            this.pnlBottom.ColumnCount = 2;
            this.pnlBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlBottom.Controls.Add(this.timeSpanControl, 0, 0);
            this.pnlBottom.Controls.Add(this.horizontalScrollBar, 1, 0);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 387);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.RowCount = 1;
            this.pnlBottom.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlBottom.Size = new System.Drawing.Size(444, 17);
            this.pnlBottom.TabIndex = 0;
            // 
            // timeSpanControl
            // 
            this.timeSpanControl.Enabled = false;
            this.timeSpanControl.Location = new System.Drawing.Point(0, 0);
            this.timeSpanControl.Margin = new System.Windows.Forms.Padding(0);
            this.timeSpanControl.Name = "timeSpanControl";
            this.timeSpanControl.Size = new System.Drawing.Size(85, 17);
            this.timeSpanControl.TabIndex = 0;
            this.timeSpanControl.Time = null;
            // 
            // horizontalScrollBar
            // 
            this.horizontalScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.horizontalScrollBar.Enabled = false;
            this.horizontalScrollBar.Location = new System.Drawing.Point(85, 0);
            this.horizontalScrollBar.Maximum = 10;
            this.horizontalScrollBar.Name = "horizontalScrollBar";
            this.horizontalScrollBar.SamplePosition = ((ulong)(0ul));
            this.horizontalScrollBar.SamplingFrequencyHz = 1D;
            this.horizontalScrollBar.Size = new System.Drawing.Size(359, 17);
            this.horizontalScrollBar.TabIndex = 1;
            this.horizontalScrollBar.TimePosition = System.TimeSpan.Parse("00:00:00");
            this.horizontalScrollBar.TimeRangePerPage = System.TimeSpan.Parse("00:00:01");
            this.horizontalScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.horizontalScrollBar_Scroll);
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlMain.Panel1
            // 
            this.pnlMain.Panel1.Controls.Add(this.rawDataScope);
            this.pnlMain.Panel1.Controls.Add(this.pnlBottom);
            this.pnlMain.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Panel1_Paint);
            this.pnlMain.Panel1MinSize = 300;
            // 
            // pnlMain.Panel2
            // 
            this.pnlMain.Panel2.Controls.Add(this.asynchronSignalNavigator);
            this.pnlMain.Size = new System.Drawing.Size(745, 404);
            this.pnlMain.SplitterDistance = 444;
            this.pnlMain.TabIndex = 2;
            // 
            // rawDataScope
            // 
            this.rawDataScope.BackColor = System.Drawing.SystemColors.Control;
            this.rawDataScope.ChannelCount = ((uint)(8u));
            this.rawDataScope.DestinationId = ((uint)(0u));
            this.rawDataScope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rawDataScope.FrameSize = ((uint)(8u));
            this.rawDataScope.Location = new System.Drawing.Point(0, 0);
            this.rawDataScope.MinimumSize = new System.Drawing.Size(300, 200);
            this.rawDataScope.Name = "rawDataScope";
            this.rawDataScope.SamplingRate = ((uint)(256u));
            this.rawDataScope.Size = new System.Drawing.Size(444, 387);
            this.rawDataScope.SubsysId = "gRecorder_RawDataScope_DataFetcher";
            this.rawDataScope.TabIndex = 0;
            this.rawDataScope.UIConfiguration = Bravofen.GScope.Common.SampledScope.UIConfiguration.Recorder;
            this.rawDataScope.UniqueId = "gRecorder_RawDataScope";
            this.rawDataScope.MovableCursorMoved += new Bravofen.GScope.Common.MovableCursorEventHandler(this.rawDataScope_MovableCursorMoved);
            this.rawDataScope.MovableCursorMoving += new Bravofen.GScope.Common.MovableCursorEventHandler(this.rawDataScope_MovableCursorMoving);
            this.rawDataScope.ShowAbsoluteTimeChanged += new Bravofen.GScope.Common.ShowAbsoluteTimeChangedEventHandler(this.rawDataScope_ShowAbsoluteTimeChanged);
            this.rawDataScope.VerticalGridLinesCountChanged += new Bravofen.GScope.Common.GridLinesCountChangedEventHandler(this.rawDataScope_VerticalGridLinesCountChanged);
            this.rawDataScope.ChannelScalingChanged += new System.EventHandler(this.rawDataScope_ChannelScalingChanged);
            this.rawDataScope.ChannelTypesChanged += new System.EventHandler(this.rawDataScope_ChannelTypesChanged);
            this.rawDataScope.ChannelNamesChanged += new System.EventHandler(this.rawDataScope_ChannelNamesChanged);
            this.rawDataScope.ChannelDataColorsChanged += new System.EventHandler(this.rawDataScope_ChannelDataColorsChanged);
            this.rawDataScope.ChannelPaperColorsChanged += new System.EventHandler(this.rawDataScope_ChannelPaperColorsChanged);
            this.rawDataScope.Resize += new System.EventHandler(this.rawDataScope_Resize);
            // 
            // asynchronSignalNavigator
            // 
            this.asynchronSignalNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.asynchronSignalNavigator.Location = new System.Drawing.Point(0, 0);
            this.asynchronSignalNavigator.Name = "asynchronSignalNavigator";
            this.asynchronSignalNavigator.Size = new System.Drawing.Size(297, 404);
            this.asynchronSignalNavigator.TabIndex = 0;
            this.asynchronSignalNavigator.ItemCollectionChanged += new System.EventHandler(this.asynchronSignalNavigator_ItemCollectionChanged);
            this.asynchronSignalNavigator.ItemSelectionChanged += new NavigatorItemSelectionChangedEventHandler<FendaRel.AsynchronSignal>(this.asynchronSignalNavigator_ItemSelectionChanged);
            // 
            // RawDataScopeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(745, 404);
            this.Controls.Add(this.pnlMain);
            this.KeyPreview = true;
            this.Name = "RawDataScopeForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Data Viewer";
            this.ResizeBegin += new System.EventHandler(this.RawDataScopeForm_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.RawDataScopeForm_ResizeEnd);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.RawDataScopeForm_MouseWheel);
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.Panel1.ResumeLayout(false);
            this.pnlMain.Panel1.PerformLayout();
            this.pnlMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel pnlBottom;
        private TimeSpanControl timeSpanControl;
        private System.Windows.Forms.SplitContainer pnlMain;
        private Bravofen.GScope.WinForms.SampledScope rawDataScope;
        private AsynchronSignalNavigator asynchronSignalNavigator;
        private HorizontalScrollBar horizontalScrollBar;
    }
}
