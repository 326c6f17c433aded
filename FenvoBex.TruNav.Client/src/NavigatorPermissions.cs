/*
 * Draws the navigator tree's icons so that they show where permissions are granted. A blue-dot
 * icon marks an item that holds permissions itself. A gray-dot icon marks a container with a
 * permitted descendant. ShowBreadCrumbs() sets the icons on the top-level nodes and then walks
 * each branch through ShowBreadCrumbs(node). That walk picks a per-kind image getter, and the
 * getters call the recursive HasChildrenWithPermissions-style walkers over the live TreeNode
 * hierarchy, so the tree must already be filled and tagged before the icons are refreshed.
 */
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	using Server = FenvoBex.TruNav.Common.Server;
	/// <summary>
	/// Navigator subclass whose image getters report permission state in place of the base
	/// navigator's icon choice.
	/// </summary>
	public class NavigatorPermissions : Navigator
	{
		#region Constructors

		public NavigatorPermissions()
		{
			// Applies the designer layout, which adjusts the inherited treeView.
			InitializeComponent();
		}

		#endregion
		#region Public Interface

		/// <summary>
		/// Refreshes every icon in the tree, starting with the server, devices and maps roots and
		/// then recursing into each root's children; if the server node has not been created yet,
		/// the method returns and changes nothing.
		/// </summary>
		public void ShowBreadCrumbs()
		{
			if (treeNodeServer == null)
			{
				return;
			}

			treeNodeServer.ImageIndex = GetServerImageIndex(treeNodeServer.Tag as Server);
			treeNodeServer.SelectedImageIndex = treeNodeServer.ImageIndex;

			treeNodeDevices.ImageIndex = DevicesImageIndexGet();
			treeNodeDevices.SelectedImageIndex = treeNodeDevices.ImageIndex;

			treeNodeMaps.ImageIndex = MapsImageIndexGet();
			treeNodeMaps.SelectedImageIndex = treeNodeMaps.ImageIndex;

			// Under a region license the websites and access control roots take their icons from
			// the license state. Later checks overwrite earlier ones, so a license that is both
			// evaluating and expired ends with 72/76, and a permanent one always falls back to the
			// permission-based getters.
			License license = Builder.CoordinatorLicensingUi.License;
			if (license.IsLicenseRegion)
			{
				// Literal indexes into the tree's image list, used as defaults when no later
				// license check matches.
				int websiteImageIndex = 51;
				int accessControlPanelImageIndex = 58;
				if (license == null || license.IsEvaluating)
				{
					websiteImageIndex = 73;
					accessControlPanelImageIndex = 77;
				}
				if (license.IsExpired || license.IsInvalid || license.IsLocked)
				{
					websiteImageIndex = 72;
					accessControlPanelImageIndex = 76;
				}
				if (license.IsPermanent)
				{
					websiteImageIndex = WebsiteImageIndexGet();
					accessControlPanelImageIndex = AccessControlPanelTreeNodeImageIndex();
				}
				treeNodeWebsites.ImageIndex = websiteImageIndex;
				treeNodeWebsites.SelectedImageIndex = treeNodeWebsites.ImageIndex;

				treeNodeAccessControlPanels.ImageIndex = accessControlPanelImageIndex;
				treeNodeAccessControlPanels.SelectedImageIndex = treeNodeAccessControlPanels.ImageIndex;
			}
			else
			{
				treeNodeWebsites.ImageIndex = WebsiteImageIndexGet();
				treeNodeWebsites.SelectedImageIndex = treeNodeWebsites.ImageIndex;

				treeNodeAccessControlPanels.ImageIndex = AccessControlPanelTreeNodeImageIndex();
				treeNodeAccessControlPanels.SelectedImageIndex = treeNodeAccessControlPanels.ImageIndex;

			}

			foreach (TreeNode node in treeNodeDevices.Nodes)
			{
				ShowBreadCrumbs(node);
			}

			foreach (TreeNode node in treeNodeMaps.Nodes)
			{
				ShowBreadCrumbs(node);
			}

			foreach (TreeNode node in treeNodeWebsites.Nodes)
			{
				ShowBreadCrumbs(node);
			}

			foreach (TreeNode node in treeNodeAccessControlPanels.Nodes)
			{
				ShowBreadCrumbs(node);
			}
		}

		/// <summary>
		/// Sets one node's icon and recurses only into containers (folders, devices, panels);
		/// cameras, maps, websites and doors are leaves. Branches are tested in order and the first
		/// match wins, and a node matching none gets image index 0.
		/// </summary>
		public void ShowBreadCrumbs(TreeNode node)
		{
			int imageIndex = 0;
			bool showChildren = false;

			// Device Folder Nodes
			if (IsDeviceFolderNode(node))
			{
				imageIndex = DeviceFolderImageIndexGet(node.Tag as DeviceFolder);
				showChildren = true;
			}
			// Device Nodes
			else if (IsPanoramicCameraNode(node) || IsEncoderNode(node))
			{
				imageIndex = DeviceImageIndexGet(node.Tag as Hal.Device);
				showChildren = true;
			}
			else if (IsDeviceNode(node))
			{
				imageIndex = DeviceImageIndexGet(node.Tag as Hal.Device);
				showChildren = true;
			}
			// Device Item Nodes
			else if (IsCameraNode(node))
			{
				imageIndex = CameraGetImageIndex(node.Tag as Hal.Camera);
			}
// Map Nodes

			else if (IsMapFolderNode(node))
			{
				MapFolder mapFolder = node.Tag as MapFolder;
				// A folder holding permissions itself gets the fixed literal index 19; otherwise
				// its icon depends on whether any descendant has permissions.
				if (mapFolder.HasPermissions)
				{
					imageIndex = 19;
				}
				else
				{
					imageIndex = FolderImageIndexGet(mapFolder.Id, DirectoryNodeType.MapDirectory);
				}
				showChildren = true;
			}
			else if (IsMapNode(node))
			{
				imageIndex = MapGetImageIndex(node.Tag as Map);
// Website Nodes

			}
			else if (IsWebsiteFolderNode(node))
			{
				WebsiteFolder websiteFolder = node.Tag as WebsiteFolder;
				if (websiteFolder.HasPermissions)
				{
					imageIndex = 19;
				}
				else
				{
					imageIndex = FolderImageIndexGet(websiteFolder.Id, DirectoryNodeType.WebsiteDirectory);
				}
				showChildren = true;
			}
			else if (IsWebsiteNode(node))
			{
				imageIndex = WebSiteGetImageIndex(node.Tag as Website);
// Access Control Nodes

			}
			else if (IsAccessControlPanelFolderNode(node))
			{
				AccessControlPanelFolder accessControlPanelFolder = node.Tag as AccessControlPanelFolder;
				if (accessControlPanelFolder.HasPermissions)
				{
					imageIndex = 19;
				}
				else
				{
					imageIndex = FolderImageIndexGet(accessControlPanelFolder.Id, DirectoryNodeType.AccessControlDirectory);
				}
				showChildren = true;
			}
			else if (IsAccessControlPanelNode(node))
			{
				imageIndex = AccessControlPanelGetImageIndex(node.Tag as AccessControlPanel);
				showChildren = true;
			}
			else if (IsAccessControlDoorNode(node))
			{
				imageIndex = AccsessControlDoorGetImageIndex(node.Tag as AccessControlDoor);
			}

			// The selected image is set to match, so selecting a node does not change its icon.
			node.ImageIndex = imageIndex;
			node.SelectedImageIndex = imageIndex;

			if (showChildren)
			{
				foreach (TreeNode child in node.Nodes)
				{
					ShowBreadCrumbs(child);
				}
			}
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Checks run from strongest to weakest: the server's own permission gives the blue dot,
		/// and otherwise the first category (devices, maps, websites, access control) with a
		/// permitted descendant gives the gray dot.
		/// </summary>
		protected override int GetServerImageIndex(Server server)
		{
			if (server.HasPermissions)
			{
				return ImageIndex.ServerBlueDot;
			}
			if (DevicesHasChildrenWithPermissions())
			{
				return ImageIndex.ServerGrayDot;
			}
			if (NodeHasChildrenWithPermissions(DirectoryNodeType.MapDirectory))
			{
				return ImageIndex.ServerGrayDot;
			}
			if (NodeHasChildrenWithPermissions(DirectoryNodeType.WebsiteDirectory))
			{
				return ImageIndex.ServerGrayDot;
			}
			if (NodeHasChildrenWithPermissions(DirectoryNodeType.AccessControlDirectory))
			{
				return ImageIndex.ServerGrayDot;
			}
			return ImageIndex.Server;
		}

		protected override int DevicesImageIndexGet()
		{
			if (DevicesHasChildrenWithPermissions())
			{
				return ImageIndex.DeviceOnlineGrayDot;
			}
			return ImageIndex.DeviceOnline;
		}

		/// <summary>
		/// Icon for the devices root folder (Id -1), gray-dotted when any device subtree holds a
		/// permission.
		/// </summary>
		private int GetDevicesFolderImageIndex()
		{
			if (DevicesHasChildrenWithPermissions())
			{
				return ImageIndex.FolderGrayDot;
			}
			return ImageIndex.Folder;
		}

		protected override int DeviceFolderImageIndexGet(DeviceFolder deviceFolder)
		{
			// Id -1 marks the root device folder, which has no node of its own to look up.
			if (deviceFolder.Id == -1)
			{
				return GetDevicesFolderImageIndex();
			}

			if (deviceFolder.HasPermissions)
			{
				return ImageIndex.FolderBlueDot;
			}

			// A folder whose node cannot be found in the tree is shown as a plain folder and is
			// not treated as an error.
			TreeNode node = DeviceFolderNodeFind(deviceFolder.Id);
			if (node == null)
			{
				return ImageIndex.Folder;
			}

			if (HasChildrenWithPermissions(node))
			{
				return ImageIndex.FolderGrayDot;
			}

			return ImageIndex.Folder;
		}

        /// <summary>
        /// A device with its own DeviceInfo permission gets a blue dot; otherwise any permitted
        /// camera under it, including cameras of its panoramic cameras and encoders, gives a gray
        /// dot. Panoramic cameras use fish-eye variants at each level.
        /// </summary>
        public override int DeviceImageIndexGet(Hal.Device device)
		{
			if (device.Tag != null)
			{
				DeviceInfo info = device.Tag as DeviceInfo;
				if (info.HasPermissions)
				{
                    if (device is Hal.CameraPanoramic)
					{
						return ImageIndex.CameraFishEyeOnBlueDot;
					}
					return ImageIndex.DeviceOnlineBlueDot;
				}
			}

			if (HasCamerasWithPermissions(device))
			{
                if (device is Hal.CameraPanoramic)
				{
					return ImageIndex.CameraFishEyeOnGrayDot;
				}
				return ImageIndex.DeviceOnlineGrayDot;
			}

			if (device is Hal.CameraPanoramic)
			{
				return ImageIndex.CameraFishEyeOff;
			}
			return ImageIndex.DeviceOnline;
		}
			

        /// <summary>
        /// Only the camera's own CameraInfo permission matters. Icon shape is chosen in the order
        /// view, then PTZ dome, then brick.
        /// </summary>
        protected override int CameraGetImageIndex(Hal.Camera camera)
		{
			if (camera.Tag != null)
			{
				CameraInfo info = camera.Tag as CameraInfo;
				if (info.HasPermissions)
				{
                    if (camera is Hal.CameraView)
					{
						return ImageIndex.CameraFishEyeViewBlueDot;
					}
					if (camera.PtzEnabled)
					{
						return ImageIndex.CameraDomeOnBlueDot;
					}
					return ImageIndex.CameraBrickOnBlueDot;
				}
			}

            if (camera is Hal.CameraView)
			{
				return ImageIndex.CameraFishEyeViewOff;
			}
			if (camera.PtzEnabled)
			{
				return ImageIndex.CameraDomeOff;
			}
			return ImageIndex.CameraBrickOff;
		}

		#endregion
		#region Private Settings

		/// <summary>
		/// True when any top-level node under the devices root has a permitted item anywhere
		/// beneath it; false when the devices root is absent.
		/// </summary>
		private bool DevicesHasChildrenWithPermissions()
		{
			if (treeNodeDevices == null)
			{
				return false;
			}
			foreach (TreeNode deviceNode in treeNodeDevices.Nodes)
			{
				if (HasChildrenWithPermissions(deviceNode))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Depth-first search that stops at the first hit. A device folder counts if it or any
		/// descendant is permitted, and a device counts if its own info or any of its cameras is
		/// permitted. Nodes with other tags count as false.
		/// </summary>
		private bool HasChildrenWithPermissions(TreeNode node)
		{
			DeviceFolder folder = node.Tag as DeviceFolder;
			if (folder != null)
			{
				if (folder.HasPermissions)
				{
					return true;
				}
				foreach (TreeNode child in node.Nodes)
				{
					if (HasChildrenWithPermissions(child))
					{
						return true;
					}
				}
				return false;
			}

            Hal.Device device = node.Tag as Hal.Device;
			if (device != null)
			{
				DeviceInfo info = device.Tag as DeviceInfo;
				if (info != null && info.HasPermissions)
				{
					return true;
				}
				if (HasCamerasWithPermissions(device))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scans three sources in turn: the device's direct cameras, the cameras of each panoramic
		/// camera, and the cameras of each encoder. Cameras without a Tag are skipped.
		/// </summary>
		private bool HasCamerasWithPermissions(Hal.Device device)
		{
			foreach (Hal.Camera camera in device.Cameras)
			{
				if (camera.Tag != null)
				{
					CameraInfo info = camera.Tag as CameraInfo;
					if (info.HasPermissions)
					{
						return true;
					}
				}
			}

			foreach (Hal.CameraPanoramic PanoramicCamera in device.PanoramicCameras)
			{
				foreach (Hal.Camera camera in PanoramicCamera.Cameras)
				{
					if (camera.Tag != null)
					{
						CameraInfo info = camera.Tag as CameraInfo;
						if (info.HasPermissions)
						{
							return true;
						}
					}
				}
			}

			foreach (Hal.Encoder encoder in device.Encoders)
			{
				foreach (Hal.Camera camera in encoder.Cameras)
				{
					if (camera.Tag != null)
					{
						CameraInfo info = camera.Tag as CameraInfo;
						if (info.HasPermissions)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Gives the gray-dot folder when the folder's node has a permitted descendant, and a plain
		/// folder when it has none or the node is not found. Id -1 is answered with the
		/// devices-root folder icon before any lookup.
		/// </summary>
		protected int FolderImageIndexGet(int Id, DirectoryNodeType nodeType)
		{
			if (Id == -1)
			{
				return GetDevicesFolderImageIndex();
			}

			TreeNode node = null;
			switch (nodeType)
			{
				case DirectoryNodeType.MapDirectory:
					{
						node = MapFolderNodeFind(Id);
						break;
					}
				case DirectoryNodeType.WebsiteDirectory:
					{
						node = WebsiteFolderNodeFind(Id);
						break;
					}
				case DirectoryNodeType.AccessControlDirectory:
					{
						node = FindAccessControlFolderNode(Id);
						break;
					}
			}
			if (node == null)
			{
				return ImageIndex.Folder;
			}

			if (FolderHasChildrenWithPermissions(node, nodeType))
			{
				return ImageIndex.FolderGrayDot;
			}

			return ImageIndex.Folder;
		}

		/// <summary>
		/// Maps the directory or item node type to its category root and asks whether any top-level
		/// child has a permitted item beneath it; a type with no root, such as devices, yields
		/// false.
		/// </summary>
		private bool NodeHasChildrenWithPermissions(DirectoryNodeType nodeType)
		{
			TreeNode node = null;
			switch (nodeType)
			{
				case DirectoryNodeType.MapDirectory:
				case DirectoryNodeType.MapItem:
					{
						node = treeNodeMaps;
						break;
					}
				case DirectoryNodeType.WebsiteDirectory:
				case DirectoryNodeType.WebsiteItem:
					{
						node = treeNodeWebsites;
						break;
					}
				case DirectoryNodeType.AccessControlDirectory:
				case DirectoryNodeType.AccessControlItem:
					{
						node = treeNodeAccessControlPanels;
						break;
					}

			}

			if (node == null)
			{
				return false;
			}

			foreach (TreeNode child in node.Nodes)
			{
				if (FolderHasChildrenWithPermissions(child, nodeType))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Dispatches to the walker for the category. Door types use the access control walker, and
		/// any other type yields false.
		/// </summary>
		private bool FolderHasChildrenWithPermissions(TreeNode node, DirectoryNodeType nodeType)
		{
			switch (nodeType)
			{
				case DirectoryNodeType.MapDirectory:
				case DirectoryNodeType.MapItem:
					{
						return MapFolderHasChildrenWithPermissions(node);
					}
				case DirectoryNodeType.WebsiteDirectory:
				case DirectoryNodeType.WebsiteItem:
					{
						return WebsiteFolderHasChildrenWithPermissions(node);
					}
				case DirectoryNodeType.AccessControlDirectory:
				case DirectoryNodeType.AccessControlItem:
				case DirectoryNodeType.AccessControlDoor:
					{
                        return AccessControlFolderHasChildrenWithPermissions(node);
					}
				default:
					{
						return false;
					}
			}
		}

		protected int MapsImageIndexGet()
		{
			if (NodeHasChildrenWithPermissions(DirectoryNodeType.MapDirectory))
			{
				return ImageIndex.MapsGrayDot;
			}
			return ImageIndex.Maps;
		}

		protected int MapGetImageIndex(Map map)
		{
			if (map.HasPermissions)
			{
				return ImageIndex.MapBlueDot;
			}
			return ImageIndex.MapOff;
		}

		/// <summary>
		/// A map folder counts if it or any descendant is permitted; a map leaf counts only through
		/// its own HasPermissions.
		/// </summary>
		private bool MapFolderHasChildrenWithPermissions(TreeNode node)
		{
			MapFolder folder = node.Tag as MapFolder;
			if (folder != null)
			{
				if (folder.HasPermissions)
				{
					return true;
				}
				foreach (TreeNode child in node.Nodes)
				{
					if (MapFolderHasChildrenWithPermissions(child))
					{
						return true;
					}
				}
				return false;
			}

			Map map = node.Tag as Map;
			if (map != null)
			{
				if (map.HasPermissions)
				{
					return true;
				}
			}
			return false;
		}

		protected int WebSiteGetImageIndex(Website web)
		{
			// Websites use HasPermission, the singular name, unlike the folder types.
			if (web.HasPermission == true)
			{
				return ImageIndex.WebsiteOffBlueDot;
			}
			return ImageIndex.WebsiteOff;
		}

		protected int WebsiteImageIndexGet()
		{

			if (NodeHasChildrenWithPermissions(DirectoryNodeType.WebsiteDirectory))
			{
				return ImageIndex.WebsitesGeyDot;
			}
			return ImageIndex.Websites;
		}

		/// <summary>
		/// Same pattern as the map walker, but for website folders and websites.
		/// </summary>
		private bool WebsiteFolderHasChildrenWithPermissions(TreeNode node)
		{
			WebsiteFolder folder = node.Tag as WebsiteFolder;
			if (folder != null)
			{
				if (folder.HasPermissions)
				{
					return true;
				}
				foreach (TreeNode child in node.Nodes)
				{
					if (WebsiteFolderHasChildrenWithPermissions(child))
					{
						return true;
					}
				}
				return false;
			}

			Website web = node.Tag as Website;
			if (web != null)
			{
				if (web.HasPermission)
				{
					return true;
				}
			}
			return false;
		}

		protected int AccessControlPanelTreeNodeImageIndex()
		{
			if (NodeHasChildrenWithPermissions(DirectoryNodeType.AccessControlDirectory))
			{
				return ImageIndex.AccessControllersGrayDot;
			}

			return ImageIndex.AccessControllers;
		}

		/// <summary>
		/// Permission takes precedence over online state, so a permitted offline panel still shows
		/// the blue dot.
		/// </summary>
		protected int AccessControlPanelGetImageIndex(AccessControlPanel panel)
		{
			if (panel.HasPermission)
			{
				return ImageIndex.AccessControllerPaneBlueDot;
			}
			else if (!panel.IsOnline)
			{
				return ImageIndex.AccessControllerPanelOffline;
			}

			return ImageIndex.AccessControllerPanelOnline;
		}

		protected int AccsessControlDoorGetImageIndex(AccessControlDoor door)
		{
			// A door has no permission of its own here; its blue dot follows its panel.
			if (door.Panel.HasPermission)
			{
				return ImageIndex.AccessControllerDoorClosedBlueDot;
			}
			return ImageIndex.AccessControllerDoorClosed;
		}

		/// <summary>
		/// Recurses through access control folders and stops at panels, which count only through
		/// their own HasPermission. Nodes tagged with anything else, such as doors, count as false.
		/// </summary>
		private bool AccessControlFolderHasChildrenWithPermissions(TreeNode node)
		{
			AccessControlPanelFolder folder = node.Tag as AccessControlPanelFolder;
			if (folder != null)
			{
				if (folder.HasPermissions)
				{
					return true;
				}
				foreach (TreeNode child in node.Nodes)
				{
					if (AccessControlFolderHasChildrenWithPermissions(child))
					{
						return true;
					}
				}
				return false;
			}
            AccessControlPanel panel = node.Tag as AccessControlPanel;
            if (panel != null)
            {
                if (panel.HasPermission)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Disposes the designer components container only on an explicit dispose, then lets the
        /// base navigator release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer-generated setup. Layout is suspended while the properties change, and
        /// SetChildIndex(treeView, 0) moves the inherited tree view to the top of the control
        /// z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.LineColor = System.Drawing.Color.Black;
            // 
            // NavigatorPermissions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NavigatorPermissions";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
