/*
 * Provides a WinForms panel for editing one user's permissions: which groups they belong to, their
 * connection priority, and allow/deny permissions on each node of a navigator tree. The tree
 * covers servers, device folders, devices, cameras, maps, websites and access control panels.
 * Assigning User loads a UserPermissionsEditor from the coordinator data store, then fills the
 * group list and the navigator. Selecting a tree node records its type and id, and every later
 * permission edit, check-all, override toggle or group check targets that node through the editor.
 * Edits are also redrawn on the tree node and written to the audit history at once, while Save
 * writes group membership and connection priority and then calls the editor's Apply.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using FenvoBex.TruNav.Common;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    using Server = FenvoBex.TruNav.Common.Server;
    public class UserPermissions : UserControl
    {
        /// <summary>
        /// Holds the working permission state for the user being edited; handlers query and update
        /// it keyed by the current node type and id.
        /// </summary>
        private UserPermissionsEditor _userPermissionEditor = new UserPermissionsEditor();
        /// <summary>
        /// Not placed on the form; it is only used to set permission flags on tree nodes, both as
        /// the navigator loads them and after an edit.
        /// </summary>
        private CoordinatorPermissionControl permitControls = new CoordinatorPermissionControl();
        /// <summary>
        /// Taken from the editor after Initialize and null while no user is assigned; every
        /// flagging call passes it to permitControls first.
        /// </summary>
        private EffectivePermissionTree _effectivePermissionTree;
        /// <summary>
        /// Before any node is selected, these hold their default values (node id 0), and the Load
        /// handler queries the editor with them.
        /// </summary>
        private DirectoryNodeType _currentNodeType;
        private int _currentNodeId;
        /// <summary>
        /// Set to null when a root node such as Devices or Maps is selected, and otherwise holds
        /// the node whose permissions are shown.
        /// </summary>
        private TreeNode _currentNode;
        private User _user;
        /// <summary>
        /// Read from the server settings on every access rather than cached.
        /// </summary>
        private PermissionsModelEnum PermissionMode
        {
            get { return Builder.CoordinatorDataStore.Settings.Server.Business.PermissionModel; }
        }

        public User User
        {
            get { return _user; }
            // Clears the effective tree before anything else, so a null user leaves no stale tree
            // behind. A ConnectionPriority outside the spinner's 1–1000 range makes NumericUpDown
            // throw ArgumentOutOfRangeException before the editor is initialized.
            set
            {
                _user = value;
                _effectivePermissionTree = null;

                if (_user == null)
                {
                    return;
                }

                //Restore connection priority for users from storage
                numericUpDownConnectionPriority.Value = _user.ConnectionPriority;

                // The tree is read only after Initialize, and it is set before navigator.Populate
                // so that load handlers running during population flag nodes for this user.
                _userPermissionEditor.Initialize(_user, Builder.CoordinatorDataStore);
                _effectivePermissionTree = _userPermissionEditor.EffectivePermissionTree;

                PopulateGroups();

                navigator.Populate(Builder.CoordinatorDataStore);
                // Any list shown for the previous user is cleared; the current node type and id
                // are left as they were.
                permissionsListControl.Clear();
            }
        }

        /// <summary>
        /// Returns true in every case; the control does no checking of its own.
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }

        private IContainer components;
        private Panel panelBottom;
        private Panel panelRight;
        private Splitter splitter1;
        private Panel panelLeft;
        private CheckedListBox listBoxGroups;
        private Label labelGroups;
        private Label labelConnectionPriority;
        private NumericUpDown numericUpDownConnectionPriority;
        private PermissionsControl navigator;
        private PermissionListControl permissionsListControl;
        private Panel panelGroups;

        public UserPermissions()
        {
            InitializeComponent();
            Localize();

            // DesignMode is not yet set inside a constructor, so LicenseManager.UsageMode is
            // checked as well; in the designer no event is wired.
            if (DesignMode ||
                LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            // The Devices, Maps, website tree and access control panel tree root nodes all share
            // Navigator_NodeSelectedDevices, which blanks and disables the list instead of showing
            // permissions.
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

            // These fire as items are added to the tree and let each node be flagged according to
            // the effective permissions.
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

            // HYBRID selects the hybrid view; every other model, LEGACY included, gets the legacy
            // view.
            if (PermissionMode == PermissionsModelEnum.HYBRID)
            {
                permissionsListControl.DisplayView = PermissionDisplayView.Hybrid;
            }
            else
            {
                permissionsListControl.DisplayView = PermissionDisplayView.Legacy;
            }

            permissionsListControl.PermissionChanged += Permissions_PermissionChanged;
            permissionsListControl.PermissionsOverrideStatusRequested += PermissionListControl_OverrideStatusRequested;
            permissionsListControl.PermissionsCheckedAll += PermissionsListControl_PermissionsCheckedAll;
        }

        /// <summary>
        /// Makes the override option visible whatever the model; if User was assigned before the
        /// control loads, this replaces the value PopulateGroups chose.
        /// </summary>
        private void UserPermissions_Load(object sender, EventArgs e)
        {

            if (DesignMode)
            {
                return;
            }

            permissionsListControl.GroupPermissionOverrideVisible = true;

            bool? groupOverrideStatus = _userPermissionEditor.GetPermissionsOverrideStatus(_currentNodeType, _currentNodeId);
            permissionsListControl.ApplyState(groupOverrideStatus,
                Builder.CoordinatorDataStore.Settings.Server.Business.PermissionModel);
        }

        /// <summary>
        /// Replaces the designer label texts with localized strings.
        /// </summary>
        private void Localize()
        {
            labelGroups.Text = CoordinatorText.GetText(TextId.TvUserGroupGroups);
            labelConnectionPriority.Text = CoordinatorText.GetText(TextId.NetworkConnectionPriority);
        }

        #region Navigator methods

        /// <summary>
        /// Each load handler re-points permitControls at the current effective tree before
        /// flagging, so nodes are marked for the user most recently assigned to User.
        /// </summary>
        private void _navigator_ServerLoaded(Server server)
        {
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

        private void _navigator_MapLoaded(Map map)
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.SetMapPermissionsFlag(map);
        }

        private void _navigator_MapFolderLoaded(MapFolder mapfolder)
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

        #endregion

        /// <summary>
        /// Requires a non-null User. Group membership is written straight into the Group objects in
        /// the data store, and Apply runs last, after membership and ConnectionPriority have been
        /// updated.
        /// </summary>
        public void Save()
        {
            // Save group membership status
            for (int i = 0; i < listBoxGroups.Items.Count; i++)
            {
                // Items are ComboBoxItem wrappers whose Key holds the Group; the index i pairs
                // each item with its check state.
                var value = (ComboBoxItem) listBoxGroups.Items[i];
                var includeCondition = listBoxGroups.GetItemChecked(i);
                UpdateGroupMembership(value, includeCondition);
            }

            // The spinner range is 1 to 1000, so the value read here is at least 1, and the editor
            // receives it as the declared priority before it is copied onto the user.
            int iconnectionPriority = (int)numericUpDownConnectionPriority.Value;
            if (iconnectionPriority > 0)
            {
                _userPermissionEditor.SetDeclaredUserConnectionPriority(iconnectionPriority);
            }
            _user.ConnectionPriority = iconnectionPriority;

            _userPermissionEditor.Apply(_user);
        }

        /// <summary>
        /// Checking adds the user unless a member with the same Id is already present; unchecking
        /// removes a matching member. Items whose Key is not a Group are skipped.
        /// </summary>
        private void UpdateGroupMembership(ComboBoxItem item, bool isChecked)
        {
            var group = item.Key as Group;

            if (group == null)
            {
                return;
            }

            if (isChecked)
            {
                if (GroupContainsUser(group, _user))
                {
                    return;
                }
                group.Users.Add(_user);
            }
            else
            {
                // Matching is by Id, not by reference, so the stored object is found and removed;
                // only the first entry with that Id is removed.
                User groupMember = group.Users.Find(delegate(User u) { return u.Id == _user.Id; });

                if (groupMember != null)
                {
                    group.Users.Remove(groupMember);
                }
            }
        }

        /// <summary>
        /// Linear scan by Id that stops at the first match; an empty group returns false.
        /// </summary>
        private bool GroupContainsUser(Group group, User user)
        {
            foreach (User item in group.Users)
            {
                if (item.Id == user.Id)
                {
                    return true;
                }
            }

            return false;
        }

        #region Navigator events

        /// <summary>
        /// The server node has no id of its own, so 0 is used.
        /// </summary>
        private void Navigator_NodeSelectedServer(TreeNode node)
        {
            ShowPermissions(node, DirectoryNodeType.Server, 0);
        }

        /// <summary>
        /// Leaves _currentNodeType and _currentNodeId unchanged, so group checks made afterwards
        /// still refresh the list for the node selected before.
        /// </summary>
        private void Navigator_NodeSelectedDevices(TreeNode node)
        {
            _currentNode = null;
            permissionsListControl.Clear();
            permissionsListControl.SetEnabledState(false);
            permissionsListControl.UncheckAllallowBoxWithoutEvent();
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

        #endregion

        /// <summary>
        /// Records the node as the target of later edits, applies the override state, then loads
        /// that node's display permissions. The list is enabled first and then disabled for admins,
        /// so an admin still sees a camera's permissions but cannot change them.
        /// </summary>
        private void ShowPermissions(TreeNode node, DirectoryNodeType nodeType, int nodeId)
        {
            permissionsListControl.Enabled = true;
            _currentNode = node;
            _currentNodeType = nodeType;
            _currentNodeId = nodeId;
            bool? groupOverrideStatus = _userPermissionEditor.GetPermissionsOverrideStatus(_currentNodeType, _currentNodeId);

            permissionsListControl.ApplyState(groupOverrideStatus,
                Builder.CoordinatorDataStore.Settings.Server.Business.PermissionModel);

            permissionsListControl.RefreshPermissionsList(_userPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
            permissionsListControl.Enabled = !_user.IsAdmin;
        }

        /// <summary>
        /// Sets every permission key shown for the current node to Allow when isChecked is true, or
        /// to Deny otherwise. For example, three keys mean three editor calls, one list refresh and
        /// one audit entry with PermissionCodeEnum.Undefined.
        /// </summary>
        private void PermissionsListControl_PermissionsCheckedAll(bool isChecked)
        {
            var currentPermissions = _userPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId);
            var permissionState = isChecked ? AuthorizationCodeEnum.Allow : AuthorizationCodeEnum.Deny;

            foreach (var p in currentPermissions.Keys)
            {
                _userPermissionEditor.SetDisplayPermissions(_currentNodeType, _currentNodeId, p, permissionState);
            }

            permissionsListControl.UpdatePermissionsList(_userPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));

            UpdateCurrentTreeNode();
            navigator.ShowBreadCrumbs();
            PostAuditHistoryDetails(_currentNode, _currentNodeType, PermissionCodeEnum.Undefined, permissionState, true);
        }

        /// <summary>
        /// After the editor is updated, the list is reloaded from the editor, the tree node and
        /// breadcrumbs are redrawn, the change is audited, and the edited row is selected again.
        /// </summary>
        private void Permissions_PermissionChanged(PermissionListControl arg1, PermissionCodeEnum permission, AuthorizationCodeEnum permissionValue)
        {
            _userPermissionEditor.SetDisplayPermissions(_currentNodeType, _currentNodeId, permission, permissionValue);
            permissionsListControl.UpdatePermissionsList(_userPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
            UpdateCurrentTreeNode();
            navigator.ShowBreadCrumbs();
            PostAuditHistoryDetails(_currentNode, _currentNodeType, permission, permissionValue, false);
            permissionsListControl.SelectSinglePermissionRow(permission);
        }

        /// <summary>
        /// Builds one audit line as "target. userLabel:name, detailsLabel:X.
        /// permissionLabel:value", where X is the status label for check-all or the permission code
        /// name for a single change. For a camera edit the line shows the camera label, the user's
        /// name, the permission code and a value such as Allow.
        /// </summary>
        private void PostAuditHistoryDetails(TreeNode node, DirectoryNodeType nodeType, PermissionCodeEnum permissionCode, AuthorizationCodeEnum permissionValue, bool isCheckedAll)
        {
            string user = CoordinatorText.GetText(TextId.AuditUser);
            string details = CoordinatorText.GetText(TextId.AuditDetails);
            string permission = CoordinatorText.GetText(TextId.AuditPermission);
            string permissionStatus = CoordinatorText.GetText(TextId.AuditPermissionValue);

            string location = string.Empty;
            string target = string.Empty;

            // Only server, device folder, device, camera, map folder and map nodes get a target
            // and location; other node types keep both empty. The server uses a fixed locations
            // text, while the others use the tree node's text.
            switch (nodeType)
            {
                case DirectoryNodeType.Server:
                    target = CoordinatorText.GetText(TextId.AuditServer);
                    location = CoordinatorText.GetText(TextId.ControlLocations);
                    break;
                case DirectoryNodeType.DeviceFolder:
                    target = CoordinatorText.GetText(TextId.AuditDeviceFolder);
                    location = node.Text;
                    break;
                case DirectoryNodeType.Device:
                    target = CoordinatorText.GetText(TextId.AuditDevice);
                    location = node.Text;
                    break;
                case DirectoryNodeType.Camera:
                    target = CoordinatorText.GetText(TextId.AuditCamera);
                    location = node.Text;
                    break;
                case DirectoryNodeType.MapFolder:
                    target = CoordinatorText.GetText(TextId.AuditMapFolder);
                    location = node.Text;
                    break;
                case DirectoryNodeType.Map:
                    target = CoordinatorText.GetText(TextId.AuditMap);
                    location = node.Text;
                    break;
            }

            if (isCheckedAll)
            {
                details = string.Format("{0}. {1}:{2}, {3}:{4}. {5}:{6}", target, user, User.Name, details, permissionStatus, permission, permissionValue);
            }
            else
            {
                details = string.Format("{0}. {1}:{2}, {3}:{4}. {5}:{6}", target, user, User.Name, details, permissionCode, permission, permissionValue);
            }

            // Entries are written when each change is made, not at Save.
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Permission, location, details);
        }

        /// <summary>
        /// Redraws only the selected node's flags, using the current effective tree.
        /// </summary>
        private void UpdateCurrentTreeNode()
        {
            permitControls.PermittedTree = _effectivePermissionTree;
            permitControls.UpdateTreeNode(_currentNode);
        }

        /// <summary>
        /// Stores the override choice for the current node, then reloads the list so its values
        /// reflect the choice.
        /// </summary>
        private void PermissionListControl_OverrideStatusRequested(bool overrideStatus)
        {
            _userPermissionEditor.SetPermissionsOverrideStatus(_currentNodeType, _currentNodeId, overrideStatus);
            permissionsListControl.UpdatePermissionsList(_userPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
        }

        /// <summary>
        /// ItemCheck is raised before the check state changes, and it is also raised by
        /// SetItemCheckState during PopulateGroups. Each call updates the editor, refreshes the
        /// list and repopulates the whole navigator.
        /// </summary>
        private void listBoxGroups_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var group = (listBoxGroups.Items[e.Index] as ComboBoxItem).Key as Group;
            _userPermissionEditor.SetGroupMembershipStatus(group.Id, e.NewValue == CheckState.Checked);
            permissionsListControl.UpdatePermissionsList(_userPermissionEditor.GetDisplayPermissions(_currentNodeType, _currentNodeId));
            navigator.Populate(Builder.CoordinatorDataStore);

            if (e.NewValue != CheckState.Checked)
            {
                permissionsListControl.GroupPermissionsOverrideEnabled = false;
                // CheckedIndices does not yet include this change, so a count of 1 while
                // unchecking means the last checked group is being cleared. For example, with one
                // group checked, unchecking it gives a count of 1 and the list is enabled again.
                if (listBoxGroups.CheckedIndices.Count == 1)
                {
                    permissionsListControl.SetEnabledState(true);
                }
                return;
            }

            bool? groupOverrideStatus = _userPermissionEditor.GetPermissionsOverrideStatus(_currentNodeType, _currentNodeId);
            permissionsListControl.ApplyState(groupOverrideStatus, PermissionMode);

            // In the legacy model, any override status the editor reports for the node (true or
            // false) causes the override to be set to true.
            if (PermissionMode == PermissionsModelEnum.LEGACY && groupOverrideStatus.HasValue)
            {
                _userPermissionEditor.SetPermissionsOverrideStatus(_currentNodeType, _currentNodeId, true);
            }
        }

        /// <summary>
        /// Every model except LEGACY counts as hybrid here and shows the group panel. For admins
        /// the panel and list are disabled, and the priority spinner is disabled for every user.
        /// </summary>
        private void PopulateGroups()
        {
            var hybridMode = PermissionMode != PermissionsModelEnum.LEGACY;

            panelGroups.Visible = hybridMode;
            panelGroups.Enabled = !_user.IsAdmin;
            numericUpDownConnectionPriority.Enabled = false;
            permissionsListControl.Enabled = !_user.IsAdmin;
            permissionsListControl.GroupPermissionOverrideVisible = hybridMode;
            // This is evaluated before the list is cleared and refilled, so it counts the items
            // left from the previous user, which is 0 the first time.
            permissionsListControl.GroupPermissionsOverrideEnabled = hybridMode && listBoxGroups.Items.Count > 0;

            bool? groupOverrideStatus = _userPermissionEditor.GetPermissionsOverrideStatus(_currentNodeType, _currentNodeId);
            permissionsListControl.ApplyState(groupOverrideStatus, Builder.CoordinatorDataStore.Settings.Server.Business.PermissionModel);

            // Every group in the data store is listed, and the ones that already contain the user
            // by Id are checked.
            listBoxGroups.Items.Clear();
            foreach (Group item in Builder.CoordinatorDataStore.Groups)
            {
                var comboBoxItem = new ComboBoxItem(item, item.Name);
                var index = listBoxGroups.Items.Add(comboBoxItem);
                if (GroupContainsUser(item, _user))
                {
                    // Checking here raises listBoxGroups_ItemCheck, which informs the editor of
                    // each existing membership.
                    listBoxGroups.SetItemCheckState(index, CheckState.Checked);
                }
            }
        }

        /// <summary>
        /// Disposes designer-created components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the designer controls: the group list above the navigator on the left, a
        /// splitter, and the priority spinner (1 to 1000) above the permission list on the right.
        /// The ItemCheck and Load handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.numericUpDownConnectionPriority = new System.Windows.Forms.NumericUpDown();
            this.labelConnectionPriority = new System.Windows.Forms.Label();
            this.labelGroups = new System.Windows.Forms.Label();
            this.listBoxGroups = new System.Windows.Forms.CheckedListBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.permissionsListControl = new FenvoBex.TruNav.Client.PermissionListControl();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.navigator = new FenvoBex.TruNav.Client.PermissionsControl();
            this.panelGroups = new System.Windows.Forms.Panel();

            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownConnectionPriority)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelGroups.SuspendLayout();
            this.SuspendLayout();
            // 
            // numericUpDownConnectionPriority
            // 
            this.numericUpDownConnectionPriority.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownConnectionPriority.Location = new System.Drawing.Point(188, 3);
            this.numericUpDownConnectionPriority.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownConnectionPriority.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownConnectionPriority.Name = "numericUpDownConnectionPriority";
            this.numericUpDownConnectionPriority.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownConnectionPriority.TabIndex = 4;
            this.numericUpDownConnectionPriority.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelConnectionPriority
            // 
            this.labelConnectionPriority.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelConnectionPriority.AutoSize = true;
            this.labelConnectionPriority.ForeColor = System.Drawing.Color.Black;
            this.labelConnectionPriority.Location = new System.Drawing.Point(84, 5);
            this.labelConnectionPriority.Name = "labelConnectionPriority";
            this.labelConnectionPriority.Size = new System.Drawing.Size(98, 13);
            this.labelConnectionPriority.TabIndex = 5;
            this.labelConnectionPriority.Text = "Connection Priority:";
            // 
            // labelGroups
            // 
            this.labelGroups.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelGroups.ForeColor = System.Drawing.Color.Black;
            this.labelGroups.Location = new System.Drawing.Point(0, 0);
            this.labelGroups.Name = "labelGroups";
            this.labelGroups.Size = new System.Drawing.Size(198, 15);
            this.labelGroups.TabIndex = 6;
            this.labelGroups.Text = "Groups:";
            // 
            // listBoxGroups
            // 
            this.listBoxGroups.BackColor = System.Drawing.SystemColors.Window;
            this.listBoxGroups.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBoxGroups.CheckOnClick = true;
            this.listBoxGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxGroups.ForeColor = System.Drawing.Color.Black;
            this.listBoxGroups.FormattingEnabled = true;
            this.listBoxGroups.Location = new System.Drawing.Point(0, 15);
            this.listBoxGroups.Name = "listBoxGroups";
            this.listBoxGroups.Size = new System.Drawing.Size(198, 63);
            this.listBoxGroups.TabIndex = 1;
            this.listBoxGroups.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listBoxGroups_ItemCheck);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelRight);
            this.panelBottom.Controls.Add(this.splitter1);
            this.panelBottom.Controls.Add(this.panelLeft);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 0);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(466, 325);
            this.panelBottom.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRight.Controls.Add(this.permissionsListControl);
            this.panelRight.Controls.Add(this.numericUpDownConnectionPriority);
            this.panelRight.Controls.Add(this.labelConnectionPriority);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(203, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(263, 325);
            this.panelRight.TabIndex = 2;
            // 
            // permissionsListControl
            // 
            this.permissionsListControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.permissionsListControl.BackColor = System.Drawing.Color.Transparent;
            this.permissionsListControl.DisplayView = FenvoBex.TruNav.Common.PermissionDisplayView.Hybrid;
            this.permissionsListControl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.permissionsListControl.GroupPermissionOverrideChecked = false;
            this.permissionsListControl.GroupPermissionOverrideVisible = true;
            this.permissionsListControl.GroupPermissionsOverrideEnabled = true;
            this.permissionsListControl.Location = new System.Drawing.Point(0, 52);
            this.permissionsListControl.Name = "permissionsListControl";
            this.permissionsListControl.Size = new System.Drawing.Size(258, 269);
            this.permissionsListControl.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 325);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelLeft.Controls.Add(this.navigator);
            this.panelLeft.Controls.Add(this.panelGroups);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.panelLeft.Size = new System.Drawing.Size(200, 325);
            this.panelLeft.TabIndex = 0;
            // 
            // navigator
            // 
            this.navigator.AutoSize = true;
            this.navigator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigator.Location = new System.Drawing.Point(0, 81);
            this.navigator.Name = "navigator";
            this.navigator.Size = new System.Drawing.Size(198, 242);
            this.navigator.TabIndex = 0;
            // 
            // panelGroups
            // 
            this.panelGroups.Controls.Add(this.listBoxGroups);
            this.panelGroups.Controls.Add(this.labelGroups);
            this.panelGroups.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelGroups.Location = new System.Drawing.Point(0, 3);
            this.panelGroups.Name = "panelGroups";
            this.panelGroups.Size = new System.Drawing.Size(198, 78);
            this.panelGroups.TabIndex = 7;
            // 
            // UserPermissions
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelBottom);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "UserPermissions";
            this.Size = new System.Drawing.Size(466, 325);
            this.Load += new System.EventHandler(this.UserPermissions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownConnectionPriority)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelGroups.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
