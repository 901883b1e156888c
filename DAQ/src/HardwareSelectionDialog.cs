/*
 * Modal dialog with two tree views: hardware that can be chosen on the left and the current
 * selection on the right. The arrow buttons add or remove either a whole category, which is a
 * top-level node, or a single device, which is a child node. Each change edits
 * m_SelectedDeviceList, and UpdateTreeView then brings the right tree in line with that list.
 * CollectDevices fills the available list from DAQBoardController.AttachedBoards and starts the
 * selection with a clone of the current board. Once an entry classed as a DAQ board is selected,
 * only its own category may be added to, and its MaxNumberOfDevices caps how many devices it can
 * hold.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FendaRel;

namespace DAQ
{
    /// <summary>
    /// Summary description for Hardware selection Dialog.
    /// </summary>
    public partial class HardwareSelectionDialog : System.Windows.Forms.Form
    {
        private UserRoles m_UserRole;
        /// <summary>
        /// Categories of attached hardware, each a DeviceInfo with its DeviceNames; CollectDevices
        /// replaces this object.
        /// </summary>
        private DeviceList m_AvailableDeviceList = null;
        /// <summary>
        /// Working selection, keyed by category name through Get and Remove; the add and remove
        /// handlers edit it in place.
        /// </summary>
        private DeviceList m_SelectedDeviceList = null;

        private ResourceController m_MessageResourceController = null;

        private System.Windows.Forms.GroupBox HardwareGroupBox;
        private System.Windows.Forms.Label AvailableHardwareLabel;
        private System.Windows.Forms.Button RemoveHardwareButton;
        private System.Windows.Forms.Button AddHardwareButton;
        private System.Windows.Forms.Label SelectedHardwareLabel;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button OkButton;
        private TreeView AvailableHardwareTreeView;
        private TreeView SelectedHardwareTreeView;

        // <summary>
        // Required designer variable.
        // </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Returns the current list object. CollectDevices swaps in a new one, so a reference taken
        /// before that call no longer follows later edits.
        /// </summary>
        public DeviceList SelectedDeviceList
        {
            get
            {
                return m_SelectedDeviceList;
            }
        }

        /// <summary>
        /// Recomputed on every read by scanning the selection, so it always reflects the latest add
        /// or remove.
        /// </summary>
        public DeviceInfo SelectedDaqBoard
        {
            get
            {
                return GetSelectedDaqBoard();
            }
        }

        public UserRoles UserRole
        {
            get
            {
                return m_UserRole;
            }
            set
            {
                m_UserRole = value;
            }
        }

        public HardwareSelectionDialog()
        {
            // Set to true only after every step succeeds, so the finally block sees false only
            // when an exception escaped and then disposes the half-built form before the exception
            // propagates.
            bool bInitializedSuccessfully = false;
            try
            {
                m_MessageResourceController = ApplicationConfigurator.GetMessageResourceController();

                m_SelectedDeviceList = new DeviceList();
                m_AvailableDeviceList = new DeviceList();

                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();
                bInitializedSuccessfully = true;
            }
            finally
            {
                if (!bInitializedSuccessfully)
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// Turns off the OK button, both trees and both arrow buttons, but leaves Cancel enabled so
        /// the dialog can still be closed; EnableAllItems turns the same five controls back on.
        /// </summary>
        public void DisableAllItems()
        {
            this.OkButton.Enabled = false;
            this.AvailableHardwareTreeView.Enabled = false;
            this.SelectedHardwareTreeView.Enabled = false;
            this.AddHardwareButton.Enabled = false;
            this.RemoveHardwareButton.Enabled = false;
        }

        public void EnableAllItems()
        {
            this.OkButton.Enabled = true;
            this.AvailableHardwareTreeView.Enabled = true;
            this.SelectedHardwareTreeView.Enabled = true;
            this.AddHardwareButton.Enabled = true;
            this.RemoveHardwareButton.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the designer container; the base call runs in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Call the base class's method to complete the disposal.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The node's Name is the category name. The checks run in order: a DAQ board of another
        /// category is already selected, the category is already selected, and the device limit is
        /// exceeded. A MaxNumberOfDevices of -1 skips the limit. Example: with a maximum of 1, a
        /// category listing two devices is refused, while one listing a single device is added
        /// whole. The selection receives a clone, not the available entry itself.
        /// </summary>
        private void AddCategory(TreeNode selectedNode)
        {
            String categoryName = selectedNode.Name;
            if (GetSelectedDaqBoard() != null && !GetSelectedDaqBoard().CategoryName.Equals(categoryName))
            {
                MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("DifferentDaqBoardAlreadySelected"));
            }
            else if (m_SelectedDeviceList.Count > 0 && m_SelectedDeviceList.Get(categoryName) != null)
            {
                MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("CategoryAlreadySelected"));
            }
            else
            {
                DeviceInfo deviceInfo = (DeviceInfo)m_AvailableDeviceList.Get(categoryName).Clone();
                if (deviceInfo.MaxNumberOfDevices != -1 && deviceInfo.DeviceNames.Count > deviceInfo.MaxNumberOfDevices)
                {
                    MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("OnlyOneDeviceMayBeSelected"));
                }
                else
                {
                    m_SelectedDeviceList.Add(deviceInfo);
                }
            }
        }

        /// <summary>
        /// A device node's parent is its category node. The method first refuses a name already
        /// selected in that category, then refuses any category other than the selected DAQ board's
        /// category.
        /// </summary>
        private void AddDevice(TreeNode selectedNode)
        {
            String categoryName;
            String deviceName;

            categoryName = selectedNode.Parent.Name;
            deviceName = selectedNode.Name;

            if (m_SelectedDeviceList.Count > 0)
            {
                DeviceInfo info = m_SelectedDeviceList.Get(categoryName);
                if (info != null)
                {
                    foreach (String device in info.DeviceNames)
                    {
                        if (device.Equals(deviceName))
                        {
                            MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("DeviceAlreadySelected"));
                            return;
                        }
                    }
                }
            }

            if (GetSelectedDaqBoard() != null && !GetSelectedDaqBoard().CategoryName.Equals(categoryName))
            {
                MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("DifferentDaqBoardAlreadySelected"));
            }
            else
            {
                Int32 selectedMaxNumberOfDevices;
                DeviceInfo selectedDevicesInCategory; // the deviceInfo with the selected DeviceNames in the selectedCategory
                DeviceInfo availableDevicesInCategory; // the deviceInfo with all attached DeviceNames in the selectedCategory

                DeviceInfo selectedDaqBoard = GetSelectedDaqBoard();
                selectedDevicesInCategory = m_SelectedDeviceList.Get(categoryName);

                availableDevicesInCategory = m_AvailableDeviceList.Get(categoryName);

                // This passes only when categoryName equals the DAQ board's category, so the limit
                // is measured against that category's selected names. Example: with a maximum of 2
                // and one name already selected, the new name is appended; with two already
                // selected, it is refused. With no DAQ board selected, no limit is applied.
                if (selectedDaqBoard != null && selectedDaqBoard.MaxNumberOfDevices != -1)
                {
                    selectedMaxNumberOfDevices = selectedDaqBoard.MaxNumberOfDevices;
                    if (selectedDevicesInCategory != null && selectedDevicesInCategory.DeviceNames.Count >= selectedMaxNumberOfDevices)
                    {
                        MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("OnlyOneDeviceMayBeSelected"));
                        return;
                    }
                }

                if (selectedDevicesInCategory != null)
                {
                    selectedDevicesInCategory.DeviceNames.Add(deviceName);
                }
                else
                {// add whole category deviceInfo as not present yet
                    // The category is not in the selection yet, so a clone of the available entry
                    // is used with its naming and classification copied over.
                    DeviceInfo deviceInfo = (DeviceInfo)availableDevicesInCategory.Clone();

                    deviceInfo.CategoryName = categoryName;
                    deviceInfo.NiceName = availableDevicesInCategory.NiceName;
                    deviceInfo.Classification = availableDevicesInCategory.Classification;
                    // A fresh list holds only the chosen device, so the other attached devices of
                    // the category stay unselected and the available entry's own list is left
                    // untouched.
                    deviceInfo.DeviceNames = new List<String>();
                    deviceInfo.DeviceNames.Add(deviceName);


                    m_SelectedDeviceList.Add(deviceInfo);
                }
            }
        }

        private void CollectDevices()
        {
            // The title and cursor are saved so the finally block can restore them even if the
            // scan throws.
            Cursor currentCursor = this.Cursor;
            string windowText = this.Text;
            this.Text = "Scanning devices, please wait...";
            this.Cursor = Cursors.WaitCursor;

            // Both lists are replaced, which discards any earlier selection before the scan.
            m_AvailableDeviceList = new DeviceList();
            m_SelectedDeviceList = new DeviceList();

            try
            {
                // AttachedBoards is null when no board is attached.
                foreach (DeviceInfo deviceInfo in DAQBoardController.AttachedBoards ?? new DeviceList())
                {
                    // Fill the list of available hardware.
                    m_AvailableDeviceList.Add(deviceInfo);
                }

                // The current board, if any, is cloned into the selection so edits in the dialog
                // do not touch DAQBoardController's object.
                if (DAQBoardController.SelectedBoard != null)
                {
                    // Set the currently selected hardware to the middle list.
                    m_SelectedDeviceList.Add((DeviceInfo)DAQBoardController.SelectedBoard.Clone());
                }
            }
            finally
            {
                this.Cursor = currentCursor;
                this.Text = windowText;
            }
        }

        /// <summary>
        /// Returns the selected DaqBoard. Returns null if there is no device selected.
        /// </summary>
        /// <returns>The selected deviceInfo or null.</returns>
        private DeviceInfo GetSelectedDaqBoard()
        {
            // <summary>
            // A BE driven device can be the selected device!
            // </summary>
            foreach (DeviceInfo deviceInfo in m_SelectedDeviceList)
            {
                // These four classifications count as a DAQ board, and BeDriven is one of them.
                // The first match in list order is returned.
                if (deviceInfo.Classification == GComponentClassification.SimulatorDaqBoardBased
                    || deviceInfo.Classification == GComponentClassification.DaqBoardBased
                    || deviceInfo.Classification == GComponentClassification.BeDriven
                    || deviceInfo.Classification == GComponentClassification.ReplayDaqBoardBased)
                {
                    return deviceInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches a single level by Name, not by Text, without descending into children; returns
        /// null when nothing matches.
        /// </summary>
        private TreeNode GetTreeNode(TreeNodeCollection collection, String nodeName)
        {
            foreach (TreeNode curNode in collection)
            {
                if (curNode.Name.Equals(nodeName))
                {
                    return curNode;
                }
            }
            return null;
        }

        /// <summary>
        /// The node name must match a selected category. Removing that entry drops all of its
        /// devices at once.
        /// </summary>
        private void RemoveCategory(TreeNode selectedNode)
        {
            DeviceInfo deviceInfo = m_SelectedDeviceList.Get(selectedNode.Name);
            m_SelectedDeviceList.Remove(deviceInfo.CategoryName);
        }

        /// <summary>
        /// Removes one device name. When the last name is gone, the whole category entry is removed
        /// through the parent node, so no empty category remains.
        /// </summary>
        private void RemoveDevice(TreeNode selectedNode)
        {
            String categoryName = selectedNode.Parent.Name;
            String deviceName = selectedNode.Name;

            DeviceInfo deviceInfo;
            deviceInfo = m_SelectedDeviceList.Get(categoryName);

            deviceInfo.DeviceNames.Remove(deviceName);

            if (deviceInfo.DeviceNames.Count == 0)
            {
                RemoveCategory(selectedNode.Parent);
            }
        }

        /// <summary>
        /// Two passes. The first adds missing nodes: a category node shows NiceName and carries
        /// CategoryName as its Name, and a device node uses the device name for both. The second
        /// pass removes stale nodes. Example: the list holds A with d1 while the tree shows A with
        /// d1 and d2, plus B; d2 and B are removed, and removing B takes its children with it.
        /// BeginUpdate and EndUpdate hold back repainting until both passes finish.
        /// </summary>
        private void UpdateTreeView(TreeView treeView, DeviceList deviceList)
        {
            // add elements in list to tree view first
            treeView.BeginUpdate();
            foreach (DeviceInfo deviceInfo in deviceList)
            {
                TreeNode category = GetTreeNode(treeView.Nodes, deviceInfo.CategoryName);
                if (category == null)
                {
                    category = new TreeNode(deviceInfo.NiceName);
                    category.Name = deviceInfo.CategoryName;
                    treeView.Nodes.Add(category);
                }

                foreach (String deviceName in deviceInfo.DeviceNames)
                {
                    TreeNode device = GetTreeNode(category.Nodes, deviceName);
                    if (device == null)
                    {
                        device = new TreeNode(deviceName);
                        device.Name = deviceName;
                        category.Nodes.Add(device);
                        // A category is expanded only when a device is added under it.
                        category.Expand();
                    }
                }
            }

            // remove elements not present in list from tree view (as it may happen that user must select another device of same category)
            LinkedList<TreeNode> removeList = new LinkedList<TreeNode>();
            foreach (TreeNode category in treeView.Nodes)
            {
                DeviceInfo deviceInfo = deviceList.Get(category.Name);

                if (deviceInfo == null)
                {
                    removeList.AddLast(category);
                    continue;
                }

                foreach (TreeNode device in category.Nodes)
                {
                    if (deviceInfo.DeviceNames.Contains(device.Name))
                    {
                        continue;
                    }
                    removeList.AddLast(device);
                }
            }

            // Removal waits until the scan is finished, so the node collections are not changed
            // while they are being enumerated.
            LinkedList<TreeNode>.Enumerator enumerator = removeList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Remove();
            }

            treeView.EndUpdate();
        }

        private void AddHardwareButton_Click(object sender, System.EventArgs e)
        {
            TreeNode selectedNode = AvailableHardwareTreeView.SelectedNode;
            if (selectedNode == null)
            {
                MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("NoHardwareSelected"));
                return;
            }

            // Splitting FullPath on the path separator gives the node level. A top-level category
            // yields 1 and a device such as "Cat\Dev" yields 2. Any other count adds nothing, but
            // the tree is still refreshed.
            Int32 devicePathDepth = selectedNode.FullPath.Split(AvailableHardwareTreeView.PathSeparator.ToCharArray()).Length;
            if (devicePathDepth == 1)
            {
                AddCategory(selectedNode);
            }
            else if (devicePathDepth == 2)
            {
                AddDevice(selectedNode);
            }
            // The right tree is refreshed after every attempt, including refused ones, and always
            // from m_SelectedDeviceList.
            UpdateTreeView(SelectedHardwareTreeView, m_SelectedDeviceList);
        }

        private void RemoveHardwareButton_Click(object sender, System.EventArgs e)
        {
            TreeNode selectedNode = SelectedHardwareTreeView.SelectedNode;
            if (selectedNode == null)
            {
                MessageBoxes.DisplayInfoMessageBox(m_MessageResourceController.GetStringResource("NoHardwareSelected"));
                return;
            }

            // Same level test as the add handler, applied to the selected tree.
            Int32 devicePathDepth = selectedNode.FullPath.Split(SelectedHardwareTreeView.PathSeparator.ToCharArray()).Length;
            if (devicePathDepth == 1)
            {
                RemoveCategory(selectedNode);
            }
            else if (devicePathDepth == 2)
            {
                RemoveDevice(selectedNode);
            }
            UpdateTreeView(SelectedHardwareTreeView, m_SelectedDeviceList);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.HardwareGroupBox = new System.Windows.Forms.GroupBox();
            this.SelectedHardwareTreeView = new System.Windows.Forms.TreeView();
            this.AvailableHardwareTreeView = new System.Windows.Forms.TreeView();
            this.SelectedHardwareLabel = new System.Windows.Forms.Label();
            this.RemoveHardwareButton = new System.Windows.Forms.Button();
            this.AddHardwareButton = new System.Windows.Forms.Button();
            this.AvailableHardwareLabel = new System.Windows.Forms.Label();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.HardwareGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // HardwareGroupBox
            // 
            this.HardwareGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HardwareGroupBox.Controls.Add(this.SelectedHardwareTreeView);
            this.HardwareGroupBox.Controls.Add(this.AvailableHardwareTreeView);
            this.HardwareGroupBox.Controls.Add(this.SelectedHardwareLabel);
            this.HardwareGroupBox.Controls.Add(this.RemoveHardwareButton);
            this.HardwareGroupBox.Controls.Add(this.AddHardwareButton);
            this.HardwareGroupBox.Controls.Add(this.AvailableHardwareLabel);
            this.HardwareGroupBox.Location = new System.Drawing.Point(12, 13);
            this.HardwareGroupBox.Name = "HardwareGroupBox";
            this.HardwareGroupBox.Size = new System.Drawing.Size(389, 213);
            this.HardwareGroupBox.TabIndex = 0;
            this.HardwareGroupBox.TabStop = false;
            this.HardwareGroupBox.Text = "Hardware";
            // 
            // SelectedHardwareTreeView
            // 
            this.SelectedHardwareTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectedHardwareTreeView.Location = new System.Drawing.Point(245, 37);
            this.SelectedHardwareTreeView.Name = "SelectedHardwareTreeView";
            this.SelectedHardwareTreeView.Size = new System.Drawing.Size(138, 170);
            this.SelectedHardwareTreeView.TabIndex = 9;
            // 
            // AvailableHardwareTreeView
            // 
            this.AvailableHardwareTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AvailableHardwareTreeView.Location = new System.Drawing.Point(9, 37);
            this.AvailableHardwareTreeView.Name = "AvailableHardwareTreeView";
            this.AvailableHardwareTreeView.Size = new System.Drawing.Size(138, 170);
            this.AvailableHardwareTreeView.TabIndex = 8;
            // 
            // SelectedHardwareLabel
            // 
            this.SelectedHardwareLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectedHardwareLabel.AutoSize = true;
            this.SelectedHardwareLabel.Location = new System.Drawing.Point(243, 20);
            this.SelectedHardwareLabel.Name = "SelectedHardwareLabel";
            this.SelectedHardwareLabel.Size = new System.Drawing.Size(101, 13);
            this.SelectedHardwareLabel.TabIndex = 5;
            this.SelectedHardwareLabel.Text = "Selected Hardware:";
            // 
            // RemoveHardwareButton
            // 
            this.RemoveHardwareButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RemoveHardwareButton.Location = new System.Drawing.Point(169, 127);
            this.RemoveHardwareButton.Name = "RemoveHardwareButton";
            this.RemoveHardwareButton.Size = new System.Drawing.Size(57, 24);
            this.RemoveHardwareButton.TabIndex = 3;
            this.RemoveHardwareButton.Text = "<------";
            this.RemoveHardwareButton.UseVisualStyleBackColor = true;
            this.RemoveHardwareButton.Click += new System.EventHandler(this.RemoveHardwareButton_Click);
            // 
            // AddHardwareButton
            // 
            this.AddHardwareButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AddHardwareButton.Location = new System.Drawing.Point(169, 85);
            this.AddHardwareButton.Name = "AddHardwareButton";
            this.AddHardwareButton.Size = new System.Drawing.Size(57, 24);
            this.AddHardwareButton.TabIndex = 2;
            this.AddHardwareButton.Text = "------>";
            this.AddHardwareButton.UseVisualStyleBackColor = true;
            this.AddHardwareButton.Click += new System.EventHandler(this.AddHardwareButton_Click);
            // 
            // AvailableHardwareLabel
            // 
            this.AvailableHardwareLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AvailableHardwareLabel.AutoSize = true;
            this.AvailableHardwareLabel.Location = new System.Drawing.Point(7, 20);
            this.AvailableHardwareLabel.Name = "AvailableHardwareLabel";
            this.AvailableHardwareLabel.Size = new System.Drawing.Size(102, 13);
            this.AvailableHardwareLabel.TabIndex = 0;
            this.AvailableHardwareLabel.Text = "Available Hardware:";
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(255, 247);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(70, 24);
            this.CancelButton.TabIndex = 2;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(331, 247);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(70, 24);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            // 
            // HardwareSelectionDialog
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 283);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.HardwareGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HardwareSelectionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Hardware";
            this.Shown += new System.EventHandler(this.HardwareSelectionDialog_Shown);
            this.HardwareGroupBox.ResumeLayout(false);
            this.HardwareGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
