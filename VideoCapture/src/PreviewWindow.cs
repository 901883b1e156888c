/*
 * Hosts a DirectShow graph's video output in a Windows Forms window and receives the graph's
 * events. setupPreview casts the graph to IVideoWindow and IMediaEventEx, tells the graph to post
 * WM_GRAPHNOTIFY to this form, and fits the video to the client area. WndProc drains queued events
 * on that message, forwards messages to the video window, and ignores WM_CLOSE while a preview is
 * active. stop clears both references and allows closing again.
 */
namespace VideoCapture
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using DirectShowLib;
	using System.Runtime.InteropServices;

	public class PreviewWindow : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// True between setupPreview and stop; while set, WndProc drops WM_CLOSE.
		/// </summary>
		private bool dont_close_ = false;

		public PreviewWindow()
		{
			try{

			InitializeComponent();

			}
			catch{
			// Disposes the half-built form before rethrowing the designer failure.
			base.Dispose(true);
			throw;
			}
		}

		public IVideoWindow video_window_ = null;
		public IMediaEventEx media_event_ex_ = null;
		/// <summary>
		/// 0x8000 is WM_APP, so this is an application-private message id.
		/// </summary>
		public const int WM_GRAPHNOTIFY = 0x8000 + 1;

		public void setupPreview(IFilterGraph2  graph)
		{

			if(graph!=null){

			dont_close_ =true;

			// Both casts throw InvalidCastException if the graph lacks the interface.
			video_window_=(IVideoWindow)graph;

			media_event_ex_=(IMediaEventEx)graph;

			int r = media_event_ex_.SetNotifyWindow( this.Handle,
				WM_GRAPHNOTIFY,
				IntPtr.Zero );

			Marshal.ThrowExceptionForHR( r );

			int h = 0;

			video_window_.get_Height( out h );

			int w = 0;

			video_window_.get_Width( out w );

			Console.WriteLine("pw: " + w + " " + h);

			this.resizeVideoWindow();
			}
		}

		public void stop(){
			video_window_ = null;
			media_event_ex_ = null;
			dont_close_ =false;

		}

		private void ga_Dispose()
		{
			stop();

			//
			// Release all resources
			//
			if( components != null )
				components.Dispose();
		}

		// Flush all the media Events
		protected void HandleGraphEvent()
		{
		  EventCode ev = 0;
		  IntPtr p1,p2;
		  int hr=0;
		  
		  if (media_event_ex_ != null)
		  {
			// A zero timeout makes GetEvent return a failure code at once when the queue is empty,
			// which ends the loop; each event's parameters are freed before the next read.
			hr = media_event_ex_.GetEvent(out ev, out p1, out p2, 0);
		   if( hr == 0 )
		   {
		   do
		   {
			hr = media_event_ex_.FreeEventParams( ev, p1, p2 );
			DsError.ThrowExceptionForHR( hr );
			
			hr = media_event_ex_.GetEvent(out ev, out p1, out p2, 0);
		   } while( hr == 0 );

		  }
		  }
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
		  switch(m.Msg)
		  {
			case WM_GRAPHNOTIFY:
			 {
			  HandleGraphEvent();
			  Console.WriteLine("GrNot");
			  break;
			 }
			case 0x0010 : // WM_CLOSE
			  Console.WriteLine("close message");

			  if(dont_close_ == true) 
			  {
			  		// Returning skips base.WndProc, so the close never happens.
			  		return;
			  		
			  }
			  break;

		  }
      

		  if( video_window_ != null)
		  {
			  video_window_.NotifyOwnerMessage(m.HWnd, m.Msg, m.WParam, m.LParam);
		  }
		  base.WndProc (ref m);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		protected void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// PreviewWindow
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "PreviewWindow";
			this.Text = "Video Preview";
			this.Resize += new System.EventHandler(this.PreviewWindowResize);
			this.ResumeLayout(false);

		}
		#endregion

		protected void PreviewWindowResize(object sender, System.EventArgs e)
		{
			resizeVideoWindow();
		}

		protected void resizeVideoWindow(){
			if( video_window_!=null){
				Size Size = this.ClientSize;
				Size l = ClientSize;

				// Both sizes come from ClientSize, so a 292x273 client area gives a 292x273 video
				// at the origin.
				video_window_.SetWindowPosition( 0, 0, l.Width, Size.Height );
			}
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAsAttribute(UnmanagedType.U1)]bool disposing)
		{
		if(disposing)
		{
		try{

			//
			// Release all resources
			//
			this.ga_Dispose();

			}
			finally{
			base.Dispose( true );
			}
		}
		else{
		// Finalizer path: only the base cleanup runs.
		base.Dispose( false );
		}
		}
	}
}
