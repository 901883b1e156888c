/*
 * Application-wide settings kept as public read/write properties on top of ConfigurationDataBase.
 * They cover the selected board, working directories and file names, viewer window layouts, zoom
 * and axis scaling, main window placement, recent files and the user role. The constructor gives
 * the settings directory and file name empty strings and creates both lists, so callers and Clone
 * can use them without null checks; the other strings start as null. Clone builds a fresh instance
 * field by field, deep-copying only the board.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using FendaRel;


namespace DAQ
{
 	[Serializable]
	public class ApplicationConfiguration : ConfigurationDataBase
	{		
        #region Properties

		public int ChannelsToDisplay { get; set; }
		public DeviceInfo ConfiguredBoard { get; set; }
		public string CurrentSettingsDirectoryName { get; set; }
		public string CurrentElectrodeMontageDirectoryName { get; set; }
		public string CurrentRecordingDirectoryName { get; set; }
		public string CurrentSettingsFileName { get; set; }
		public string CurrentRecordingFileName { get; set; }
		public string CurrentDatabaseDirectory { get; set; }
		public List<DaqViewerConfiguration> Viewers { get; set; }
		public float XAxisScaling { get; set; }
		public int ZoomIncrement { get; set; }
		public float ZoomValue { get; set; }
		public bool AutoZoom { get; set; }
		public bool ShowDigitalInOut { get; set; }
		public Point MainFormLocation { get; set; }
		public Size MainFormSize { get; set; }
		public VideoModes VideoMode { get; set; }
		public List<String> RecentlyUsedFiles { get; set; }
		public bool IsFullScreen { get; set; }
		public FendaRel.Version FileVersion { get; set; }
		public UserRoles UserRole { get; set; }

		#endregion

		/// <summary>
		/// Developer is the default role for every new instance, including the one Clone creates,
		/// before any stored value is assigned.
		/// </summary>
		public ApplicationConfiguration() : base()
		{
			CurrentSettingsDirectoryName = "";
			CurrentSettingsFileName = "";
			Viewers = new List<DaqViewerConfiguration>();
			RecentlyUsedFiles = new List<String>();

			// default user role: developer
			UserRole = UserRoles.Developer;
		}

        /// <summary>
        /// The copy shares immutable strings and copies value-type fields such as Point, Size and
        /// the floats. The board is cloned, but the viewer list is a new list holding the same
        /// DaqViewerConfiguration objects.
        /// </summary>
        public override object Clone()
        {
            ApplicationConfiguration launchConfiguration = new ApplicationConfiguration();
            // String.Clone returns the same instance, so this behaves like a plain assignment.
            // CurrentSettingsDirectoryName and CurrentSettingsFileName must be non-null here,
            // otherwise a NullReferenceException is thrown.
            launchConfiguration.CurrentSettingsDirectoryName = (String)this.CurrentSettingsDirectoryName.Clone();
            launchConfiguration.CurrentElectrodeMontageDirectoryName = this.CurrentElectrodeMontageDirectoryName;
            launchConfiguration.CurrentRecordingDirectoryName = this.CurrentRecordingDirectoryName;
            launchConfiguration.CurrentSettingsFileName = (String)this.CurrentSettingsFileName.Clone();
            launchConfiguration.CurrentRecordingFileName = this.CurrentRecordingFileName;
            // A null board stays null in the copy instead of being cloned.
            if (this.ConfiguredBoard != null)
            {
                launchConfiguration.ConfiguredBoard = (DeviceInfo)this.ConfiguredBoard.Clone();
            }
            launchConfiguration.ShowDigitalInOut = this.ShowDigitalInOut ;
            launchConfiguration.ChannelsToDisplay = this.ChannelsToDisplay;
            launchConfiguration.CurrentDatabaseDirectory = this.CurrentDatabaseDirectory;
            launchConfiguration.XAxisScaling = this.XAxisScaling;
            launchConfiguration.ZoomIncrement = this.ZoomIncrement;
            launchConfiguration.ZoomValue = this.ZoomValue;
            launchConfiguration.AutoZoom = this.AutoZoom;
            launchConfiguration.MainFormLocation = this.MainFormLocation;
            launchConfiguration.MainFormSize = this.MainFormSize;
            launchConfiguration.IsFullScreen = this.IsFullScreen;
            launchConfiguration.FileVersion = this.FileVersion;
            // Only the list is new: a change to a viewer object through the copy is also seen
            // through the original, while adding or removing viewers is not.
            launchConfiguration.Viewers = new List<DaqViewerConfiguration>();
            launchConfiguration.VideoMode = this.VideoMode;
            launchConfiguration.Viewers.AddRange(this.Viewers);
            // The constructor already created an empty RecentlyUsedFiles list for the copy, so
            // AddRange fills it with the same entries in the same order.
            launchConfiguration.RecentlyUsedFiles.AddRange(this.RecentlyUsedFiles);

            // copy user role:
            launchConfiguration.UserRole = this.UserRole;

            return launchConfiguration;
        }

	}
}
