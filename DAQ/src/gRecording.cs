/*
 * Wires pluggable components into the main window's menus and keeps the shared application state
 * that those menus drive. MenuController builds one menu entry and one preloaded dialog per
 * component menu description, and one checkable View entry per viewer whose check mark tracks the
 * viewer window. OperationModeController is a state machine that moves the current mode from
 * action to action and throws on transitions it does not allow. RecentlyUsedFilesController keeps
 * a bounded most-recent-first file list and reports every change through an event.
 * ElectrodeMontageController takes one snapshot of the loaded montage-capable components at Init
 * and pushes the same montage, or a cleared one, to all of them.
 */
namespace DAQ {
    using System;
    using FendaRel;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Bravofen.GScope.Common;
    using System.IO;

    /// <summary>
    /// Handles the communication between the main window and the menu items of the IFendaRelComponent interface.
    /// </summary>
    internal class MenuController {
        private ResourceController m_ResourceController;
        private MenuStrip m_MenuStrip;
        private ViewerController m_ViewerController;
        /// <summary>
        /// Preloaded dialogs keyed by the menu item's Name, which equals the MenuDescription name,
        /// so the click handler and the remove path find the dialog from the item alone.
        /// </summary>
        private Dictionary<string, Form> m_MenuItemClickForms;
        /// <summary>
        /// Viewer menu items keyed by the viewer display form's Name, because the visibility
        /// handler only receives the form.
        /// </summary>
        private Dictionary<string, ToolStripMenuItem> m_ViewerMenuItems;

        /// <summary>
        /// Initializes a new instance of the MenuController class.
        /// </summary>
        /// <param name="menuStrip"></param>
        public MenuController(MenuStrip menuStrip, ViewerController viewerController) {
            m_MenuStrip = menuStrip;
            m_ViewerController = viewerController;
            m_MenuItemClickForms = new Dictionary<string, Form>();
            m_ViewerMenuItems = new Dictionary<string, ToolStripMenuItem>();
            m_ResourceController = ApplicationConfigurator.GetMessageResourceController();
            // Subscribing here means a View menu entry is created for each viewer the
            // ViewerController loads after this controller exists, with no separate call needed.
            m_ViewerController.OnViewerLoaded += new ViewerLoaded(AddViewer);
        }

        /// <summary>
        /// A component with a null MenuDescriptionList gets no menu items; otherwise each
        /// description becomes one item plus one preloaded dialog.
        /// </summary>
        public void AddGComponentMenuItems(GComponent gComponent) {
            List<MenuDescription> list = gComponent.Description.MenuDescriptionList;
            if (list != null) {
                foreach (MenuDescription menutItem in list) {
                    AddGComponentMenuItem(gComponent, menutItem);
                }
            }
        }

        /// <summary>
        /// Builds an unchecked, check-on-click item that targets the viewer, and links it both
        /// ways: clicking the item shows or closes the viewer, and the viewer form showing or
        /// hiding sets the check mark.
        /// </summary>
        public void AddViewer(ViewerGComponent viewer) {
            GComponentToolStripMenuItem menuItem = new GComponentToolStripMenuItem();
            menuItem.TargetGComponent = viewer as GComponent;
            menuItem.Name = (viewer as GComponent).Description.Name;
            menuItem.Text = (viewer as GComponent).Description.NiceName;
            menuItem.Checked = false;
            menuItem.CheckOnClick = true;
            menuItem.Click += new EventHandler(ViewerMenuItemCheckChangedHandler);
            // The item is inserted at index 0 of the first item named "ViewMenu" found anywhere in
            // the strip, so each newly loaded viewer appears above the ones loaded before it.
            String superMenuName = "ViewMenu";
            (m_MenuStrip.Items.Find(superMenuName, true)[0] as ToolStripMenuItem).DropDownItems.Insert(0, menuItem);
            (viewer.GetDisplayForm() as Form).VisibleChanged += ViewerVisibleChangedHandler;
            // Dictionary.Add throws ArgumentException if two viewers share a display form name,
            // after the menu item has already been inserted.
            m_ViewerMenuItems.Add((viewer.GetDisplayForm() as Form).Name, menuItem);
        }

