/*
 * Wraps a multi-select tree view in a user control and turns user actions on its nodes into public
 * events. Context-menu clicks, single clicks and double clicks each look at what the node stands
 * for (its Tag, or which root it is) and raise the matching event, passing the node and the Tag
 * cast to the expected type. Recursive helpers collect nodes in pre-order, either all of them or
 * those whose Tag has an exact runtime type. A tooltip popup handler rechecks the license and
 * refreshes the licensed sections, but at most once an hour, using a timestamp on
 * Builder.CoordinatorMain. Before expansion, those sections are cancelled when unlicensed. The
 * _selectionFromTreeView flag is true only while selection and double-click events are being
 * raised, so handlers can tell the change came from the tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using License = FenvoBex.TruNav.Common.License;

namespace FenvoBex.TruNav.Client
{
  public partial class Navigator : UserControl
  {
    /// <summary>
    /// Every context-menu handler here does nothing when no node is selected, and casts the Tag
    /// with "as". A Tag of another type therefore reaches the event as null rather than throwing.
    /// </summary>
    private void deleteCameraToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraRemove(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
    }

    private void toolStripConfigurePanoramicCamera_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraPanoramicConfigure(treeView.SelectedNode, treeView.SelectedNode.Tag as CameraPanoramic);
    }

    private void toolStripMenuItemPanoramicCameraDeleteCamera_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraPanoramicDelete(treeView.SelectedNode, treeView.SelectedNode.Tag as CameraPanoramic);
    }

    private void toolStripMenuItemPanoramicCameraProperties_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraPanoramicProperties(treeView.SelectedNode, treeView.SelectedNode.Tag as CameraPanoramic);
    }

    private void toolStripMenuItemPanoramicCameraViewSearch_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      // The Tag is cast to CameraView but passed where a Camera is expected, so a CameraView must
      // be usable as a Camera for this call to compile.
      FireCameraSearch(treeView.SelectedNode, treeView.SelectedNode.Tag as CameraView);
    }

    private void toolStripMenuItemPanoramicCameraViewConfigureCamera_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraConfigure(treeView.SelectedNode, treeView.SelectedNode.Tag as CameraView);
    }

    private void toolStripMenuItemPanoramicCameraViewManageSequences_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraPtzSequencesManage(treeView.SelectedNode, treeView.SelectedNode.Tag as CameraView);
    }

    private void assignToEventMonitorToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (treeView.SelectedNode == null)
      {
        return;
      }

      FireCameraAssignedToEventMonitor(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
    }
    /// <summary>
    /// Runs each time the camera menu opens, so the event-monitor item's check mark always shows
    /// the selected camera's current hot-tile flag. A node whose Tag is not a Camera leaves the
    /// mark as it was.
    /// </summary>
    private void ContextMenuStripCamera_Opening(object sender, CancelEventArgs e)
    {
      // Show which cameras are hot tiles
      Camera camera = treeView.SelectedNode.Tag as Camera;
      if(camera == null) return;

      CameraInfo info = camera.Tag as CameraInfo;
      toolStripMenuItemCameraAssignToEventMonitor.Checked = info.IsHotTile;
    }



    #region Events

    public event NodeCameraHandler CameraDoubleClicked;

    /// <summary>
    /// Each Fire method below raises its event only when something subscribes. Void events are
    /// simply skipped when nobody listens.
    /// </summary>
    private void FireCameraDoubleClicked(TreeNode node, Camera camera)
    {
      if (CameraDoubleClicked == null) return;
      CameraDoubleClicked(node, camera);
    }

    public event NodeCameraHandler NodeSelectedCamera;

    private void FireNodeSelectedCamera(TreeNode node, Camera camera)
    {
      if (NodeSelectedCamera == null) return;
      NodeSelectedCamera(node, camera);
    }

    public event NodeCameraHandler CameraRemove;

    private void FireCameraRemove(TreeNode node, Camera camera)
    {
      if (CameraRemove == null) return;
      CameraRemove(node, camera);
    }

    public event NodeCameraHandler CameraConfigure;

    private void FireCameraConfigure(TreeNode node, Camera camera)
    {
      if (CameraConfigure == null) return;
      CameraConfigure(node, camera);
    }

    public event BoolNodeCameraHandler CameraNameEditingAllowed;

    /// <summary>
    /// With no subscriber this returns false, so renaming a camera is denied unless a handler
    /// allows it.
    /// </summary>
    private bool FireCameraNameEditingAllowed(TreeNode node, Camera camera)
    {
      if (CameraNameEditingAllowed == null) return false;
      return CameraNameEditingAllowed(node, camera);
    }

    public event BoolNodeCameraHandler CameraDraggingToVideoPlayerAllowed;

    /// <summary>
    /// Dragging a camera into a video player is denied by default; only a subscribed handler
    /// returning true allows it.
    /// </summary>
    private bool FireCameraDraggingToVideoPlayerAllowed(TreeNode node, Camera camera)
    {
      if (CameraDraggingToVideoPlayerAllowed == null) return false;
      return CameraDraggingToVideoPlayerAllowed(node, camera);
    }

    public event NodeCameraStringHandler CameraTitleEdited;

    /// <summary>
    /// The handler's return value becomes the name used, so it can replace or keep the edit. With
    /// no subscriber the typed name passes through unchanged.
    /// </summary>
    private string FireCameraTitleEdited(TreeNode node, Camera camera, string newName)
    {
      if (CameraTitleEdited == null) return newName;
      return CameraTitleEdited(node, camera, newName);
    }

    public event NodeCameraHandler CameraProperties;

    private void FireCameraProperties(TreeNode node, Camera camera)
    {
      if (CameraProperties == null) return;
      CameraProperties(node, camera);
    }

    public event NodeCameraHandler CameraSearch;

    private void FireCameraSearch(TreeNode node, Camera camera)
    {
      if (CameraSearch == null) return;
      CameraSearch(node, camera);
    }

    public event NodeCameraHandler CameraExportVideo;

    private void FireCameraVideoExport(TreeNode node, Camera camera)
    {
      if (CameraExportVideo == null) return;
      CameraExportVideo(node, camera);
    }
   
    public event NodeCameraHandler CameraAssignedToEventMonitor;

    private void FireCameraAssignedToEventMonitor(TreeNode node, Camera camera)
    {
      if(CameraAssignedToEventMonitor == null) return;
      CameraAssignedToEventMonitor(node, camera);
    }

   
    public event GetPtzSequencesHandler CameraPtzSequencesGet;

    /// <summary>
    /// Returns null, not an empty list, when nobody subscribes, so callers have to handle null.
    /// </summary>
    private List<ToolStripMenuItem> FireCameraPtzSequencesGet(Camera camera)
    {
      if (CameraPtzSequencesGet == null) return null;
      return CameraPtzSequencesGet(camera);
    }

    public event NodeCameraHandler CameraPtzSequencesManage;

    private void FireCameraPtzSequencesManage(TreeNode node, Camera camera)
    {
      if (CameraPtzSequencesManage == null) return;
      CameraPtzSequencesManage(node, camera);
    }
   
    #endregion

    #region Root Nodes

    /// <summary>
    /// These return the current root-node fields, which Clear sets to null, so they read null until
    /// the tree is rebuilt.
    /// </summary>
    public TreeNode TreeNodeServer { get { return treeNodeServer; } }
    public TreeNode TreeNodeDevices { get { return treeNodeDevices; } }
    public TreeNode TreeNodeMaps { get { return treeNodeMaps; } }
    public TreeNode TreeNodeAccessControl { get { return treeNodeAccessControlPanels; } }
    public TreeNode TreeNodeWebsites { get { return treeNodeWebsites; } }
    public TreeNode TreeNodeUsers { get { return treeNodeUsers; } }
    public TreeNode TreeNodeGroups { get { return treeNodeGroups; } }
    public TreeNode TreeNodeLogicalViews { get { return treeNodeLogicalViews; } }

    #endregion

    /// <summary>
    /// Setting true builds the context menus again on each assignment. Setting false only makes
    /// TreeView_MouseUp stop showing them; it does not tear them down.
    /// </summary>
    public bool ShowContextMenus
    {
      get { return _showContextMenus; }
      set
      {
        _showContextMenus = value;
        if (value) ContextMenusInitialize();
      }
    }

    public bool ShowCheckBoxes
    {
      get { return treeView.CheckBoxes; }
      set { treeView.CheckBoxes = value; }
    }

    public TreeViewMultiSelect TreeView { get { return treeView; } }
    public CameraOrder CameraOrder { get { return _cameraOrder; } set { _cameraOrder = value; } }

    /// <summary>
    /// These appearance and editing properties read and write the inner tree view, not the user
    /// control itself.
    /// </summary>
    public Color BackColor { get { return treeView.BackColor; } set { treeView.BackColor = value; } }
    public TreeNode SelectedNode { get { return treeView.SelectedNode; } set { treeView.SelectedNode = value; } }
    public Color ForeColor { get { return treeView.ForeColor; } set { treeView.ForeColor = value; } }
    public Font Font { get { return treeView.Font; } set { treeView.Font = value; } }
    public bool LabelEdit { get { return treeView.LabelEdit; } set { treeView.LabelEdit = value; } }

    #region "more abstract nodes list"

    /// <summary>
    /// Builds a new list on every access by walking the whole tree in pre-order. For example, roots
    /// R1 (children A, which has child A1, and B) and R2 give R1, A, A1, B, R2.
    /// </summary>
    public List<TreeNode> AllNodes
    {
      get
      {
        List<TreeNode> Nodes = new List<TreeNode>();
        foreach (TreeNode node in treeView.Nodes)
        {
          AddNodes(Nodes, node);
        }
        return Nodes;
      }
    }

    /// <summary>
    /// Adds the parent before recursing into its children, which gives the pre-order used by
    /// AllNodes.
    /// </summary>
    private void AddNodes(List<TreeNode> nodes, TreeNode node)
    {
      nodes.Add(node);
      foreach (TreeNode child in node.Nodes)
      {
        AddNodes(nodes, child);
      }
    }

    /// <summary>
    /// Searches only the descendants of n; n itself is never included. A null n gives an empty
    /// list.
    /// </summary>
    public List<TreeNode> AllNodesUnder(TreeNode n, Type type)
    {
      List<TreeNode> Nodes = new List<TreeNode>();
      if (n == null) return Nodes;
      foreach (TreeNode node in n.Nodes)
      {
        AddNodes(Nodes, node, type);
      }
      return Nodes;
    }

    private void AddNodes(List<TreeNode> nodes, TreeNode node, Type type)
    {
      // Uses GetType() equality, so only the exact runtime type matches; a Tag of a derived type
      // is not collected.
      if (node.Tag != null && node.Tag.GetType() == type)
      {
        nodes.Add(node);
      }
      foreach (TreeNode child in node.Nodes)
      {
        AddNodes(nodes, child, type);
      }
    }

    /// <summary>
    /// Filters the full pre-order list by exact Tag type. Nodes without a Tag are skipped.
    /// </summary>
    private List<TreeNode> GetAllNodes(Type type)
    {
      List<TreeNode> nodes = new List<TreeNode>();
      foreach (TreeNode node in AllNodes)
      {
        if (node.Tag == null || node.Tag.GetType() != type) continue;
        nodes.Add(node);
      }
      return nodes;
    }

    /// <summary>
    /// Each of these walks the whole tree again on every read, so callers that use one repeatedly
    /// should keep the result.
    /// </summary>
    public List<TreeNode> AllNodesDeviceFolder { get { return GetAllNodes(typeof(DeviceFolder)); } }
    public List<TreeNode> AllNodesDevice { get { return GetAllNodes(typeof(Device)); } }
    public List<TreeNode> AllNodesMapFolder { get { return GetAllNodes(typeof(MapFolder)); } }
    public List<TreeNode> AllNodesMap { get { return GetAllNodes(typeof(Map)); } }
    public List<TreeNode> AllNodesWebsiteFolder { get { return GetAllNodes(typeof(WebsiteFolder)); } }
    public List<TreeNode> AllNodesWebsite { get { return GetAllNodes(typeof(Website)); } }
    public List<TreeNode> AllNodesAccessControlPanelFolder { get { return GetAllNodes(typeof(AccessControlPanelFolder)); } }
    public List<TreeNode> AllNodesAccessControlPanel { get { return GetAllNodes(typeof(AccessControlPanel)); } }
    public List<TreeNode> AllNodesAccessControlDoor { get { return GetAllNodes(typeof (AccessControlDoor)); } }
    public List<TreeNode> AllNodesLogicalViewFolder { get { return GetAllNodes(typeof (LogicalViewFolder)); } }
    public List<TreeNode> AllNodesLogicalView { get { return GetAllNodes(typeof (LogicalView)); } }
    public List<TreeNode> AllNodesGroup { get { return GetAllNodes(typeof(Group)); } }
    public List<TreeNode> AllNodesUser { get { return GetAllNodes(typeof(User)); } }
    #endregion

    public Navigator()
    {
      // Builds the designer-created nodes, menus and image list, which the lines below rely on.
      InitializeComponent();

      // color setup
      treeView.BackColor = BackColor;
      // The appearance properties above read from treeView, so these assignments write the tree
      // view's own current values back to it.
      treeView.ForeColor = ForeColor;
      treeView.Font = Font;

      // transparent color context icons
      imageList.TransparentColor = Color.Black;

      // monitor for popups
      toolTip1.Popup += new PopupEventHandler(ToolTip1_Popup);
    }

    /// <summary>
    /// Only the background color comes from the coordinator theme; the foreground color and font
    /// are left as they are.
    /// </summary>
    public void ApplyTheme()
    {
      treeView.BackColor = Builder.CoordinatorTheme.Theme.NavigatorBackgroundColor.Color;
    }

    /// <summary>
    /// Uses tooltip display over the tree as the trigger for a periodic license and server-status
    /// refresh.
    /// </summary>
    private void ToolTip1_Popup(object sender, PopupEventArgs e)
    {
      // limit checking (quite processor intensive when mouse hovers over a node)
      TimeSpan span = DateTime.Now - Builder.CoordinatorMain._lastStatusCheck;
      // Returns if less than an hour has passed since the shared timestamp. For example, last
      // check at 10:00 and a popup at 10:30 returns, while a popup at 11:05 goes on.
      if (span < TimeSpan.FromHours(1)) return;

      // Cursor.Position is in screen coordinates, so it is converted to tree-view client
      // coordinates before hit-testing.
      TreeNode node = treeView.GetNodeAt(treeView.PointToClient(Cursor.Position));
      if (node == null) return;
      // Only the websites, logical views and access-control roots go on. Hovering anywhere else
      // leaves the timestamp unchanged, so the next hover over one of these roots still checks.
      if (node == this.TreeNodeWebsites | node == this.TreeNodeLogicalViews | node == this.TreeNodeAccessControl)
      {
        License lic = Builder.CoordinatorDataStore.LicenseValidate();
        bool IsLicenseRegion = lic.IsLicenseRegion;
        bool IsPermanent = lic.IsPermanent;

        // The timestamp is updated even on these early returns, which holds off the next
        // validation for another hour.
        if (!IsLicenseRegion)
        {
          Builder.CoordinatorMain._lastStatusCheck = DateTime.Now;
          return;
        }

        if (lic.Status == LicenseStatus.NotFound)
        {
          Builder.CoordinatorMain._lastStatusCheck = DateTime.Now;
          return;
        }

        // Each licensed section refreshes its license display, told whether the license is
        // permanent.
        this.WebSiteLicenseRefresh(IsPermanent);
        this.AccessPanelRefreshLicenseStatus(IsPermanent);
        this.LogicalViewLicenseRefresh(IsPermanent);

        // In standalone mode the server is not probed, and the status bar's online flag is left as
        // it is.
        if (!Builder.CoordinatorSettings.Machine.IsStandaloneMode)
        {
          Builder.StatusBar.ServerOnline = Builder.CoordinatorDataStore.IsServerPresent;
        }

        Builder.CoordinatorMain._lastStatusCheck = DateTime.Now;
      } 
    }

    // suspend painting while updating nodes
    public void BeginUpdate()
    {
      // Suspends painting until the matching EndUpdate, so each call must be paired with one.
      treeView.BeginUpdate();
    }

    public void EndUpdate()
    {
      treeView.EndUpdate();
    }

    public void Clear()
    {
      // Clearing between BeginUpdate and EndUpdate lets the tree repaint once instead of once per
      // removed node.
      treeView.BeginUpdate();

      treeView.Nodes.Clear();

      // forget the default nodes
      treeNodeServer = null;
      treeNodeGroups = null;
      treeNodeUsers = null;
      treeNodeDevices = null;
      treeNodeMaps = null;
      treeNodeWebsites = null;
      treeNodeLogicalViews = null;
      treeNodeAccessControlPanels = null;

      treeView.EndUpdate();
    }

    /// <summary>
    /// Returns the index of the first child whose text compares equal to or after nodeText, or -1
    /// when there is no parent, no children, or nodeText sorts after every child. For example,
    /// children "Alpha", "Delta", "Kilo" with "Bravo" gives 1, the slot that keeps sorted children
    /// in order.
    /// </summary>
    private int GetIndexOf(TreeNode parentNode, string nodeText)
    {
      if (parentNode == null) return -1;
      if (parentNode.Nodes.Count == 0) return -1;
      foreach (TreeNode deviceNode in parentNode.Nodes)
      {
        // string.Compare with no options compares using the current culture, not ordinal order.
        if (string.Compare(nodeText, deviceNode.Text) <= 0) return deviceNode.Index;
      }
      return -1;
    }
    #region Mouse Right-Clicked

    /// <summary>
    /// The menu only appears for a right click on a node, when menus are enabled, when
    /// ContextMenuGet has a menu for that node, and when no BeforeShowContextMenu handler vetoes
    /// it.
    /// </summary>
    private void TreeView_MouseUp(object sender, MouseEventArgs e)
    {
      // popup menu
      if (e.Button != MouseButtons.Right) return;
      if (!_showContextMenus) return;
      TreeNode node = treeView.GetNodeAt(e.X, e.Y);
      if (node == null) return;
      ContextMenuStrip menu = ContextMenuGet(node);
      if (menu == null) return;

      if (!FireBeforeShowContextMenu(node))
        return;
      
      Point p = PointToScreen(new Point(e.X, e.Y));
      menu.Show(p);
    }

    #endregion

    #region Mouse Button Clicked

    /// <summary>
    /// The tests run in order and the first match stops the method, so order matters for any node
    /// that could satisfy more than one test. Nodes matching none of them raise nothing.
    /// </summary>
    private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      TreeNode node = e.Node;
      if (node == null) return;

      if (IsServerNode(node))
      {
        FireNodeSelectedServer(node);
        return;
      }

      if (IsGroupsNode(node))
      {
        FireNodeSelectedGroups(node);
        return;
      }

      if (IsGroupNode(node))
      {
        FireNodeSelectedGroup(node, node.Tag as Group);
        return;
      }

      if (IsUsersNode(node))
      {
        FireNodeSelectedUsers(node);
        return;
      }

      if (IsUserNode(node))
      {
        FireNodeSelectedUser(node, node.Tag as User);
        return;
      }

      if (IsDevicesNode(node))
      {
        FireDevicesNodeSelected(node);
        return;
      }

      if (IsDeviceFolderNode(node))
      {
        FireDeviceFolderNodeSelected(node, node.Tag as DeviceFolder);
        return;
      }

      if (IsDeviceNode(node))
      {
        FireNodeSelectedDevice(node, node.Tag as Device);
        return;
      }

      if (IsEncoderNode(node))
      {
        // Encoder and panoramic camera nodes raise the device selection event, with their Tag cast
        // to Device, rather than an event of their own.
        FireNodeSelectedDevice(node, node.Tag as Device);
        return;
      }

      if(IsPanoramicCameraNode(node))
      {
        FireNodeSelectedDevice(node, node.Tag as Device);
        return;
      }
      
      if (IsCameraNode(node))
      {
        FireNodeSelectedCamera(node, node.Tag as Camera);
        return;
      }

      if (IsMapsNode(node))
      {
        FireMapsNodeSelected(node);
        return;
      }

      if (IsMapFolderNode(node))
      {
        FireMapFolderNodeSelected(node, node.Tag as MapFolder);
        return;
      }

      if (IsMapNode(node))
      {
        FireNodeSelectedMap(node, node.Tag as Map);
        return;
      }

      if (IsWebSitesNode(e.Node))
      {
        FireTreeNodeWebsiteSelected(e.Node);
        return;
      }

      if (IsWebsiteFolderNode(e.Node))
      {
        FireWebsiteFolderNodeSelected(e.Node, e.Node.Tag as WebsiteFolder);
        return;
      }

      if (IsWebsiteNode(e.Node))
      {
        FireWebsiteSelected(e.Node, e.Node.Tag as Website);
        return;
      }

      if (IsAccessControlPanelsNode(node))
      {
        FireAccessControlPanelTreeNodeSelected(node);
        return;
      }

      if (IsAccessControlPanelFolderNode(node))
      {
        FireAccsessControlPanelFolderNodeSelected(node, node.Tag as AccessControlPanelFolder);
        return;
      }
      if (IsAccessControlPanelNode(node))
      {
        FireAccessControlPanelSelected(node, node.Tag as AccessControlPanel);
        return;
      }

      if (IsAccessControlDoorNode(node))
      {
        // A door has no selection event of its own; clicking it reports the panel held by its
        // parent node's Tag.
        FireAccessControlPanelSelected(node, node.Parent.Tag as AccessControlPanel);
        return;
      }
    }

    // select the given node when the tree is rooted at the server node
    private void ServerNodeSelectionOnClick(object sender, TreeNode selectedNode)
    {
      // Acts only when the sender is the multi-select tree and its first root is the server node.
      // It then selects the given node, so expanding a node in a server-rooted tree also selects
      // it.
      TreeViewMultiSelect treeView = sender as TreeViewMultiSelect;
      if (treeView == null || treeView.Nodes.Count == 0) return;

      TreeNode node = treeView.Nodes[0];
      if (IsServerNode(node)) SelectedNode = selectedNode;
    }

    private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // The selected node's Tag must be the same object as the double-clicked node's Tag
      // (reference comparison). A double-click that did not end up on the selected item raises
      // nothing.
      if (treeView.SelectedNode == null) return;
      if (treeView.SelectedNode.Tag != e.Node.Tag)
      {
        return;
      }

      // The flag stays true while the chosen double-click event runs, so its handler sees
      // SelectionFromTreeViewNodes as true. Node kinds outside this chain raise no event.
      _selectionFromTreeView = true;
      if (IsGroupNode(treeView.SelectedNode))
      {
        FireGroupDoubleClicked(treeView.SelectedNode, treeView.SelectedNode.Tag as Group);
      }
      else
        if (IsUserNode(treeView.SelectedNode))
      {
        FireUserDoubleClicked(treeView.SelectedNode, treeView.SelectedNode.Tag as User);
      }
        else
          if (IsDeviceNode(treeView.SelectedNode))
      {
        FireDeviceDoubleClicked(treeView.SelectedNode, treeView.SelectedNode.Tag as Device);
      }
          else
            if (IsCameraNode(treeView.SelectedNode))
        {
          FireCameraDoubleClicked(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
        }
          else
              if (IsMapNode(treeView.SelectedNode))
            {
              FireMapDoubleClicked(treeView.SelectedNode, treeView.SelectedNode.Tag as Map);
            }
              else
                if (IsWebsiteNode(treeView.SelectedNode))
                {
                  FireWebsiteDoubleClicked(treeView.SelectedNode, treeView.SelectedNode.Tag as Website);
                }
      
      _selectionFromTreeView = false;
    }

    #endregion

    private void treeView_AfterCheck(object sender, TreeViewEventArgs e)
    {
      // Forwards every check-state change, whether it came from the user or was set in code.
      FireCheckBoxChanged(e.Node);
    }

    #region TreeView events

    #region TreeView_AfterExpand

    private void TreeView_AfterExpand(object sender, TreeViewEventArgs e)
    {
      TreeNode node = e.Node;
      if (node == null) return;
      ServerNodeSelectionOnClick(sender, node);
    }

    #endregion

    #region TreeView_BeforeExpand

    private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      // License checks before expansion happen only in a license region; otherwise every node
      // expands freely.
      License license = Builder.CoordinatorLicensingUi.License;
      if (!license.IsLicenseRegion) return;

      // Logs the license details with the key masked as "****", or empty when there is no key.
      CoordinatorLogging.LogInfo(String.Format("TreeView_BeforeExpand {0} " +
                                     "License Type: {1} {0}  " +
                                     "License Key: {2} {0}  " +
                                     "Is Purchased License: {3} {0}  " +
                                     "Computer Name: {4} {0}  " +
                                     "Computer Id: {5} {0}  " +
                                     "Pro Feature Enabled: {6} {0}  " +
                                     "Days Remaining If evaluation: {7} {0}  " +
                                     "Days Total: {8} {0}",
                                     Environment.NewLine,
                                     license.Status.ToString(),
                                     license.LicenseKey == null ? string.Empty : "****",
                                     license.IsLicenseRegion,
                                     license.ComputerName,
                                     license.ComputerId,
                                     license.IsFeatureProEnabled,
                                     license.DaysRemainingInEvaluationPeriod,
                                     license.DaysTotalInEvaluationPeriod));

      // The licensed sections are recognised by their localized display text, so a node with
      // different text is never blocked here.
      if (e.Node.Text.Equals(CoordinatorText.GetText(TextId.AccessControlText)) ||
                   e.Node.Text.Equals(CoordinatorText.GetText(TextId.LogicalViewText)) ||
                   e.Node.Text.Equals(CoordinatorText.GetText(TextId.WebsiteNavigatorText)))
      {
        if (!Builder.CoordinatorNavigator.IsLicensed())
        {
          CoordinatorLogging.LogInfo("Cancelled tree view expand event because license is not valid.");
          e.Cancel = true;
        }
      }
    }

    #endregion

    #region TreeView_NodesSelectionChanged

    private void TreeView_NodeSelectionChanged(List<TreeNode> selectedNodes)
    {
      // A selection pushed in from the viewer side only scrolls its first node into view and is
      // not raised again as NodesSelectionChanged.
      if(SelectionFromViewer)
      {
        if(selectedNodes.Count>0) 
          selectedNodes[0].EnsureVisible();
        return;
      }

      // The flag is true only while NodesSelectionChanged handlers run, and is reset straight
      // after.
      _selectionFromTreeView = true;

      FireNodesSelectionChanged(selectedNodes);
      _selectionFromTreeView = false;

    }

    #endregion

    #endregion

    public List<TreeNode> SelectedNodes
    {
      get { return treeView.SelectedNodes; }
      set
      {
        // Selection set from code clears the flag, so SelectionFromTreeViewNodes then reports
        // false.
        treeView.SelectedNodes = value;
        _selectionFromTreeView = false;
      }
    }

    public bool SelectionFromTreeViewNodes
    {
      get { return _selectionFromTreeView; }
    }

    public void ClearSelectedNodes()
    {
      // Empties the list returned by the tree view's SelectedNodes getter; this method raises no
      // selection event.
      SelectedNodes.Clear();
    }

    #region Events

    #region Navigator Delegates

    #endregion

    #region Navigator Events

    public event BoolNodeHandler BeforeShowContextMenu;

    public bool FireBeforeShowContextMenu(TreeNode node)
    {
      // With no subscriber the menu is allowed; a handler returning false stops TreeView_MouseUp
      // from showing it.
      if (BeforeShowContextMenu == null) return true;
      return BeforeShowContextMenu(node);
    }

    public event NodeHandler CheckBoxChanged;

    private void FireCheckBoxChanged(TreeNode node)
    {
      if (CheckBoxChanged == null) return;
      CheckBoxChanged(node);
    }

    private void FireNodeSelected(TreeNode node)
    {
      if (NodeSelected == null) return;
      NodeSelected(node);
    }

    public event NodesSelectionHandler NodesSelectionChanged;

    private void FireNodesSelectionChanged(List<TreeNode> nodes)
    {
      if (NodesSelectionChanged == null) return;
      NodesSelectionChanged(nodes);
    }

    #endregion

    #endregion

    ///////////////////////////////////////////////
    // clean up any resources being used

    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed only on an explicit Dispose, not during finalization; the
      // base class then releases the control.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
