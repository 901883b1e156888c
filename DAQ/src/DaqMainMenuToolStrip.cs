/*
 * Builds the application's main menu bar, turns each menu click into a parameterless event or, for
 * recently used files, an event that carries the file path, and switches menu items on and off to
 * match the current operation mode, video mode and standalone-recording state.
 * InitializeComponents creates every fixed item and wires its Click handler to a raise_ method
 * that invokes the matching public event. SetOperationMode first enables everything and then runs
 * one Disable* helper per mode, so each helper lists only what must be turned off for that mode.
 * Component-specific items are found by name anywhere in the strip through GetMenuItemByName and
 * are skipped while GComponentConfigurator is null. The File menu also carries a rebuilt list of
 * recently used files, and the Window menu is rebuilt to list the visible MDI children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using FendaRel;

namespace DAQ
{
    internal partial class DaqMainMenuToolStrip : MenuStrip
    {
        #region Members 

        /// <summary>
        /// Obtained at the start of InitializeComponents and used there only to load the bitmaps
        /// shown on menu items.
        /// </summary>
        private ResourceController m_BitmapResourceController;
        /// <summary>
        /// Source of the components whose menus are toggled by name; while it is null, every
        /// component-menu toggle in this class does nothing.
        /// </summary>
        private GComponentConfigurator m_GComponentConfigurator;

        /// <summary>
        /// Items currently inserted into the File menu for recently used files, with the start
        /// separator as the first element when the list is not empty; kept so the next rebuild can
        /// remove exactly these items.
        /// </summary>
        private List<ToolStripItem> m_RecentlyUsedFilesMenuItems;
        /// <summary>
        /// Put at the head of the recently used file block so that block is set apart from the
        /// print items above it.
        /// </summary>
        ToolStripSeparator m_RecentlyUsedFileListStartSeparator;
        ToolStripSeparator m_RecentlyUsedFileListEndSeparator;

        /// <summary>
        /// Read when new recently used file items are created, so a list rebuilt in the middle of a
        /// recording comes up in the state the current mode chose; written only by
        /// EnableDisableRecentlyUsedFileMenus.
        /// </summary>
        private bool m_EnableRecentlyUsedFileMenus;   // flag indicating if the recently used files menus should be enabled
        /// <summary>
        /// While true, SetOperationMode and SetStandaloneRecording force Record and Stop to be
        /// disabled whatever the operation mode allows.
        /// </summary>
        private bool m_IsStandaloneRecording;
        /// <summary>
        /// Both backups are written at the end of SetOperationMode, after the mode's own disabling
        /// and before the standalone override, and are read back when standalone recording is
        /// switched off.
        /// </summary>
        private bool m_RecordToolStripMenuBackup;     // Storage for the State before the Standalone Recording is set.
        private bool m_StopToolSTripMenuBackup;       // Storage for the State before the Standalone Recording is set.
        /// <summary>
        /// True from the strip's MenuActivate event until its MenuDeactivate event; the Activated
        /// property exposes it.
        /// </summary>
        private bool m_Activated;

        /// <summary>Stores all opened mdi children windows.</summary>
        private Form[] m_MdiChildren;

        /// <summary>Stores the user role.</summary>
        private UserRoles m_UserRole;

        /// <summary>Indicates if this is launched in the normal or webcam mode.</summary>
        private VideoModes m_VideoMode;

        #endregion

        #region Properties

        /// <summary>
        /// Should be assigned before the operation or video mode is set, otherwise component menus
        /// are left as they are by those mode changes.
        /// </summary>
        public GComponentConfigurator GComponentConfigurator
        {
            get { return m_GComponentConfigurator; }
            set { m_GComponentConfigurator = value; }
        }

        /// <summary>Sets the operation mode.</summary>
        public OperationModes OperationMode
        {
            // Write-only; every assignment re-evaluates the enabled state of the whole menu, even
            // when the mode has not changed.
            set { SetOperationMode(value); }
        }

        /// <summary>Sets the user role.</summary>
        public UserRoles UserRole
        {
            // Write-only; the value is handed straight to SetUserRole.
            set { SetUserRole(value); }
        }

        /// <summary>Sets the video mode.</summary>
        public VideoModes VideoMode
        {
            // Write-only; the value is stored and the video component menus are toggled at once.
            set { SetVideoMode(value); }
        }

        /// <summary>
        /// Lets callers tell whether the user is currently navigating this menu, for example to
        /// hold back other keyboard handling while a drop-down is open.
        /// </summary>
        public bool Activated
        {
            get { return m_Activated; }
        }

        #endregion

        #region Component designer generated code

        /// <summary>
        /// Created and wired in InitializeComponents; the Disable* helpers and EnableAllItems
        /// switch them by direct reference rather than by name.
        /// </summary>
        private ToolStripMenuItem m_AdministratorModeToolStripMenuItem;
        private ToolStripMenuItem m_AboutgRecorderToolStripMenuItem;
        private ToolStripMenuItem m_AnalysisToolStripMenuItem;
        private ToolStripMenuItem m_ArrangeToolStripMenuItem;
        private ToolStripMenuItem m_CloseToolStripMenuItem;
        private ToolStripMenuItem m_ExitToolStripMenuItem;
        private ToolStripMenuItem m_FindToolStripMenuItem;
        private ToolStripMenuItem m_FileInfoToolStripMenuItem;
        private ToolStripMenuItem m_FileToolStripMenuItem;
        private ToolStripMenuItem m_HelpToolStripMenuItem;
        private ToolStripMenuItem m_LoadSetupToolStripMenuItem;
        private ToolStripMenuItem m_LoadElectrodeMontageToolStripMenuItem;
        private ToolStripMenuItem m_ModeToolStripMenuItem;
        private ToolStripMenuItem m_OpenToolStripMenuItem;
        private ToolStripMenuItem m_PauseToolStripMenuItem;
        private ToolStripMenuItem m_PlayToolStripMenuItem;
        private ToolStripMenuItem m_PageSetupToolStripMenuItem;
        private ToolStripMenuItem m_PrintPreviewToolStripMenuItem;
        private ToolStripMenuItem m_PrintToolStripMenuItem;
        private ToolStripMenuItem m_RecordToolStripMenuItem;
        private ToolStripMenuItem m_WindowToolStripMenuItem;
        private ToolStripMenuItem m_SaveToolStripMenuItem;
        private ToolStripMenuItem m_SaveSetupAsToolStripMenuItem;
        private ToolStripMenuItem m_SelectHardwareToolStripMenuItem;
        private ToolStripMenuItem m_SettingsToolStripMenuItem;
        private ToolStripMenuItem m_StopToolStripMenuItem;
        private ToolStripMenuItem m_ToolsToolStripMenuItem;
        private ToolStripMenuItem m_UserModeToolStripMenuItem;
        private ToolStripMenuItem m_ViewToolStripMenuItem;

        #endregion

        #region Constructors and destructors
        /// <summary>
        /// If InitializeComponents throws, success stays false and the finally block calls
        /// Dispose(true) so the partly built strip releases its items; the exception still
        /// propagates to the caller.
        /// </summary>
        public DaqMainMenuToolStrip()
        {
            bool success = false;
            try
            {
                // Runs before the recently used file list is created; the builder code does not
                // touch that list.
                InitializeComponents();
                m_RecentlyUsedFilesMenuItems = new List<ToolStripItem>();
                // Recently used file items start enabled until a mode change disables them.
                m_EnableRecentlyUsedFileMenus = true;
                m_Activated = false;

                success = true;
            }
            finally
            {
                if (!success)
                {
                    Dispose(true);
                }
            }
        }
        #endregion

        #region Initialize component
        /// <summary>Required method for Designer support -
        /// do not modify the contents of this method with the code editor.</summary>
        public void InitializeComponents()
        {
            // Fetched first because every image lookup in the item setup below goes through this
            // controller.
            m_BitmapResourceController = ApplicationConfigurator.GetBitmapResourceController();

            m_RecentlyUsedFileListStartSeparator = new ToolStripSeparator();
            // 
            // RecentlyUsedFileListStartSeparator
            // 
            this.m_RecentlyUsedFileListStartSeparator.Size = new Size(176, 6);
            // 
            // RecentlyUsedFileListEndSeparator
            // 
            this.m_RecentlyUsedFileListEndSeparator = new ToolStripSeparator();
            this.m_RecentlyUsedFileListEndSeparator.Size = new Size(176, 6);
            // 
            // mainMenu
            // 
            SuspendLayout();
            // 
            // toolStripSeparator1
            // 
            ToolStripSeparator toolStripSeparator1 = new ToolStripSeparator();
            // These separators are locals and are reachable afterwards only through the File
            // menu's DropDownItems.
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(176, 6);
            // 
            // toolStripSeparator2
            // 
            ToolStripSeparator toolStripSeparator6 = new ToolStripSeparator();
            // Three of the local separators carry this same Name, so a lookup by that name could
            // match more than one; nothing in this class looks separators up by name.
            toolStripSeparator6.Name = "toolStripSeparator2";
            toolStripSeparator6.Size = new Size(176, 6);
            // 
            // toolStripSeparator4
            // 
            ToolStripSeparator toolStripSeparator3 = new ToolStripSeparator();
            toolStripSeparator3.Name = "toolStripSeparator2";
            toolStripSeparator3.Size = new Size(176, 6);
            // 
            // toolStripSeparator5
            // 
            ToolStripSeparator toolStripSeparator2 = new ToolStripSeparator();
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(176, 6);
            // 
            // openToolStripMenuItem
            // 
            m_OpenToolStripMenuItem = new ToolStripMenuItem();
            // The cast assumes the resource object is an Image; ImageTransparentColor makes
            // magenta pixels of the bitmap render as transparent.
            m_OpenToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("FileOpen.bmp");
            m_OpenToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            m_OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            // Ctrl+O triggers this item's Click even while the File drop-down is closed, as long
            // as the item is enabled.
            m_OpenToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.O)));
            m_OpenToolStripMenuItem.Size = new Size(179, 22);
            m_OpenToolStripMenuItem.Text = "Open...";
            // Like every fixed item, the Click handler only forwards to a raise_ method; the
            // actual work is done by whoever subscribes to the public event.
            m_OpenToolStripMenuItem.Click += OpenToolStripMenuItem_Click;
            // 
            // findToolStripMenuItem
            // 
            m_FindToolStripMenuItem     = new ToolStripMenuItem();
            m_FindToolStripMenuItem.Name = "FindToolStripMenuItem";
            m_FindToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.F)));
            m_FindToolStripMenuItem.Size = new Size(179, 22);
            m_FindToolStripMenuItem.Text = "Find...";
            m_FindToolStripMenuItem.Click += FindToolStripMenuItem_Click;
            // 
            // closeToolStripMenuItem
            // 
            m_CloseToolStripMenuItem = new ToolStripMenuItem();
            m_CloseToolStripMenuItem.Name = "CloseToolStripMenuItem";
            m_CloseToolStripMenuItem.Size = new Size(179, 22);
            m_CloseToolStripMenuItem.Text = "Close";
            m_CloseToolStripMenuItem.Click += CloseToolStripMenuItem_Click;
            // 
            // fileInfoToolStripMenuItem
            // 
            m_FileInfoToolStripMenuItem = new ToolStripMenuItem();
            m_FileInfoToolStripMenuItem.Name = "FileInfoToolStripMenuItem";
            m_FileInfoToolStripMenuItem.Size = new Size(179, 22);
            m_FileInfoToolStripMenuItem.Text = "File Info...";
            m_FileInfoToolStripMenuItem.Click += FileInfoToolStripMenuItem_Click;
            // 
            // saveToolStripMenuItem
            // 
            m_SaveToolStripMenuItem = new ToolStripMenuItem();
            m_SaveToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("FileSave.bmp");
            m_SaveToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            m_SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
            m_SaveToolStripMenuItem.Size = new Size(179, 22);
            m_SaveToolStripMenuItem.Text = "Save";
            m_SaveToolStripMenuItem.Click += SaveToolStripMenuItem_Click;
            // Hidden from the start; EnableAllItems and the Disable* helpers still change its
            // Enabled flag, but it stays invisible.
            m_SaveToolStripMenuItem.Visible = false;
            // 
            // loadElectrodeMontageToolStripMenuItem
            // 
            m_LoadElectrodeMontageToolStripMenuItem = new ToolStripMenuItem();
            m_LoadElectrodeMontageToolStripMenuItem.Name = "LoadElectrodeMontageToolStripMenuItem";
            m_LoadElectrodeMontageToolStripMenuItem.Size = new Size(179, 22);
            m_LoadElectrodeMontageToolStripMenuItem.Text = "Load Electrode Montage...";
            m_LoadElectrodeMontageToolStripMenuItem.Click += LoadElectrodeMontageToolStripMenuItem_Click;
            // 
            // loadSetupToolStripMenuItem
            // 
            m_LoadSetupToolStripMenuItem = new ToolStripMenuItem();
            m_LoadSetupToolStripMenuItem.Name = "LoadSetupToolStripMenuItem";
            m_LoadSetupToolStripMenuItem.Size = new Size(179, 22);
            m_LoadSetupToolStripMenuItem.Text = "Load Setup...";
            m_LoadSetupToolStripMenuItem.Click += LoadSetupToolStripMenuItem_Click;
            // 
            // saveSetupAsToolStripMenuItem
            // 
            m_SaveSetupAsToolStripMenuItem = new ToolStripMenuItem();
            m_SaveSetupAsToolStripMenuItem.Name = "SaveSetupAsToolStripMenuItem";
            m_SaveSetupAsToolStripMenuItem.Size = new Size(179, 22);
            m_SaveSetupAsToolStripMenuItem.Text = "Save Setup as...";
            // The handler name is spelled as it stands and must match the method defined further
            // down.
            m_SaveSetupAsToolStripMenuItem.Click += SaveSettupasToolStripMenuItem_Click;
            // 
            // playToolStripMenuItem
            // 
            m_PlayToolStripMenuItem = new ToolStripMenuItem();
            m_PlayToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("Play.bmp");
            m_PlayToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            m_PlayToolStripMenuItem.Name = "PlayToolStripMenuItem";
            m_PlayToolStripMenuItem.Size = new Size(179, 22);
            m_PlayToolStripMenuItem.Text = "Start Data Viewing";
            m_PlayToolStripMenuItem.Click += PlayToolStripMenuItem_Click;
            // 
            // pauseToolStripMenuItem
            // 
            m_PauseToolStripMenuItem = new ToolStripMenuItem();
            m_PauseToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("Pause.bmp");
            // Fuchsia and Magenta are the same color (red 255, green 0, blue 255), so this bitmap
            // is treated like the others.
            m_PauseToolStripMenuItem.ImageTransparentColor = Color.Fuchsia;
            m_PauseToolStripMenuItem.Name = "PauseToolStripMenuItem";
            m_PauseToolStripMenuItem.Size = new Size(179, 22);
            m_PauseToolStripMenuItem.Text = "Pause Data Viewing";
            m_PauseToolStripMenuItem.Click += PauseToolStripMenuItem_Click;
            // 
            // recordToolStripMenuItem
            // 
            m_RecordToolStripMenuItem = new ToolStripMenuItem();
            m_RecordToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("Record.bmp");
            m_RecordToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            m_RecordToolStripMenuItem.Name = "RecordToolStripMenuItem";
            m_RecordToolStripMenuItem.Size = new Size(179, 22);
            m_RecordToolStripMenuItem.Text = "Record";
            m_RecordToolStripMenuItem.Click += RecordToolStripMenuItem_Click;
            // 
            // stopToolStripMenuItem
            // 
            m_StopToolStripMenuItem = new ToolStripMenuItem();
            m_StopToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("Stop.bmp");
            m_StopToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            m_StopToolStripMenuItem.Name = "StopToolStripMenuItem";
            m_StopToolStripMenuItem.Size = new Size(179, 22);
            m_StopToolStripMenuItem.Text = "Stop";
            m_StopToolStripMenuItem.Click += StopToolStripMenuItem_Click;
            // 
            // exitToolStripMenuItem
            // 
            m_ExitToolStripMenuItem = new ToolStripMenuItem();
            m_ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            m_ExitToolStripMenuItem.Size = new Size(179, 22);
            m_ExitToolStripMenuItem.Text = "Exit";
            m_ExitToolStripMenuItem.Click += ExitToolStripMenuItem_Click;
            // 
            // pageSetupToolStripMenuItem
            // 
            m_PageSetupToolStripMenuItem = new ToolStripMenuItem();
            m_PageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            m_PageSetupToolStripMenuItem.Size = new Size(179, 22);
            m_PageSetupToolStripMenuItem.Text = "Page Setup...";
            m_PageSetupToolStripMenuItem.Click += PageSetupToolStripMenuItem_Click;
            // 
            // printToolStripMenuItem
            // 
            m_PrintToolStripMenuItem = new ToolStripMenuItem();
            m_PrintToolStripMenuItem.Image = (Image)m_BitmapResourceController.GetObject("Print.bmp");
            m_PrintToolStripMenuItem.ImageTransparentColor = Color.Magenta;
            m_PrintToolStripMenuItem.Name = "PrintToolStripMenuItem";
            m_PrintToolStripMenuItem.Size = new Size(179, 22);
            m_PrintToolStripMenuItem.Text = "Print Features...";
            m_PrintToolStripMenuItem.Click += PrintToolStripMenuItem_Click;
            // 
            // printPreviewToolStripMenuItem
            // 
            m_PrintPreviewToolStripMenuItem = new ToolStripMenuItem();
            m_PrintPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            m_PrintPreviewToolStripMenuItem.Size = new Size(179, 22);
            m_PrintPreviewToolStripMenuItem.Text = "Print Features Preview...";
            m_PrintPreviewToolStripMenuItem.Click += PrintPreviewToolStripMenuItem_Click;
            // 
            // fileToolStripMenuItem
            // 
            m_FileToolStripMenuItem = new ToolStripMenuItem();
            // The order matters: RecentlyUsedFilesChangedHandler inserts its block at Count - 2,
            // which lands just before the last separator and Exit. With the 20 items listed here,
            // the first inserted item goes to index 18.
            m_FileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_OpenToolStripMenuItem,
            this.m_FindToolStripMenuItem,
            this.m_CloseToolStripMenuItem,
            this.m_FileInfoToolStripMenuItem,
            this.m_SaveToolStripMenuItem,
            toolStripSeparator1,
            this.m_LoadElectrodeMontageToolStripMenuItem,
            this.m_LoadSetupToolStripMenuItem,
            this.m_SaveSetupAsToolStripMenuItem,
            toolStripSeparator6,
            this.m_PlayToolStripMenuItem,
            this.m_PauseToolStripMenuItem,
            this.m_RecordToolStripMenuItem,
            this.m_StopToolStripMenuItem,
            toolStripSeparator3,
            this.m_PageSetupToolStripMenuItem,
            this.m_PrintPreviewToolStripMenuItem,
            this.m_PrintToolStripMenuItem,
            toolStripSeparator2,
            this.m_ExitToolStripMenuItem});
            m_FileToolStripMenuItem.Name = "FileMenu";
            // Alt+F is set as this top-level item's shortcut.
            m_FileToolStripMenuItem.ShortcutKeys = ((Keys)((Keys.Alt | Keys.F)));
            m_FileToolStripMenuItem.Size = new Size(35, 20);
            m_FileToolStripMenuItem.Text = "File";
            // 
            // selectHardwareToolStripMenuItem
            // 
            m_SelectHardwareToolStripMenuItem = new ToolStripMenuItem();
            m_SelectHardwareToolStripMenuItem.Name = "selectHardwareToolStripMenuItem";
            m_SelectHardwareToolStripMenuItem.Size = new Size(176, 22);
            m_SelectHardwareToolStripMenuItem.Text = "Select Hardware...";
            m_SelectHardwareToolStripMenuItem.Click += SelectHardwareToolStripMenuItem_Click;
            // 
            // settingsToolStripMenuItem
            // 
            m_SettingsToolStripMenuItem = new ToolStripMenuItem();
            // Holds only Select Hardware here; EnableAllItems re-enables every direct child of
            // Settings, including any added to it later.
            m_SettingsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_SelectHardwareToolStripMenuItem});
            m_SettingsToolStripMenuItem.Name = "SettingsMenu";
            m_SettingsToolStripMenuItem.Size = new Size(58, 20);
            m_SettingsToolStripMenuItem.Text = "Settings";
            // 
            // viewToolStripMenuItem
            // 
            m_ViewToolStripMenuItem = new ToolStripMenuItem();
            // Starts without drop-down items; items such as "Channels..." or component menus are
            // located by GetMenuItemByName, which searches every drop-down of the strip, so they
            // can be reached under any top-level menu.
            m_ViewToolStripMenuItem.Name = "ViewMenu";
            m_ViewToolStripMenuItem.Size = new Size(41, 20);
            m_ViewToolStripMenuItem.Text = "View";
            // 
            // toolsToolStripMenuItem
            // 
            m_ToolsToolStripMenuItem = new ToolStripMenuItem();
            m_ToolsToolStripMenuItem.Name = "ToolsMenu";
            m_ToolsToolStripMenuItem.Size = new Size(44, 20);
            m_ToolsToolStripMenuItem.Text = "Tools";

            // The two Tools items are inserted at indexes 0 and 1 so Copy comes first and Print
            // second; neither gets an explicit Size, so layout sizes them.
            ToolStripMenuItem copyToolStripMenuItem2 = new ToolStripMenuItem();
            copyToolStripMenuItem2.Name = "CopyToClipBoard";
            copyToolStripMenuItem2.Text = "Copy Active Window";
            // Ctrl+C is bound to copying the active window as long as this item is enabled;
            // DisableItemsRecordingMode and the other recording helpers turn off the whole Tools
            // menu.
            copyToolStripMenuItem2.ShortcutKeys = ((Keys)((Keys.Control | Keys.C)));
            copyToolStripMenuItem2.Click += new EventHandler(CopyActiveWindowToolStripMenuItem_Click);
            m_ToolsToolStripMenuItem.DropDownItems.Insert(0, copyToolStripMenuItem2);

            ToolStripMenuItem printToolStripMenuItem2 = new ToolStripMenuItem();
            printToolStripMenuItem2.Name = "PrintActiveWindow";
            printToolStripMenuItem2.Text = "Print Active Window";
            printToolStripMenuItem2.Click += new EventHandler(PrintActiveWindowToolStripMenuItem_Click);
            m_ToolsToolStripMenuItem.DropDownItems.Insert(1, printToolStripMenuItem2);

            // 
            // analysisToolStripMenuItem
            // 
            m_AnalysisToolStripMenuItem = new ToolStripMenuItem();
            // Empty here; EnableAllItems loops over its direct children, so items added to it
            // later are re-enabled on every mode change.
            m_AnalysisToolStripMenuItem.Name = "AnalysisMenu";
            m_AnalysisToolStripMenuItem.Size = new Size(58, 20);
            m_AnalysisToolStripMenuItem.Text = "Analysis";
            // 
            // userModeToolStripMenuItem
            // 
            m_UserModeToolStripMenuItem = new ToolStripMenuItem();
            m_UserModeToolStripMenuItem.Name = "UserModeMenu";
            m_UserModeToolStripMenuItem.Size = new Size(179, 22);
            m_UserModeToolStripMenuItem.Text = "User Mode";
            // Switching to user mode needs no password; see UserModeToolStripMenuItem_Click.
            m_UserModeToolStripMenuItem.Click += UserModeToolStripMenuItem_Click;
            // 
            // administratorModeToolStripMenuItem
            // 
            m_AdministratorModeToolStripMenuItem = new ToolStripMenuItem();
            m_AdministratorModeToolStripMenuItem.Name = "administratorModeToolStripMenuItem";
            m_AdministratorModeToolStripMenuItem.Size = new Size(179, 22);
            m_AdministratorModeToolStripMenuItem.Text = "Administrator Mode";
            // Switching to administrator mode asks for authentication first; see
            // AdministratorModeToolStripMenuItem_Click.
            m_AdministratorModeToolStripMenuItem.Click += AdministratorModeToolStripMenuItem_Click;
            // 
            // modeToolStripMenuItem
            // 
            m_ModeToolStripMenuItem = new ToolStripMenuItem();
            m_ModeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_UserModeToolStripMenuItem,
            this.m_AdministratorModeToolStripMenuItem});
            m_ModeToolStripMenuItem.Name = "ModeMenu";
            m_ModeToolStripMenuItem.Size = new Size(45, 20);
            m_ModeToolStripMenuItem.Text = "Mode";
            // 
            // m_ArrangeToolStripMenuItem
            // 
            m_ArrangeToolStripMenuItem = new ToolStripMenuItem();
            m_ArrangeToolStripMenuItem.Name = "m_ArrangeToolStripMenuItem";
            m_ArrangeToolStripMenuItem.Size = new Size(152, 22);
            m_ArrangeToolStripMenuItem.Text = "Arrange";
            m_ArrangeToolStripMenuItem.Click += ArrangeToolStripMenuItem_Click;
            // 
            // windowToolStripMenuItem
            // 
            m_WindowToolStripMenuItem = new ToolStripMenuItem();
            // Arrange is its only fixed entry; MdiChildActivated clears this drop-down and re-adds
            // Arrange, a separator and one item per visible child.
            m_WindowToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_ArrangeToolStripMenuItem});
            m_WindowToolStripMenuItem.Name = "WindowMenu";
            m_WindowToolStripMenuItem.Size = new Size(57, 20);
            m_WindowToolStripMenuItem.Text = "Window";
            // 
            // aboutgRecorderToolStripMenuItem
            // 
            m_AboutgRecorderToolStripMenuItem = new ToolStripMenuItem();
            m_AboutgRecorderToolStripMenuItem.Name = "aboutgRecorderToolStripMenuItem";
            m_AboutgRecorderToolStripMenuItem.Size = new Size(183, 22);
            m_AboutgRecorderToolStripMenuItem.Text = "About g.Recorder...";
            // The About item lives under Help, which no Disable* helper or EnableAllItems touches,
            // so it stays enabled in every mode.
            m_AboutgRecorderToolStripMenuItem.Click += AboutToolStripMenuItem_Click;
            // 
            // helpToolStripMenuItem
            // 
            m_HelpToolStripMenuItem = new ToolStripMenuItem();
            m_HelpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_AboutgRecorderToolStripMenuItem});
            m_HelpToolStripMenuItem.Name = "HelpMenu";
            m_HelpToolStripMenuItem.Size = new Size(40, 20);
            m_HelpToolStripMenuItem.Text = "Help";
            // 
            // mainMenu
            // 
            this.Items.AddRange(new ToolStripItem[] {
            this.m_FileToolStripMenuItem,
            this.m_SettingsToolStripMenuItem,
            this.m_AnalysisToolStripMenuItem,
            this.m_ToolsToolStripMenuItem,
            this.m_ModeToolStripMenuItem,
            this.m_ViewToolStripMenuItem,
            this.m_WindowToolStripMenuItem,
            this.m_HelpToolStripMenuItem});
            // The order of this AddRange sets the left-to-right order of the top-level menus and
            // the order in which FindMenuItems searches them.
            this.Location = new Point(0, 0);
            this.Name = "mainMenu";
            this.Size = new Size(1014, 24);
            this.TabIndex = 0;
            this.Text = "menuStrip1";

            // These two events drive m_Activated and with it the Activated property.
            this.MenuActivate += new EventHandler(DaqMainMenuToolStrip_MenuActivate);
            this.MenuDeactivate += new EventHandler(DaqMainMenuToolStrip_MenuDeactivate);

            // Pairs with the SuspendLayout call above so the strip lays out once after all items
            // are added rather than after each one.
            ResumeLayout();
            PerformLayout();
        }
        #endregion

        #region Public methods
        /// <summary>Call this function when a new child window is activated.</summary>
        public void MdiChildActivated(Form mdiParent)
        {
            // A new separator is built on every call because the one from the previous call is
            // dropped by the Clear below.
            ToolStripSeparator separator = new ToolStripSeparator();
            separator.Name = "toolStripSeparator";
            separator.Size = new Size(176, 6);
            // Remove all menu bar
            m_WindowToolStripMenuItem.DropDownItems.Clear();
            // Recreate default items
            m_WindowToolStripMenuItem.DropDownItems.Add(m_ArrangeToolStripMenuItem);
            m_WindowToolStripMenuItem.DropDownItems.Add(separator);

            // Remember the mdi children
            m_MdiChildren = mdiParent.MdiChildren;
            // m_MdiChildren is a snapshot taken now; WindowMdiItemClickMenuItem_Click searches
            // this snapshot until the next call.
            foreach (Form mdiChild in m_MdiChildren)
            {
                // Removing the handler before adding it keeps exactly one subscription per child,
                // however often this method runs for the same child.
                mdiChild.VisibleChanged -= MdiFormVisibleChanged;
                mdiChild.VisibleChanged += new EventHandler(MdiFormVisibleChanged);
                // Add all opened mdi children as menu bar items
                if (mdiChild.Visible)
                {
                    ToolStripMenuItem mdiChildMenuItem = new ToolStripMenuItem();
                    // Name and Text both take the caption; clicks are matched back to a child by
                    // Text, so two children with the same caption both resolve to the first one in
                    // m_MdiChildren.
                    mdiChildMenuItem.Name = mdiChild.Text;
                    mdiChildMenuItem.Size = new Size(179, 22);
                    mdiChildMenuItem.Text = mdiChild.Text;
                    // Only the child that is active in the parent right now is shown checked.
                    if (mdiChild == mdiParent.ActiveMdiChild)
                        mdiChildMenuItem.Checked = true;
                    mdiChildMenuItem.Click += WindowMdiItemClickMenuItem_Click;
                    m_WindowToolStripMenuItem.DropDownItems.Add(mdiChildMenuItem);
                }
            }
        }

        /// <summary>
        /// Called with the current list of recently used file paths; rebuilds the File menu block
        /// from scratch each time rather than patching it.
        /// </summary>
        public void RecentlyUsedFilesChangedHandler(LinkedList<string> recentlyUsedFiles)
        {
            // Removes the previous block, including its start separator, before building a new
            // one; on the first call the list is empty and nothing is removed.
            foreach (ToolStripItem toolStripItem in m_RecentlyUsedFilesMenuItems) {
                m_FileToolStripMenuItem.DropDownItems.Remove(toolStripItem);
            }
            m_RecentlyUsedFilesMenuItems.Clear();
            // An empty list leaves no block at all, not even the separator; a null list throws at
            // Count.
            if (recentlyUsedFiles.Count > 0)
            {
                m_RecentlyUsedFilesMenuItems.Add(
                    m_RecentlyUsedFileListStartSeparator);
                // The start separator goes into the tracking list first so it is inserted ahead of
                // the file items and removed with them next time.
                foreach (string recentlyUsedFile in recentlyUsedFiles)
                {
                    ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                    // Name keeps the full path; RecentlyUsedFileMenuItem_Click passes Name, not
                    // the shortened Text, to subscribers.
                    toolStripMenuItem.Name = recentlyUsedFile;
                    // The shown text is the path root, a literal "...\" and the file name without
                    // extension. For "C:\data\run\session1.dat" GetPathRoot gives "C:\" and the
                    // text becomes "C:\...\session1"; a relative path has an empty root and gives
                    // "...\session1".
                    toolStripMenuItem.Text =
                        System.IO.Path.GetPathRoot(recentlyUsedFile) +
                        "...\\" +
                        System.IO.Path.GetFileNameWithoutExtension(
                            recentlyUsedFile);
                    // New items take the flag set by the last mode change, so a list rebuilt
                    // during a recording comes up disabled.
                    toolStripMenuItem.Enabled = m_EnableRecentlyUsedFileMenus;
                    toolStripMenuItem.Click +=
                        RecentlyUsedFileMenuItem_Click;
                    m_RecentlyUsedFilesMenuItems.Add(toolStripMenuItem);
                }
                foreach (ToolStripItem toolStripItem in
                         m_RecentlyUsedFilesMenuItems)
                {
                    // Count grows by one after each insert, so Count - 2 moves down one place each
                    // time and the items keep their list order. With 20 File items the separator
                    // goes to 18, the first file to 19, the second to 20, and the last separator
                    // and Exit stay at the end.
                    m_FileToolStripMenuItem.DropDownItems.Insert(
                        m_FileToolStripMenuItem.DropDownItems.Count - 2,
                        toolStripItem);
                }
            }
        }

        /// <summary>Set Dialog to standalone mode (do nothing except status messages)</summary>
        public void SetStandaloneRecording(bool isStandaloneRecording)
        {
            // Stored so a later SetOperationMode keeps Record and Stop disabled while standalone
            // recording lasts.
            m_IsStandaloneRecording = isStandaloneRecording;
            if (isStandaloneRecording)
            {
                m_RecordToolStripMenuItem.Enabled = false;
                m_StopToolStripMenuItem.Enabled   = false;
            }
            else
            {
                // Restores the states captured by the last SetOperationMode; if no operation mode
                // was ever set, both backups are still false and both items stay disabled.
                m_RecordToolStripMenuItem.Enabled = m_RecordToolStripMenuBackup;
                m_StopToolStripMenuItem.Enabled   = m_StopToolSTripMenuBackup;
            }
        }
        #endregion

        #region Helper private methods
/// <summary>Disable the menu items for standard mode.</summary>
        private void DisableItemsStandardMode()
        {
            // Used for Idle after EnableAllItems, so everything not listed here (Open, Find, Play,
            // Record, the setup items and Exit) stays enabled.
            m_CloseToolStripMenuItem.Enabled = false;
            m_PrintPreviewToolStripMenuItem.Enabled = false;
            m_PrintToolStripMenuItem.Enabled        = false;
            m_PageSetupToolStripMenuItem.Enabled    = false;
            m_PauseToolStripMenuItem.Enabled        = false;
            m_StopToolStripMenuItem.Enabled         = false;
            m_FileInfoToolStripMenuItem.Enabled     = false;
        }

        /// <summary>Disable all the menu items for no device mode.</summary>
        private void DisableItemsNoDeviceMode()
        {
            // Used for NoDevice after EnableAllItems; Open, Find, the setup loading and saving
            // items and Exit stay enabled, while streaming items, Analysis and the named viewer
            // items go off.
            m_CloseToolStripMenuItem.Enabled = false;
            m_LoadElectrodeMontageToolStripMenuItem.Enabled = false;
            m_PrintPreviewToolStripMenuItem.Enabled = false;
            m_PrintToolStripMenuItem.Enabled = false;
            m_PageSetupToolStripMenuItem.Enabled = false;
            m_PlayToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_PauseToolStripMenuItem.Enabled = false;
            m_StopToolStripMenuItem.Enabled = false;
            m_FileInfoToolStripMenuItem.Enabled = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            // These two go through GetMenuItemByName and change nothing if no item with that
            // caption exists in the strip.
            EnableDisableRawDataViewerChannelSettingsMenu(false);
            EnableDisableRawDataViewerMenu(false);
        }

        /// <summary>Disable "view setups" specific menu items.</summary>
        private void DisableItemsDisplayingMode()
        {
            // Used for StreamRunning; Pause, Record, Load Electrode Montage and Tools stay
            // enabled, and among component menus only those of data-connector and video components
            // are turned off, so I/O component menus stay on.
            m_CloseToolStripMenuItem.Enabled = false;
            m_OpenToolStripMenuItem.Enabled  = false;
            m_FindToolStripMenuItem.Enabled  = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_SaveToolStripMenuItem.Enabled = false;
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_ExitToolStripMenuItem.Enabled = false;
            m_PrintPreviewToolStripMenuItem.Enabled = false;
            m_PrintToolStripMenuItem.Enabled = false;
            m_PageSetupToolStripMenuItem.Enabled = false;
            m_PlayToolStripMenuItem.Enabled = false;
            m_StopToolStripMenuItem.Enabled = false;
            m_FileInfoToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableDaqBoardMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Disable "record" specific menu items</summary>
        private void DisableItemsRecordingMode()
        {
            // Used for RecordStarting; Play and Stop stay enabled, and Tools is turned off as a
            // whole together with the raw data viewer and all component menus.
            m_CloseToolStripMenuItem.Enabled = false;
            m_OpenToolStripMenuItem.Enabled  = false;
            m_FindToolStripMenuItem.Enabled  = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_SaveToolStripMenuItem.Enabled = false;
            m_LoadElectrodeMontageToolStripMenuItem.Enabled = false;
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_ExitToolStripMenuItem.Enabled = false;
            m_PrintPreviewToolStripMenuItem.Enabled = false;
            m_PrintToolStripMenuItem.Enabled = false;
            m_PageSetupToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_PauseToolStripMenuItem.Enabled = false;
            m_FileInfoToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_ToolsToolStripMenuItem.Enabled  = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableRawDataViewerMenu(false);
            EnableDisableDaqBoardMenus(false);
            EnableDisableIoGComponentMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Disable "record" and "display" specific menu items</summary>
        private void DisableItemsRecordingDisplayingMode()
        {
            // Used for RecordRunning; Pause and Stop are the streaming items left enabled.
            m_CloseToolStripMenuItem.Enabled = false;
            m_OpenToolStripMenuItem.Enabled  = false;
            m_FindToolStripMenuItem.Enabled  = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_ExitToolStripMenuItem.Enabled = false;
            m_SaveToolStripMenuItem.Enabled = false;
            m_PrintPreviewToolStripMenuItem.Enabled = false;
            m_PrintToolStripMenuItem.Enabled = false;
            m_PageSetupToolStripMenuItem.Enabled = false;
            m_LoadElectrodeMontageToolStripMenuItem.Enabled = false;
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_PlayToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_FileInfoToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_ToolsToolStripMenuItem.Enabled  = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableDaqBoardMenus(false);
            EnableDisableIoGComponentMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Disable "record" and "display" and "pause" specific menu items</summary>
        private void DisableItemsRecordingDisplayingPauseMode()
        {
            // Used for RecordPaused; Play and Stop stay enabled so recording can be resumed or
            // ended.
            m_CloseToolStripMenuItem.Enabled = false;
            m_OpenToolStripMenuItem.Enabled  = false;
            m_FindToolStripMenuItem.Enabled  = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_SaveToolStripMenuItem.Enabled = false;
            m_ExitToolStripMenuItem.Enabled = false;
            m_PrintPreviewToolStripMenuItem.Enabled = false;
            m_PrintToolStripMenuItem.Enabled = false;
            m_PageSetupToolStripMenuItem.Enabled = false;
            m_LoadElectrodeMontageToolStripMenuItem.Enabled = false;
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_PauseToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_FileInfoToolStripMenuItem.Enabled = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled = false;
            m_ToolsToolStripMenuItem.Enabled  = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableDaqBoardMenus(false);
            EnableDisableIoGComponentMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Disable "replay" specific menu items</summary>
        private void DisableItemsReplayMode()
        {
            // Used for PlayPausedEndOfSource; Close, Play, Exit, the print items and Tools stay
            // enabled.
            m_OpenToolStripMenuItem.Enabled = false;
            m_FindToolStripMenuItem.Enabled = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_SaveToolStripMenuItem.Enabled = false;
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_PauseToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_StopToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableDaqBoardMenus(false);
            EnableDisableIoGComponentMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Disable "replay" and "display" specific menu items</summary>
        private void DisableItemsReplayingDisplayingMode()
        {
            // Used for PlayRunning; only Pause stays enabled among the streaming items, Close is
            // turned off, while Exit, the print items and File Info stay on.
            m_OpenToolStripMenuItem.Enabled = false;
            m_FindToolStripMenuItem.Enabled = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveToolStripMenuItem.Enabled      = false;
            m_CloseToolStripMenuItem.Enabled     = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_PlayToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_StopToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled  = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_ToolsToolStripMenuItem.Enabled  = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableDaqBoardMenus(false);
            EnableDisableIoGComponentMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Disable "replay" and "display" and "pause" specific menu items</summary>
        private void DisableItemsReplayingDisplayingPauseMode()
        {
            // Used for PlayPaused; Play and Close stay enabled, and unlike PlayRunning the Tools
            // menu stays on.
            m_OpenToolStripMenuItem.Enabled = false;
            m_FindToolStripMenuItem.Enabled = false;
            EnableDisableRecentlyUsedFileMenus(false);
            m_LoadSetupToolStripMenuItem.Enabled = false;
            m_SaveToolStripMenuItem.Enabled = false;
            m_SaveSetupAsToolStripMenuItem.Enabled = false;
            m_PauseToolStripMenuItem.Enabled = false;
            m_RecordToolStripMenuItem.Enabled = false;
            m_StopToolStripMenuItem.Enabled = false;
            m_SelectHardwareToolStripMenuItem.Enabled  = false;
            m_ViewToolStripMenuItem.Enabled = false;
            m_AnalysisToolStripMenuItem.Enabled = false;
            EnableDisableDaqBoardMenus(false);
            EnableDisableIoGComponentMenus(false);
            EnableDisableVideoViewerMenus(false);
        }

        /// <summary>Enable all menu items.</summary>
        private void EnableAllItems()
        {
            // Only the direct children of File, Settings, Tools and Analysis are looped over;
            // deeper sub-items are reached only through the named helpers below. Mode, Window and
            // Help are not touched here, and no Disable* helper turns them off either.
            m_FileToolStripMenuItem.Enabled = true;
            foreach (ToolStripItem toolStripItem in
                m_FileToolStripMenuItem.DropDownItems) {
                toolStripItem.Enabled = true;
            }

            m_SettingsToolStripMenuItem.Enabled = true;
            foreach (ToolStripItem toolStripItem in
            m_SettingsToolStripMenuItem.DropDownItems) {
                toolStripItem.Enabled = true;
            }

            m_ToolsToolStripMenuItem.Enabled = true;
            foreach (ToolStripItem toolStripItem in
                     m_ToolsToolStripMenuItem.DropDownItems) {
                toolStripItem.Enabled = true;
            }

            m_AnalysisToolStripMenuItem.Enabled = true;
            foreach (ToolStripItem toolStripItem in
                     m_AnalysisToolStripMenuItem.DropDownItems) {
                toolStripItem.Enabled = true;
            }

            // View's own items are not looped over; only the named viewer items and component
            // menus under the helpers below are re-enabled.
            m_ViewToolStripMenuItem.Enabled = true;
            EnableDisableRawDataViewerChannelSettingsMenu(true);
            EnableDisableRawDataViewerMenu(true);
            EnableDisableDaqBoardMenus(true);
            EnableDisableIoGComponentMenus(true);
            EnableDisableVideoViewerMenus(true);
            // Besides enabling the items, which the File loop above has already done, this sets
            // m_EnableRecentlyUsedFileMenus back to true so later rebuilds create enabled items.
            EnableDisableRecentlyUsedFileMenus(true);
        }

        /// <summary>
        /// Looks up each menu the component describes by its name anywhere in the strip and sets
        /// its Enabled flag; names with no matching item are skipped without error.
        /// </summary>
        private void EnableDisableGComponentMenus(FendaRel.GComponent gComponent,
                                                  bool                 enable)
        {
            foreach (MenuDescription menuDescription in gComponent.Description.MenuDescriptionList)
            {
                // Only the first match is changed if several items share the name.
                ToolStripItem menuItem = GetMenuItemByName(menuDescription.Name);
                if (menuItem != null)
                {
                    menuItem.Enabled = enable;
                }
            }
        }

        /// <summary>
        /// The fixed caption doubles as the item name for the lookup.
        /// </summary>
        private void EnableDisableRawDataViewerChannelSettingsMenu(bool enable)
        {
            ToolStripItem menuItem = GetMenuItemByName("Channels...");
            if (menuItem != null)
            {
                menuItem.Enabled = enable;
            }
        }

        private void EnableDisableRawDataViewerMenu(bool enable)
        {
            ToolStripItem menuItem = GetMenuItemByName("Data Viewer...");
            if (menuItem != null)
            {
                menuItem.Enabled = enable;
            }
        }

        /// <summary>
        /// Applies to every component the configurator classifies as a data connector.
        /// </summary>
        private void EnableDisableDaqBoardMenus(bool enable)
        {
            if (GComponentConfigurator != null)
            {
                foreach (FendaRel.GComponent gComponent in
                         GComponentConfigurator.GetGComponentsByClassification(FendaRel.GComponentClassification.DataConnector))
                {
                    EnableDisableGComponentMenus(gComponent, enable);
                }
            }
        }

        /// <summary>
        /// Applies to every component classified as an I/O component; DisableItemsDisplayingMode
        /// leaves these on.
        /// </summary>
        private void EnableDisableIoGComponentMenus(bool enable)
        {
            if (GComponentConfigurator != null)
            {
                foreach (FendaRel.GComponent gComponent in
                         GComponentConfigurator.GetGComponentsByClassification(FendaRel.GComponentClassification.IoGComponent))
                {
                    EnableDisableGComponentMenus(gComponent, enable);
                }
            }
        }

        /// <summary>
        /// Sets both the current items and the flag, so items created by a later
        /// RecentlyUsedFilesChangedHandler follow the same state.
        /// </summary>
        private void EnableDisableRecentlyUsedFileMenus(bool enable)
        {
            foreach (ToolStripItem toolStripMenuItem in
                     m_RecentlyUsedFilesMenuItems)
            {
                toolStripMenuItem.Enabled = enable;
            }
            m_EnableRecentlyUsedFileMenus = enable;
        }

        /// <summary>
        /// Looks up the component by this fixed identifier; if the configurator is null or has no
        /// such component, nothing changes.
        /// </summary>
        private void EnableDisableVideoViewerMenus(bool enable)
        {
            if (GComponentConfigurator != null)
            {
                FendaRel.GComponent gComponent =
                    GComponentConfigurator.GetGComponent("VideoGComponent");
                if (gComponent != null)
                {
                    // Video component menus are enabled only when video is on and only when
                    // enabling. In any other case they are disabled, even if enable is true.
                    if (m_VideoMode != VideoModes.Off && enable)
                    {
                        EnableDisableGComponentMenus(gComponent, true);
                    }
                    else
                    {
                        EnableDisableGComponentMenus(gComponent, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first item whose Name matches, searching the top-level items before any
        /// drop-down, or null when nothing matches.
        /// </summary>
        private ToolStripItem GetMenuItemByName(string name)
        {
            ToolStripItem[] toolStripItems = FindMenuItems(Items, name);
            if (toolStripItems.Length>0)
            {
                return toolStripItems[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The items with the given name in the collection, then in its drop-downs, as
        /// Find(name, true) gives them on .NET; under Mono that Find does not search drop-downs.
        /// </summary>
        private static ToolStripItem[] FindMenuItems(ToolStripItemCollection items, string name)
        {
            // Find with false checks only this collection; then each item that owns drop-down
            // items is searched recursively in item order, and all matches are concatenated. For
            // "Channels..." placed under View, the top level gives nothing and the recursion into
            // View's items supplies the match.
            return items.Find(name, false).Concat(items.OfType<ToolStripDropDownItem>().Where(item => item.HasDropDownItems)
                .SelectMany(item => FindMenuItems(item.DropDownItems, name))).ToArray();
        }

        /// <summary>Set all the menus according to the operation mode.</summary>
        private void SetOperationMode(OperationModes operationMode)
        {
            // Everything is enabled first so each Disable* helper lists only what its mode turns
            // off; a mode not matched by any case leaves all items enabled.
            EnableAllItems();

            switch (operationMode)
            {
                    #region No Device mode
                case OperationModes.NoDevice :
                    {
                        DisableItemsNoDeviceMode();
                        break;
                    }
                    #endregion
                    #region Standard Mode
                case OperationModes.Idle :
                    {
                        DisableItemsStandardMode();
                        break;
                    }
                    #endregion
                    #region Displaying mode
                case OperationModes.StreamRunning :
                    {
                        DisableItemsDisplayingMode();
                        break;
                    }
                    #endregion
                    #region Record setup mode
                case OperationModes.RecordStarting :
                    {
                        DisableItemsRecordingMode();
                        break;
                    }
                    #endregion
                    #region Record and Display
                case OperationModes.RecordRunning :
                    {
                        DisableItemsRecordingDisplayingMode();
                        break;
                    }
                    #endregion
                    #region Record and Display and Pause
                case OperationModes.RecordPaused :
                    {
                        DisableItemsRecordingDisplayingPauseMode();
                        break;
                    }
                    #endregion
                    #region Replay setup mode
                case OperationModes.PlayPausedEndOfSource :
                    {
                        DisableItemsReplayMode();
                        break;
                    }
                    #endregion
                    #region Replay and Display
                case OperationModes.PlayRunning :
                    {
                        DisableItemsReplayingDisplayingMode();
                        break;
                    }
                    #endregion
                    #region Replay and Display and Pause
                case OperationModes.PlayPaused :
                    {
                        DisableItemsReplayingDisplayingPauseMode();
                        break;
                    }
                    #endregion
            }
            // Captured after the mode's disabling and before the standalone override, so the
            // backups hold what the mode itself allows and SetStandaloneRecording(false) can
            // restore it.
            m_StopToolSTripMenuBackup = m_StopToolStripMenuItem.Enabled;
            m_RecordToolStripMenuBackup = m_RecordToolStripMenuItem.Enabled;
            if (m_IsStandaloneRecording)
            {
                m_RecordToolStripMenuItem.Enabled = false;
                m_StopToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>Set video menus according to the video mode.</summary>
        private void SetVideoMode(VideoModes videoMode)
        {
            // Stored first because EnableDisableVideoViewerMenus reads m_VideoMode; with it set,
            // passing true still yields disabled menus when the mode is Off.
            m_VideoMode = videoMode;

            if (videoMode != VideoModes.Off)
            {
                EnableDisableVideoViewerMenus(true);
            }
            else
            {
                EnableDisableVideoViewerMenus(false);
            }
        }
        #endregion

        #region Event handler

        /// <summary>Occurs when administrator mode is clicked.</summary>
        public event DaqEventDelegate AdministratorModeClicked;

        /// <summary>Occurs when about is clicked.</summary>
        public event DaqEventDelegate AboutClicked;

        /// <summary>Occurs when arrange commond is clicked.</summary>
        public event DaqEventDelegate ArrangeWindowsClicked;

        /// <summary>Occurs when close menu item is clicked.</summary>
        public event DaqEventDelegate CloseDataFileClicked;

        /// <summary>Occurs when configurator mode is clicked.</summary>
        public event DaqEventDelegate ConfiguratorModeClicked;

        /// <summary>Occurs when copy active window is clicked.</summary>
        public event DaqEventDelegate CopyActiveWindowClicked;

        /// <summary>Occurs when quit command is clicked.</summary>
        public event DaqEventDelegate ExitClicked;

        /// <summary>Occurs when the stored data file information button is clicked.</summary>
        public event DaqEventDelegate FileInfoClicked;

        /// <summary>Occurs when the Find button is clicked.</summary>
        public event DaqEventDelegate FindClicked;

        /// <summary>Occurs when load electrode montage command is clicked.</summary>
        public event DaqEventDelegate LoadElectrodeMontageClicked;

        /// <summary>Occurs when loading setup is clicked.</summary>
        public event DaqEventDelegate LoadSetupClicked;

        /// <summary>Occurs when open command is clicked.</summary>
        public event DaqEventDelegate OpenDataFileClicked;

        /// <summary>Occurs when pausing recording is clicked.</summary>
        public event DaqEventDelegate PauseClicked;

        /// <summary>Occurs when playing command is clicked.</summary>
        public event DaqEventDelegate PlayClicked;

        /// <summary>Occurs when page setup command is clicked.</summary>
        public event DaqEventDelegate PageSetupClicked;

        /// <summary>Occurs when a Print active window command was clicked.</summary>
        public event DaqEventDelegate PrintActiveWindowClicked;

        /// <summary>Occurs when print command is clicked.</summary>
        public event DaqEventDelegate PrintClicked;

        /// <summary>Occurs when print preview command is clicked.</summary>
        public event DaqEventDelegate PrintPreviewClicked;

        /// <summary>Occurs when start recording is clicked.</summary>
        public event DaqEventDelegate RecordClicked;

        /// <summary>Occurs when user selects recently used file.</summary>
        public event  StringParameterDelegate RecentlyUsedFilesClicked;

        /// <summary>Occurs when selecting hardware.</summary>
        public event DaqEventDelegate SelectHardwareClicked;

        /// <summary>Occurs when saving data file.</summary>
        public event DaqEventDelegate SaveDataFileClicked;

        /// <summary>Occurs when save setup is clicked.</summary>
        public event DaqEventDelegate SaveSetupClicked;

        /// <summary>Occurs when stopping recording is clicked.</summary>
        public event DaqEventDelegate StopClicked;

        /// <summary>Occurs when user role changed.</summary>
        public event UserRoleChangedDelegate UserRoleChanged;
        #endregion

        #region Raise methods
        /// <summary>
        /// Each raise_ method copies the event to a local before the null check so the delegate
        /// that is tested is the one that is invoked; with no subscribers nothing happens.
        /// </summary>
        protected void raise_AboutClicked()
        {
            DaqEventDelegate handler = AboutClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised nowhere in this class; AdministratorModeToolStripMenuItem_Click reports the
        /// change through raise_UserRoleChanged instead.
        /// </summary>
        protected void raise_AdministratorModeClicked()
        {
            DaqEventDelegate handler = AdministratorModeClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from the Window menu's Arrange item.
        /// </summary>
        protected void raise_ArrangeWindowsClicked()
        {
            DaqEventDelegate handler = ArrangeWindowsClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Close, which most modes disable.
        /// </summary>
        protected void raise_CloseDataFileClicked()
        {
            DaqEventDelegate handler = CloseDataFileClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_ConfiguratorModeClicked()
        {
            DaqEventDelegate handler = ConfiguratorModeClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from the Tools item that is also bound to Ctrl+C.
        /// </summary>
        protected void raise_CopyActiveWindowClicked()
        {
            DaqEventDelegate handler = CopyActiveWindowClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Exit; the recording and streaming helpers disable Exit so this
        /// cannot fire from the menu in those modes.
        /// </summary>
        protected void raise_ExitClicked()
        {
            DaqEventDelegate handler = ExitClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_FileInfoClicked()
        {
            DaqEventDelegate handler = FileInfoClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_FindClicked()
        {
            DaqEventDelegate handler = FindClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_LoadElectrodeMontageClicked()
        {
            DaqEventDelegate handler = LoadElectrodeMontageClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_LoadSetupClicked()
        {
            DaqEventDelegate handler = LoadSetupClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Open and its Ctrl+O shortcut.
        /// </summary>
        protected void raise_OpenDataFileClicked()
        {
            DaqEventDelegate handler = OpenDataFileClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Pause Data Viewing.
        /// </summary>
        protected void raise_PauseClicked()
        {
            DaqEventDelegate handler = PauseClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Start Data Viewing.
        /// </summary>
        protected void raise_PlayClicked()
        {
            DaqEventDelegate handler = PlayClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_PageSetupClicked()
        {
            DaqEventDelegate handler = PageSetupClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from the second Tools item.
        /// </summary>
        protected void raise_PrintActiveWindowClicked()
        {
            DaqEventDelegate handler = PrintActiveWindowClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_PrintClicked()
        {
            DaqEventDelegate handler = PrintClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_PrintPreviewClicked()
        {
            DaqEventDelegate handler = PrintPreviewClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Record, which standalone recording keeps disabled.
        /// </summary>
        protected void raise_RecordClicked()
        {
            DaqEventDelegate handler = RecordClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from Settings &gt; Select Hardware.
        /// </summary>
        protected void raise_SelectHardwareClicked()
        {
            DaqEventDelegate handler = SelectHardwareClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Save, which is hidden, so this fires only if the item is made
        /// visible.
        /// </summary>
        protected void raise_SaveDataFileClicked()
        {
            DaqEventDelegate handler = SaveDataFileClicked;
            if (handler != null)
            {
                handler();
            }
        }

        protected void raise_SaveSetupClicked()
        {
            DaqEventDelegate handler = SaveSetupClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Raised from File &gt; Stop, which standalone recording keeps disabled.
        /// </summary>
        protected void raise_StopClicked()
        {
            DaqEventDelegate handler = StopClicked;
            if (handler != null)
            {
                handler();
            }
        }

        /// <summary>
        /// Passes the full path stored in the clicked item's Name, not the shortened text shown in
        /// the menu.
        /// </summary>
        protected void raise_RecentlyUsedFilesClicked(string fileName)
        {
            StringParameterDelegate handler = RecentlyUsedFilesClicked;
            if (handler != null)
            {
                handler(fileName);
            }
        }
        #endregion

        #region Event methods
        /// <summary>
        /// Does nothing when the role is already Administrator, so no dialog is shown twice for the
        /// same role.
        /// </summary>
        private void AdministratorModeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (m_UserRole != UserRoles.Administrator)
            {
                // Check password for Administrator mode
                UserAuthenticationDialog userAuthenticationDialog = new UserAuthenticationDialog();
                // Only an OK result switches the role; any other result leaves the role and the
                // menu unchanged.
                if (userAuthenticationDialog.ShowDialog() == DialogResult.OK)
                {
                    // direct to administrator mode
                    SetUserRole(UserRoles.Administrator);
                    // Raised after SetUserRole so the menu has applied the new role before
                    // listeners are told.
                    raise_UserRoleChanged(UserRoles.Administrator);
                }
            }
        }

        private void AboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Each Click handler below only forwards to its raise_ method; the menu item's Enabled
            // state is the only gate.
            raise_AboutClicked();
        }

        private void ArrangeToolStripMenuItem_Click(object sender,EventArgs e)
        {
            raise_ArrangeWindowsClicked();
        }

        private void CloseToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_CloseDataFileClicked();
        }

        private void CopyActiveWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_CopyActiveWindowClicked();
        }

        private void ExitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_ExitClicked();
        }

        private void FindToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_FindClicked();
        }

        private void FileInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_FileInfoClicked();
        }

        private void LoadElectrodeMontageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_LoadElectrodeMontageClicked();
        }

        private void LoadSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_LoadSetupClicked();
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_OpenDataFileClicked();
        }

        private void PlayToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_PlayClicked();
        }

        private void PauseToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_PauseClicked();
        }

        private void PrintActiveWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_PrintActiveWindowClicked();
        }

        private void PrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_PrintClicked();
        }

        private void PrintPreviewToolStripMenuItem_Click(object sender,
                                                         EventArgs e)
        {
            raise_PrintPreviewClicked();
        }

        private void PageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_PageSetupClicked();
        }

        private void RecentlyUsedFileMenuItem_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            // The handler is attached only to recently used file items, so sender is such an item
            // and its Name holds the full path.
            raise_RecentlyUsedFilesClicked(toolStripMenuItem.Name);
        }

        private void RecordToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_RecordClicked();
        }

        private void SaveToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_SaveDataFileClicked();
        }

        private void StopToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            raise_StopClicked();
        }

        private void SelectHardwareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_SelectHardwareClicked();
        }

        private void SaveSettupasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            raise_SaveSetupClicked();
        }

        private void UserModeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Unlike administrator mode there is no check of the current role, so the event is
            // raised even when the role is already User.
            SetUserRole(UserRoles.User);
            raise_UserRoleChanged(UserRoles.User);
        }

        private void WindowMdiItemClickMenuItem_Click(object sender, System.EventArgs e)
        {
            // Children are matched by caption text because the Window items keep no reference to
            // their form.
            ToolStripItem clickedItem = sender as ToolStripItem;
            if (clickedItem != null && m_MdiChildren != null)
            {
                foreach (Form mdiChild in m_MdiChildren)
                {
                    // The first child in the snapshot with the same caption is activated; a child
                    // closed since the last rebuild may still be in the snapshot.
                    if (mdiChild.Text.Equals(clickedItem.Text))
                    {
                        mdiChild.Activate();
                        break;
                    }
                }
            }
        }

        /// <summary>Call this function only as event handler of child Form.VisibleChanged event.</summary>
        private void MdiFormVisibleChanged(object sender, EventArgs e)
        {
            // Removes the Window menu item of a child that has just been hidden; a child that
            // becomes visible again gets no new item until the next MdiChildActivated rebuild.
            Form form = sender as Form;
            if (form != null)
            {
                ToolStripItem itemToRemove = null;
                foreach (ToolStripItem windowMenuItem in m_WindowToolStripMenuItem.DropDownItems)
                {
                    // If the form is hided and menu name equals form's caption then remove the mdi child menu item
                    if (!form.Visible && form.Text.Equals(windowMenuItem.Text))
                    {
                        itemToRemove = windowMenuItem;
                        break;
                    }
                }
                // Removal happens after the loop because changing DropDownItems while enumerating
                // it would break the enumeration.
                if (itemToRemove != null)
                {
                    m_WindowToolStripMenuItem.DropDownItems.Remove(itemToRemove);
                }
            }
        }

        /// <summary>
        /// Sets the flag when the strip enters menu mode.
        /// </summary>
        private void DaqMainMenuToolStrip_MenuActivate(object sender,
                                                       EventArgs e) {
            m_Activated = true;
        }

        private void DaqMainMenuToolStrip_MenuDeactivate(object sender,
                                                         EventArgs e) {
            // Clears the flag when the strip leaves menu mode.
            m_Activated = false;
        }

        #endregion Event methods
    }
}