        /// <summary>
        /// Returns the form of the menu identified by its name
        /// </summary>
        /// <param name="formName">Name of the menu</param>
        public Form GetForm(String formName) {
            // The indexer throws KeyNotFoundException for a name that has no preloaded dialog.
            return m_MenuItemClickForms[formName];
        }

        /// <summary>
        /// Mirrors AddGComponentMenuItems: each description of the component is looked up by its
        /// own name and removed together with its dialog.
        /// </summary>
        public void RemoveGComponentMenuItems(GComponent gComponent) {
            List<MenuDescription> list = gComponent.Description.MenuDescriptionList;
            if (list != null) {
                foreach (MenuDescription menutItem in list) {
                    RemoveGComponentMenuItem(menutItem);
                }
            }
        }

        /// <summary>
        /// Creates the menu item, places it under the named parent menu at the described position,
        /// and creates, targets and initializes the dialog that the item opens, so the dialog
        /// exists before the first click.
        /// </summary>
        private void AddGComponentMenuItem(GComponent gComponent, MenuDescription menuDescription) {
            GComponentToolStripMenuItem menuItem = new GComponentToolStripMenuItem();
            menuItem.Text = menuDescription.Name;
            menuItem.Name = menuDescription.Name;
            menuItem.TargetGComponent = gComponent;
            menuItem.MenuDescription = menuDescription;
            menuItem.Click += this.GComponentMenuItem_Click;
            // The "Recording..." item is added and gets its dialog like any other, but stays
            // hidden, so its dialog can be reached through GetForm without a visible menu entry.
            if(menuItem.Name == "Recording...") {
                menuItem.Visible = false;
            }
            String superMenuName = menuDescription.SuperMenuName;
            ToolStripItem[] superMenuArray = m_MenuStrip.Items.Find(superMenuName, true);
            // An ambiguous parent name only shows an error; the else branch below still runs and
            // uses the first match that Find returns.
            if (superMenuArray.Length > 1) {
                MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("GComponentMenuInitializationFailure") + m_ResourceController.GetStringResource("AmbigousMenuItemNames"));
            }
            if (superMenuArray.Length == 0) {
                MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("GComponentMenuInitializationFailure") + m_ResourceController.GetStringResource("MenuItemNotFound"));
            }
            else {
                ToolStripMenuItem superMenuItem = superMenuArray[0] as ToolStripMenuItem;
                // Position is 1-based. With 5 existing items and Position 3, the item is inserted
                // at index 2; with 2 existing items and Position 5, it is appended at the end
                // instead.
                if (superMenuItem.DropDownItems.Count >= menuDescription.Position) {
                    superMenuItem.DropDownItems.Insert(menuDescription.Position - 1, menuItem);
                }
                else {
                    superMenuItem.DropDownItems.Add(menuItem);
                }
                // The dialog type is created by assembly name and class name taken from the
                // description, cast to GComponentForm, pointed at the owning component, and
                // initialized once here instead of on every click.
                GComponentForm form = ObjectFactory.LoadObject(menuDescription.FormAssemblyName, menuDescription.FormClassName) as GComponentForm;
                form.TargetGComponent = gComponent;
                form.Init();
                // Two menu items with the same name throw here, because Dictionary.Add rejects
                // duplicate keys.
                m_MenuItemClickForms.Add(menuItem.Name, form);
            }
        }

        /// <summary>
        /// Handles clicks on component menu items; any other sender type, or an item without a
        /// preloaded dialog, ends in an exception.
        /// </summary>
        private void GComponentMenuItem_Click(object sender, EventArgs e) {
            GComponentToolStripMenuItem senderMenueItem = sender as GComponentToolStripMenuItem;
            if (senderMenueItem == null) {
                throw new Exception("Error: senderMenuItem == nullptr");
            }
            if (m_MenuItemClickForms.ContainsKey(senderMenueItem.Name)) {
                GComponentForm senderMenuForm = m_MenuItemClickForms[senderMenueItem.Name] as GComponentForm;
                senderMenuForm.PreShow();
                // PreShow lets the dialog refresh itself before each showing; ShowDialog is modal,
                // so this handler blocks until the user closes the dialog.
                senderMenuForm.ShowDialog();//stops here
            }
            else {
                throw new Exception("Error: Form not found ");
            }
        }

        /// <summary>
        /// Searches the whole strip, submenus included, and returns every item with the given name,
        /// which may be none or several.
        /// </summary>
        private ToolStripItem[] GetMenuItem(string name) {
            return m_MenuStrip.Items.Find(name, true);
        }

        /// <summary>
        /// Returns the index of the first direct child whose Name equals the given name, or -1.
        /// With children "Open", "Save", "Recording..." and name "Save", the result is 1.
        /// </summary>
        private int GetMenuPosition(ToolStripMenuItem superMenuItem, string name) {
            ToolStripItemCollection itemCollection = superMenuItem.DropDownItems;
            int counter = 0;
            foreach (ToolStripItem item in itemCollection) {
                if (item.Name.Equals(name)) {
                    return counter;
                }
                else {
                    counter++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reverses AddGComponentMenuItem with the same parent lookup and error messages; if no
        /// child carries the description's name, neither the menu nor the dialog map is changed.
        /// </summary>
        private void RemoveGComponentMenuItem(MenuDescription menuDescription) {
            ToolStripMenuItem superMenuItem;
            String superMenuName = menuDescription.SuperMenuName;
            ToolStripItem[] superMenuArray = m_MenuStrip.Items.Find(superMenuName, true);
            if (superMenuArray.Length > 1) {
                MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("GComponentMenuInitializationFailure") + m_ResourceController.GetStringResource("AmbigousMenuItemNames"));
            }
            if (superMenuArray.Length == 0) {
                MessageBoxes.DisplayErrorMessageBox(m_ResourceController.GetStringResource("GComponentMenuInitializationFailure") + m_ResourceController.GetStringResource("MenuItemNotFound"));
            }
            else {
                superMenuItem = superMenuArray[0] as ToolStripMenuItem;
                // Only the first child with a matching name is removed, and its dialog entry is
                // dropped by the same name.
                if (this.GetMenuPosition(superMenuItem, menuDescription.Name) >= 0) {
                    superMenuItem.DropDownItems.RemoveAt(this.GetMenuPosition(superMenuItem, menuDescription.Name));
                    m_MenuItemClickForms.Remove(menuDescription.Name);
                }
            }
        }

        /// <summary>
        /// CheckOnClick flips Checked before the Click event is raised, so the new state decides
        /// whether the viewer is shown or closed.
        /// </summary>
        private void ViewerMenuItemCheckChangedHandler(object sender, EventArgs e) {
            GComponentToolStripMenuItem senderMenueItem = sender as GComponentToolStripMenuItem;
            if (senderMenueItem.Checked) {
                m_ViewerController.ShowViewer(senderMenueItem.TargetGComponent as ViewerGComponent);
            }
            else {
                m_ViewerController.CloseViewer(senderMenueItem.TargetGComponent as ViewerGComponent);
            }
        }

        /// <summary>
        /// Keeps the check mark in step with the viewer window when the window is shown or closed
        /// by other means. Setting Checked from code does not raise Click, so this cannot call back
        /// into ShowViewer or CloseViewer.
        /// </summary>
        private void ViewerVisibleChangedHandler(object sender, EventArgs e) {
            const bool marked = true;

            Form senderForm = sender as Form;
            ToolStripMenuItem viewerMenuItem = m_ViewerMenuItems[senderForm.Name];
            if (senderForm.Visible == marked) {
                viewerMenuItem.Checked = true;
            }
            else {
                viewerMenuItem.Checked = false;
            }
        }

    }

    /// <summary>
    /// Holds the application's operation mode and the mode before the last action; NewAction is the
    /// only method that changes either one.
    /// </summary>
    internal class OperationModeController {
        /// <summary>
        /// Starts true and only changes through NoDaqDevice (false) and NewDeviceSelected (true);
        /// FileIOError and FileClosed read it to choose between NoDevice and Idle.
        /// </summary>
        private bool m_DaqDeviceSelected;
        private OperationModes m_CurrentMode;
        private OperationModes m_PreviousMode;

        public OperationModes CurrentMode {
            get { return m_CurrentMode; }
        }

        public OperationModes PreviousMode {
            get { return m_PreviousMode; }
        }

        public OperationModeController() {
            this.m_CurrentMode = OperationModes.Idle;
            this.m_PreviousMode = OperationModes.Idle;
            this.m_DaqDeviceSelected = true;
        }

        /// <summary>
        /// Applies one action to the current mode. Allowed transitions update CurrentMode and are
        /// logged; a transition that is not allowed is logged and throws, and CurrentMode keeps its
        /// old value.
        /// </summary>
        public void NewAction(OperationModeChangeAction action) {
            Logger log = Logger.GetInstance();
            OperationModes previousMode = m_CurrentMode;
            // PreviousMode is updated before the action is checked, so after a rejected action it
            // equals CurrentMode.
            m_PreviousMode = previousMode;

            switch (action) {
                case OperationModeChangeAction.Play: {
                        if (previousMode == OperationModes.PlayPaused || previousMode == OperationModes.PlayPausedEndOfSource) {
                            m_CurrentMode = OperationModes.PlayRunning;
                        }
                        else if (previousMode == OperationModes.RecordPaused) {
                            m_CurrentMode = OperationModes.RecordRunning;
                        }
                        else if (previousMode == OperationModes.Idle) {
                            // Play from Idle starts streaming, not recording: Idle, Play gives
                            // StreamRunning, and a later Record moves it to RecordRunning.
                            m_CurrentMode = OperationModes.StreamRunning;
                        }
                        else {
                            // At this point m_CurrentMode still holds the starting mode, so the
                            // message names the mode the request was made from.
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Play); ;
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Play);
                        }
                        break;
                    }
                case OperationModeChangeAction.Pause: {
                        if (previousMode == OperationModes.PlayRunning) {
                            m_CurrentMode = OperationModes.PlayPaused;
                        }
                        else if (previousMode == OperationModes.RecordRunning) {
                            m_CurrentMode = OperationModes.RecordPaused;
                        }
                        else if (previousMode == OperationModes.StreamRunning) {
                            // Pausing a stream ends it: StreamRunning, Pause gives Idle, unlike
                            // playback and recording, which enter a paused mode.
                            m_CurrentMode = OperationModes.Idle;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Pause); ;
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Pause);
                        }
                        break;
                    }
                case OperationModeChangeAction.Record: {
                        if (previousMode == OperationModes.StreamRunning) {
                            m_CurrentMode = OperationModes.RecordRunning;
                        }
                        else if (previousMode == OperationModes.Idle) {
                            m_CurrentMode = OperationModes.RecordRunning;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Record);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Record);
                        }
                        break;
                    }
                case OperationModeChangeAction.Stop: {
                        // Stop during playback does not go to Idle but leaves the file open at its
                        // end, so a later Play resumes and FileClosed leaves playback.
                        if (previousMode == OperationModes.PlayRunning) {
                            //Open File End Of Source
                            m_CurrentMode = OperationModes.PlayPausedEndOfSource;
                        }
                        else if (previousMode == OperationModes.RecordRunning
                          || previousMode == OperationModes.RecordStarting) {
                            m_CurrentMode = OperationModes.Idle;
                        }
                        else if(previousMode == OperationModes.RecordPaused) {
                            m_CurrentMode = OperationModes.Idle;
                        }
                        else if (previousMode == OperationModes.Idle) {
                            m_CurrentMode = OperationModes.Idle;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Stop);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.Stop);
                        }
                        break;
                    }
                // ReplayError leaves CurrentMode unchanged, though PreviousMode is still
                // overwritten and the result is logged.
                case OperationModeChangeAction.ReplayError: { break; }
                case OperationModeChangeAction.NoDaqDevice: {
                        this.m_DaqDeviceSelected = false;
                        m_CurrentMode = OperationModes.NoDevice;
                        break;
                    }
                // DeviceError is accepted from any mode and forces Idle, even when no device is
                // selected.
                case OperationModeChangeAction.DeviceError: {
                        m_CurrentMode = OperationModes.Idle;
                        break;
                    }
                case OperationModeChangeAction.NewDeviceSelected: {
                        if (previousMode == OperationModes.Idle || previousMode == OperationModes.NoDevice) {
                            this.m_DaqDeviceSelected = true;
                            m_CurrentMode = OperationModes.Idle;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.NewDeviceSelected);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.NewDeviceSelected);
                        }
                        break;
                    }
                case OperationModeChangeAction.FileIOError: {
                        // A file error while recording ends in NoDevice if the device was lost
                        // earlier, otherwise Idle; during playback it moves to the end-of-source
                        // paused mode.
                        if (previousMode == OperationModes.RecordStarting || previousMode == OperationModes.RecordRunning) {
                            OperationModes newState;
                            if (!m_DaqDeviceSelected) {
                                newState = OperationModes.NoDevice;
                            }
                            else {
                                newState = OperationModes.Idle;
                            }
                            m_CurrentMode = newState;

                        }
                        else if (previousMode == OperationModes.PlayRunning || previousMode == OperationModes.PlayPaused) {
                            m_CurrentMode = OperationModes.PlayPausedEndOfSource;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.FileIOError);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.FileIOError);
                        }
                        break;
                    }
                case OperationModeChangeAction.FileOpened: {
                        // Opening a file is allowed without a device: NoDaqDevice gives NoDevice,
                        // and FileOpened then gives PlayPausedEndOfSource.
                        if (previousMode == OperationModes.Idle || previousMode == OperationModes.NoDevice) {
                            m_CurrentMode = OperationModes.PlayPausedEndOfSource;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.FileOpened);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.FileOpened);
                        }
                        break;
                    }
                case OperationModeChangeAction.FileClosed: {
                        // Closing returns to the mode the device flag implies. Continuing the
                        // example, FileClosed from PlayPausedEndOfSource gives NoDevice because
                        // the flag is false.
                        if (previousMode == OperationModes.PlayPausedEndOfSource || previousMode == OperationModes.PlayPaused) {
                            if (!m_DaqDeviceSelected) {
                                m_CurrentMode = OperationModes.NoDevice;
                            }
                            else {
                                m_CurrentMode = OperationModes.Idle;
                            }
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.FileClosed);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.FileClosed);
                        }
                        break;
                    }
                case OperationModeChangeAction.EndOfFile: {
                        // Reaching the end of the file pauses playback in PlayPaused, not
                        // PlayPausedEndOfSource, so the two paused modes are reached by different
                        // actions.
                        if (previousMode == OperationModes.PlayRunning || previousMode == OperationModes.PlayPaused) {
                            m_CurrentMode = OperationModes.PlayPaused;
                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.EndOfFile);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.EndOfFile);
                        }
                        break;
                    }
                case OperationModeChangeAction.AcquisitionError: {
                        // Acquisition errors during recording or streaming drop to Idle; from Idle
                        // the error is accepted and the mode stays the same.
                        if (previousMode == OperationModes.RecordStarting || previousMode == OperationModes.RecordRunning || previousMode == OperationModes.StreamRunning) {
                            m_CurrentMode = OperationModes.Idle;
                        }
                        else if (previousMode == OperationModes.Idle) {

                        }
                        else {
                            log.LogMessage("Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.AcquisitionError);
                            throw new Exception("Operation Mode Controller: Invalid state transition!" + m_CurrentMode + "->" + OperationModeChangeAction.AcquisitionError);
                        }
                        break;
                    }
                // Actions not listed above change nothing apart from PreviousMode.
                default: { break; }
            }
            // Reached only by accepted actions, since every rejected one throws first.
            log.LogMessage("Mode Controller: Current mode: " + m_CurrentMode + " PreviousMode: " + m_PreviousMode + " Action: " + action);
        }

    }

    /// <summary>
    /// Responsible for creating a list of recently used files.
    /// </summary>
    internal class RecentlyUsedFilesController {
        /// <summary>
        /// Maximum number of entries kept; Add evicts one entry when the list is full and
        /// SetFileList stops reading at this count.
        /// </summary>
        public int Capacity { get; set; }
        /// <summary>
        /// Ordered most recent first; the last node is the one evicted.
        /// </summary>
        LinkedList<string> m_FileList;
        /// <summary>
        /// Subscribers receive the internal LinkedList itself, not a copy like the one GetFileList
        /// returns.
        /// </summary>
        public event RecentlyUsedFileListChangedDelegate FileListChanged;

        public RecentlyUsedFilesController() {
            m_FileList = new LinkedList<string>();
            Capacity = 4;
        }
        /// <summary>
        /// Adds a new File to the list of recently used files.
        /// </summary>
        /// <param name="newFile"> New file addend to the list</param>
        public void Add(string newFile) {
            // Matching uses ordinal string equality, so paths that differ only in letter case
            // count as different files. A file already in the list is moved to the front with its
            // existing node, so the count does not change.
            LinkedListNode<string> findNode = m_FileList.Find(newFile);
            if (findNode != null) {
                m_FileList.Remove(findNode);
                m_FileList.AddFirst(findNode);
            }
            else if (m_FileList.Count < this.Capacity) {
                m_FileList.AddFirst(newFile);
            }
            else {
                // When the list is full, the oldest entry is dropped. With capacity 4 and [a, b,
                // c, d], adding e gives [e, a, b, c]; adding b instead gives [b, a, c, d].
                m_FileList.RemoveLast();
                m_FileList.AddFirst(newFile);
            }
            if (FileListChanged != null) {
                FileListChanged(m_FileList);
            }
        }

        /// <summary>
        /// Returs the list of the recently used files.
        /// </summary>
        /// <returns> A list of the recently used files. </returns>
        public List<string> GetFileList() {
            // Callers get a separate List in most-recent-first order, so changing it does not
            // affect the stored list.
            List<string> copyOfFilesList = new List<string>();
            copyOfFilesList.AddRange(m_FileList);
            return copyOfFilesList;
        }

        /// <summary>
        /// Reloads the list of recently used files.
        /// </summary>
        /// <param name="fileList"> List of the files used recently. </param>
        public void SetFileList(List<string> fileList) {
            // Replaces the list instead of merging, keeps the given order, and raises
            // FileListChanged once even when nothing is kept.
            m_FileList = new LinkedList<string>();
            int i = 0;
            foreach (string file in fileList) {
                if (i >= Capacity)
                    break;
                // Files that no longer exist are skipped and do not count toward Capacity. With
                // capacity 2 and [x, gone, y, z], the result is [x, y].
                if (File.Exists(file)) {
                    m_FileList.AddLast(file);
                    i++;
                }
            }
            if (FileListChanged != null) {
                FileListChanged(m_FileList);
            }
        }

    }

    /// <summary>
    /// Implements a controller that handles all aspects of electrode montage file handling. 
    /// Within that, the ElectrodeMontageController makes sure, that all electrode montage supporters 
    /// always use the same electrode montage.
    /// </summary>
    internal class ElectrodeMontageController {
        /// <summary>
        /// Source of the loaded components; set by Init, so methods called before Init find it
        /// null.
        /// </summary>
        private GComponentConfigurator _componentConfigurator;
        /// <summary>
        /// Snapshot of the loaded components that accept electrode montages, taken once at Init.
        /// </summary>
        private List<IElectrodeMontageSupport> _loadedElectrodeMontageSupporters;

        /// <summary>
        /// Initializes a new instance of the ElectrodeMontageController class.
        /// </summary>
        public ElectrodeMontageController() {
            /* intentionally left blank */
        }

        /// <summary>
        /// Init must be called before any other method can be called!
        /// </summary>
        public void Init() {
            // Components loaded after this call are not in the list and receive no montage updates
            // unless Init runs again.
            _componentConfigurator = ApplicationConfigurator.GetGComponentConfigurator();
            _loadedElectrodeMontageSupporters = new List<IElectrodeMontageSupport>();
            CollectLoadedElectrodeMontageSupporters();
        }

        /// <summary>
        /// Loads the specified electrode montage and provides the electrode montage to all electrode montage supporters.
        /// </summary>
        /// <param name="filename">The file name of the electrode montage (.xml).</param>
        public void LoadElectrodeMontage(String filename) {
            // The result of parsing the file is not kept; the raw file text read below is what the
            // supporters receive.
            Montage.FromFile(filename);
            ElectrodeMontageDefinition electrodeMontageDefinition = new ElectrodeMontageDefinition();
            // The entire file content is wrapped as an XmlString without further processing, so
            // every supporter gets the same text.
            electrodeMontageDefinition.ElectrodeMontage = (XmlString)File.ReadAllText(filename);
            // A null sender excludes no one, so every collected supporter receives the montage.
            SetElectrodeMontage(electrodeMontageDefinition, null);
        }

        /// <summary>
        /// Clears the electrode montage and forces all electrode montage supporters to reset to defaults.
        /// </summary>
        public void ClearElectrodeMontage() {
            // A null definition is passed to each supporter, which the summary above describes as
            // a reset to defaults.
            SetElectrodeMontage(null, null);
        }

        /// <summary>
        /// Determines wether the acquired channels of the acquisition have changed.
        /// </summary>
        /// <param name="taskDescription1">The first acquisition task description.</param>
        /// <param name="taskDescription2">The second acquisition task description.</param>
        /// <returns>True, if the acquired channels of the acquisition description have changed or a description is missing, otherwise false.</returns>
        public static bool AcquiredChannelsChanged(AcquisitionTaskDescription taskDescription1, AcquisitionTaskDescription taskDescription2) {
            // Compares two acquisition setups channel by channel. Order matters: if both have
            // channels 1 and 2, but one lists them as 1, 2 and the other as 2, 1, the result is
            // true.
            if (taskDescription1 != null && taskDescription2 != null) {
                if (taskDescription1.NumberOfAcquiredChannels != taskDescription2.NumberOfAcquiredChannels) {
                    return true;
                }
                if (taskDescription1.ChannelProperties.Count != taskDescription2.ChannelProperties.Count) {
                    return true;
                }
                else {
                    // The counts are equal at this point, so the same index is valid in both
                    // lists; a difference in physical or logical channel number, device name or
                    // device number counts as a change.
                    for (int i = 0; i < taskDescription1.ChannelProperties.Count; i++) {
                        ChannelProperties channelProperties1 = taskDescription1.ChannelProperties[i];
                        ChannelProperties channelProperties2 = taskDescription2.ChannelProperties[i];
                        if (channelProperties1.PhysicalChannelNumber != channelProperties2.PhysicalChannelNumber ||
                            channelProperties1.LogicalChannelNumber != channelProperties2.LogicalChannelNumber ||
                            channelProperties1.DeviceName != channelProperties2.DeviceName ||
                            channelProperties1.DeviceNumber != channelProperties2.DeviceNumber) {
                            return true;
                        }
                    }
                }
                return false;
            }
            // A missing description on either side counts as a change.
            return true;
        }

        /// <summary>
        /// Keeps only the loaded components that implement IElectrodeMontageSupport; other
        /// components are ignored.
        /// </summary>
        private void CollectLoadedElectrodeMontageSupporters() {
            foreach (GComponent loadedComponent in _componentConfigurator.GetLoadedComponents()) {
                IElectrodeMontageSupport loadedElectrodeMontageSupporter = loadedComponent as IElectrodeMontageSupport;
                if (loadedElectrodeMontageSupporter != null) {
                    _loadedElectrodeMontageSupporters.Add(loadedElectrodeMontageSupporter);
                }
            }
        }

        /// <summary>
        /// Sends the same definition to each collected supporter except the sender.
        /// </summary>
        private void SetElectrodeMontage(ElectrodeMontageDefinition electrodeMontage, IElectrodeMontageSupport sender) {
            foreach (IElectrodeMontageSupport electrodeMontageSupporter in _loadedElectrodeMontageSupporters) {
                // The sender is skipped by reference, so the component a montage came from is not
                // sent its own montage again.
                if (!Object.ReferenceEquals(electrodeMontageSupporter, sender)) {
                    electrodeMontageSupporter.SetElectrodeMontage(electrodeMontage);
                }
            }
        }
    }

}
