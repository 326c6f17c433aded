/*
 * A WinForms user control for editing one group's permissions over a directory tree of servers,
 * device and map folders, devices, cameras, maps, websites and access control panels. Setting
 * Group initializes a UserGroupPermissionsEditor from the coordinator data store, keeps its
 * effective permission tree and populates the navigator on the left. Selecting a navigator node
 * records that node's type and id and loads its display permissions into the list on the right.
 * Edits in the list are written to the editor for that recorded node, then the list, the node's
 * tree marking and the breadcrumbs are refreshed. Save passes the group to the editor's Apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    using Server = FenvoBex.TruNav.Common.Server;
    public class GroupPermissions : UserControl
    {
        /// <summary>
        /// Single editor for the whole control: every read and write of per-node display
        /// permissions goes through it, and Group re-initializes it for each new group.
        /// </summary>
        private UserGroupPermissionsEditor _groupPermissionEditor = new UserGroupPermissionsEditor();

        private Group _group;
        /// <summary>
        /// Taken from the editor when Group is set, and null while no group is set; the loaded-node
        /// handlers and UpdateCurrentTreeNode hand it to permitControls before each use.
        /// </summary>
        private EffectivePermissionTree _effectivePermissionTree;
        /// <summary>
        /// The type and id below are the target of every edit from the list, so they only change in
        /// ShowPermissions; selecting a container node clears _currentNode but keeps them.
        /// </summary>
        private DirectoryNodeType _currentNodeType;
        private int _currentNodeId;
        private TreeNode _currentNode;
        /// <summary>
        /// Shared helper that marks tree nodes; callers set PermittedTree before each call so it
        /// always works on the current group's tree.
        /// </summary>
        private CoordinatorPermissionControl permitControls = new CoordinatorPermissionControl();

        private IContainer components;
        private Panel panelLeft;
        private Splitter splitter1;
        private Panel panelRight;
        private PermissionsControl navigator;
        private PermissionListControl permissionsListControl;

        public Group Group
        {
            get { return _group; }
            set
            {
                _group = value;
                // Cleared before the null check so that assigning null leaves no tree from the
                // previous group and UpdatePermissions becomes a no-op.
                _effectivePermissionTree = null;
                
                if (_group == null)
                    return;

                // The editor must be initialized before its tree is read on the next line, and
                // both before Populate, so that loaded-node handlers raised while populating see
                // this group's tree.
                _groupPermissionEditor.Initialize(_group, Builder.CoordinatorDataStore);
                _effectivePermissionTree = _groupPermissionEditor.EffectivePermissionTree;
                
                navigator.Populate(Builder.CoordinatorDataStore);
                UpdatePermissions();
                permissionsListControl.Clear();
            }
        }

        public GroupPermissions()
        {
            InitializeComponent();

            // The Devices, Maps, website tree and access control panel tree containers all go to
            // Navigator_NodeSelectedDevices, which clears the list instead of showing permissions;
            // the other selections go through ShowPermissions with the item's type and id.
            navigator.NavigatorPermissions.NodeSelectedServer += Navigator_NodeSelectedServer;
            navigator.NavigatorPermissions.DevicesNodeSelected += Navigator_NodeSelectedDevices;
            navigator.NavigatorPermissions.DeviceFolderNodeSelected += Navigator_NodeSelectedDeviceFolder;
            navigator.NavigatorPermissions.DeviceNodeSelected += Navigator_NodeSelectedDevice;
            navigator.NavigatorPermissions.NodeSelectedCamera += Navigator_NodeSelectedCamera;
            navigator.NavigatorPermissions.MapFolderNodeSelected += Navigator_NodeSelectedMapFolder;
            navigator.NavigatorPermissions.MapNodeSelected += Navigator_NodeSelectedMap;
            navigator.NavigatorPermissions.MapsNodeSelected += Navigator_NodeSelectedDevices;
            navigator.NavigatorPermissions.WebsiteNodeSelected += NavigatorPermissions_WebsiteNodeSelected;
            navigator.NavigatorPermissions.WebsiteFolderNodeSelected += NavigatorPermissions_WebsiteFolderNodeSelected;
            navigator.NavigatorPermissions.TreeNodeWebsiteSelected += Navigator_NodeSelectedDevices;
            navigator.NavigatorPermissions.AccsessControlPanelFolderNodeSelected += NavigatorPermissions_AccsessControlPanelFolderNodeSelected;
            navigator.NavigatorPermissions.AccessControlPanelSelected += NavigatorPermissions_AccessControlPanelSelected;
            navigator.NavigatorPermissions.AccessControlPanelTreeNodeSelected += Navigator_NodeSelectedDevices;

            // Loaded events let permitControls mark each server, folder or item against the
            // effective tree as the navigator creates it.
            navigator.ServerLoaded += _navigator_ServerLoaded;
            navigator.DeviceFolderLoaded += _navigator_DeviceFolderLoaded;
            navigator.DeviceLoaded += _navigator_DeviceLoaded;
            navigator.CameraLoaded += _navigator_CameraLoaded;
            navigator.MapFolderLoaded += _navigator_MapFolderLoaded;
            navigator.MapLoaded += _navigator_MapLoaded;
            navigator.WebsiteFolderLoaded += _navigator_WebsiteFolderLoaded;
            navigator.WebsiteLoaded += _navigator_WebsiteLoaded;
            navigator.AccessControlPanelFolderLoaded += Navigator_AccessControlPanelFolderLoaded;
            navigator.AccessControlPanelLoaded += Navigator_AccessControlPanelLoaded;

            // The list reports single changes and check-all; both write to the editor for the
            // recorded node.
            permissionsListControl.PermissionChanged += Permissions_PermissionChanged;
            permissionsListControl.PermissionsCheckedAll += PermissionsListControl_PermissionsCheckedAll;
        }

        private void GroupPermissions_Load(object sender, EventArgs e)
        {
            // In the designer there is no data store to read PermissionMode from, so layout
            // settings from InitializeComponent are left as they are.
            if (DesignMode)
                return;
			if (PermissionMode == PermissionsModelEnum.Distributed)
		    {
				permissionsListControl.DisplayView = PermissionDisplayView.Distributed;
			}
			else
				{
				permissionsListControl.DisplayView = PermissionDisplayView.Central;
			}			
            // InitializeComponent shows the group override option; at run time it is hidden and
            // unchecked for this control.
            permissionsListControl.GroupPermissionOverrideVisible = false;
            permissionsListControl.GroupPermissionOverrideChecked = false;
            permissionsListControl.ApplyState(true, PermissionMode);
        }

        public bool IsValid
        {
            // Always true: nothing on this control is checked before Save.
            get { return true; }
        }

        public void Save()
        {
            _groupPermissionEditor.Apply(_group);
        }

        // Private Methods

        private void UpdatePermissions()
        {
            if (_effectivePermissionTree == null)
                return;
            
            // Reads the server-level permissions, type Server with id 0 as in
            // Navigator_NodeSelectedServer, from the effective tree rather than from the editor.
            PermissionList adjustedPermissions = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Server, 0);
            permissionsListControl.UpdatePermissionsList(adjustedPermissions.GetDictionary());
        }

        private void _navigator_ServerLoaded(Server server)
        {
            // Each loaded handler follows this pattern: hand the current effective tree to
            // permitControls, then let it set the flag for the one loaded object.
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetServerPermissionsFlag(server);
        }

        private void _navigator_DeviceFolderLoaded(DeviceFolder deviceFolder)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetDeviceFolderPermissionsFlag(deviceFolder);
        }

        private void _navigator_DeviceLoaded(Device device)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetDevicePermissionsFlag(device);
        }

        private void _navigator_CameraLoaded(Camera camera)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetCameraPermissionsFlag(camera);
        }

        void _navigator_MapLoaded(Map map)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetMapPermissionsFlag(map);
        }

        void _navigator_MapFolderLoaded(MapFolder mapfolder)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetMapFolderPermissionsFlag(mapfolder);
        }

        private void _navigator_WebsiteLoaded(Website website)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetWebsitePermissionsFlag(website);
        }

        private void _navigator_WebsiteFolderLoaded(WebsiteFolder websitefolder)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetWebsiteFolderPermissionsFlag(websitefolder);
        }

        private void Navigator_AccessControlPanelLoaded(AccessControlPanel panel)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetAccessControlPanelPermissionsFlag(panel);
        }

        private void Navigator_AccessControlPanelFolderLoaded(AccessControlPanelFolder panelFolder)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetAccessControlPanelFolderPermissionsFlag(panelFolder);
        }

        private void Navigator_NodeSelectedServer(TreeNode node)
        {
            // The server node has no item id; 0 is used, matching the id in UpdatePermissions.
            ShowPermissions(node, DirectoryNodeType.Server, 0);
        }

        private void Navigator_NodeSelectedDevices(TreeNode node)
        {
            // With _currentNode null, a later UpdateCurrentTreeNode passes null on to
            // UpdateTreeNode; the previous node type and id stay recorded.
            _currentNode = null;
            permissionsListControl.Clear();
        }

        private void Navigator_NodeSelectedDeviceFolder(TreeNode node, DeviceFolder deviceFolder)
        {
			ShowPermissions(node, DirectoryNodeType.DeviceFolder, deviceFolder.Id);
        }

        private void Navigator_NodeSelectedDevice(TreeNode node, Device device)
        {
            ShowPermissions(node, DirectoryNodeType.Device, device.Id);
        }

        private void Navigator_NodeSelectedCamera(TreeNode node, Camera camera)
        {
            ShowPermissions(node, DirectoryNodeType.Camera, camera.Id);
        }

        private void Navigator_NodeSelectedMapFolder(TreeNode node, MapFolder mapFolder)
        {
            ShowPermissions(node, DirectoryNodeType.MapFolder, mapFolder.Id);
        }

        private void Navigator_NodeSelectedMap(TreeNode node, Map map)
        {
            ShowPermissions(node, DirectoryNodeType.Map, map.Id);
        }

        private void NavigatorPermissions_WebsiteFolderNodeSelected(TreeNode node, WebsiteFolder folder)
        {
            ShowPermissions(node, DirectoryNodeType.WebsiteFolder, folder.Id);
        }

        private void NavigatorPermissions_WebsiteNodeSelected(TreeNode node, Website website)
        {
            ShowPermissions(node, DirectoryNodeType.Website, website.Id);
        }

        private void NavigatorPermissions_AccessControlPanelSelected(TreeNode node, AccessControlPanel panel)
        {
            ShowPermissions(node, DirectoryNodeType.AccessControlPanel, panel.Id);          
        }

        private void NavigatorPermissions_AccsessControlPanelFolderNodeSelected(TreeNode node, AccessControlPanelFolder panelFolder)
        {
            ShowPermissions(node, DirectoryNodeType.AccessControlPanelFolder, panelFolder.Id);             
        }

        private void PermissionsListControl_PermissionsCheckedAll(bool isChecked)
        {
            // Every permission code shown for the node gets the same value: checked sets Allow,
            // unchecked sets None, so unchecking clears each code rather than denying it. For
            // example, three codes shown and isChecked true gives three Allow writes.
            Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> list = _groupPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId);
            AuthorizationCodeEnum permission = isChecked ? AuthorizationCodeEnum.Allow : AuthorizationCodeEnum.None;
            foreach(PermissionCodeEnum code in list.Keys)
                _groupPermissionEditor.SetDisplayPermissions(_currentNodeType, _currentNodeId, code, permission);
           // The list is re-read from the editor after the writes so it shows what the editor now
           // holds for the node.
           permissionsListControl.UpdatePermissionsList(_groupPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
            UpdateCurrentTreeNode();
			navigator.ShowBreadCrumbs();
        }

        private void Permissions_PermissionChanged(PermissionListControl sender, PermissionCodeEnum permission, AuthorizationCodeEnum permissionValue)
        {
            // Writes the one changed code for the recorded node; the order that follows is the
            // same as check-all: refresh the list, re-mark the tree node, then redraw the
            // breadcrumbs.
            _groupPermissionEditor.SetDisplayPermissions(_currentNodeType, _currentNodeId, permission, permissionValue);
            permissionsListControl.UpdatePermissionsList(_groupPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
            UpdateCurrentTreeNode();
			navigator.ShowBreadCrumbs();
        }

        private void ShowPermissions(TreeNode node, DirectoryNodeType nodeType, int nodeId)
        {
            // The selection is stored before the list is refreshed, since later PermissionChanged
            // and check-all events use these fields as their target.
            _currentNode = node;
            _currentNodeType = nodeType;
            _currentNodeId = nodeId;
            // Enabled here so the list can be edited only once a node with an id has been chosen.
            permissionsListControl.Enabled = true;
            permissionsListControl.RefreshPermissionsList(_groupPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
        }

        private void UpdateCurrentTreeNode()
        {
            // Sets the tree again because Group may have replaced it since the last loaded-node
            // handler ran.
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.UpdateTreeNode(_currentNode);
        }
        private PermissionsModelEnum PermissionMode
        {
            // Read from the data store settings on each access; GroupPermissions_Load uses it to
            // choose the Distributed or Central view and the list's state.
            get { return Builder.CoordinatorDataStore.Settings.Server.Business.PermissionModel; }
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing; the base class then disposes
            // child controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out from the last added control backwards, so panelLeft takes the left
        /// edge, splitter1 docks against it, and panelRight fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLeft = new Panel();
            this.navigator = new PermissionsControl();
            this.splitter1 = new Splitter();
            this.panelRight = new Panel();
            this.permissionsListControl = new PermissionListControl();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = BorderStyle.FixedSingle;
            this.panelLeft.Controls.Add(this.navigator);
            this.panelLeft.Dock = DockStyle.Left;
            this.panelLeft.Location = new Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Padding = new Padding(0, 3, 0, 0);
            this.panelLeft.Size = new Size(200, 325);
            this.panelLeft.TabIndex = 0;
            // 
            // navigator
            // 
            this.navigator.Dock = DockStyle.Fill;
            this.navigator.Location = new Point(0, 3);
            this.navigator.Name = "navigator";
            this.navigator.Size = new Size(198, 320);
            this.navigator.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(3, 325);
            this.splitter1.TabIndex = 2;
            this.splitter1.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.BorderStyle = BorderStyle.FixedSingle;
            this.panelRight.Controls.Add(this.permissionsListControl);
            this.panelRight.Dock = DockStyle.Fill;
            this.panelRight.Location = new Point(203, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(366, 325);
            this.panelRight.TabIndex = 3;
            // 
            // permissionsListControl
            // 
            this.permissionsListControl.BackColor = Color.Transparent;
            this.permissionsListControl.DisplayView = PermissionDisplayView.Distributed;
            this.permissionsListControl.Dock = DockStyle.Fill;
            this.permissionsListControl.ForeColor = SystemColors.ControlText;
            this.permissionsListControl.GroupPermissionOverrideChecked = false;
            this.permissionsListControl.GroupPermissionOverrideVisible = true;
            this.permissionsListControl.GroupPermissionsOverrideEnabled = true;
            this.permissionsListControl.Location = new Point(0, 0);
            this.permissionsListControl.Name = "permissionsListControl";
            this.permissionsListControl.Size = new Size(364, 323);
            this.permissionsListControl.TabIndex = 0;
            // 
            // GroupPermissions
            // 
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelLeft);
            this.Name = "GroupPermissions";
            this.Size = new Size(569, 325);
            this.Tag = "Permissions";
            this.Load += new EventHandler(this.GroupPermissions_Load);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
