/*
 * Window state for one data viewer: its name, visibility, position, size and maximized/minimized
 * flags, serializable and cloneable. A new instance has an empty name, sits at (0, 0) and measures
 * 500 by 500.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace DAQ
{

	[Serializable]
	public class DaqViewerConfiguration : ICloneable
	{
		public String Name { get; set; }
		public Boolean Show { get; set; }
		public Point Location { get; set; }
		public Size Size { get; set; }
		public Boolean IsMaximized { get; set; }
		public Boolean IsMinimized { get; set; }

		public DaqViewerConfiguration()
		{
			Name = "";
			Location = new Point (0, 0);
			Size = new Size (500, 500);
		}

		#region ICloneable Members

		/// <summary>
		/// The copy takes Name, Show, Location and Size. IsMaximized and IsMinimized keep their
		/// default false in the copy.
		/// </summary>
		public virtual object Clone()
		{
			DaqViewerConfiguration viewerConfiguration = new DaqViewerConfiguration();
			viewerConfiguration.Name = this.Name;
			viewerConfiguration.Show = this.Show ;
			viewerConfiguration.Location = this.Location;
			viewerConfiguration.Size = this.Size;
			return viewerConfiguration;
		}

		#endregion
	}
}
