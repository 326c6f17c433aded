/*
 * Builds the navigator tree's right-click menus and keeps the map and map-folder branch of the
 * tree in step with map data. ContextMenuGet sorts the clicked node through an ordered chain of
 * node-type tests and returns one of a set of shared menu strips, first setting the visibility and
 * enabled state of its items from the selection size, the server's offline flag, device state and
 * user permissions. Because those strips are reused, each helper that configures one must set
 * every item it relies on. The map methods place map and folder nodes under the root maps node
 * (treeNodeMaps): maps go in by a case-insensitive title comparison and folders go before the
 * first map. They find nodes again by id through recursive searches. Menu clicks don't change data
 * themselves; they raise events such as MapRemove or MapTitleEditingAllowed, and the Fire helpers
 * skip the call when nobody is subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using Microsoft.Win32;

using FenvoBex.Hal;
using Encoder = FenvoBex.Hal.Encoder;
using FenvoBex.TruNav.Common;
using System.Xml.XPath;
using System.Text;

namespace FenvoBex.TruNav.Client
{
	public partial class Navigator : UserControl
	{
        /// <summary>
		/// Return the context menu for the node given.
		/// </summary>
		public ContextMenuStrip ContextMenuGet ( TreeNode node )
		{
			// Making the clicked node the selection before choosing a menu keeps the selection and
			// the shown menu in step; the assignment is skipped when the node is already selected.
			if ( SelectedNode != node )
			{
				SelectedNode = node;
			}

			// The tests run in this order and the first match returns, so a node that satisfies
			// more than one test gets the earliest menu; reordering the tests changes which menu
			// such a node shows.
			if ( IsGroupsNode ( node ) )
			{
				return contextMenuStripGroups;
			}
			if ( IsGroupNode ( node ) )
			{
				return contextMenuStripGroup;
			}
			if ( IsUsersNode ( node ) )
			{
				return contextMenuStripUsers;
			}
			if ( IsUserNode ( node ) )
			{
				return contextMenuStripUser;
			}
			if ( IsDevicesNode ( node ) )
			{
				return contextMenuStripDevices;
			}
			if ( IsDeviceFolderNode ( node ) )
			{
                // With several nodes selected, device folders get the shared multi-select folder
                // strip, set up so that only its device-folder entry shows.
                if (SelectedNodes.Count > 1)
                {
                    return ContextMenuMultiSelectDeviceFoldersGet;
                }

				return contextMenuStripDeviceFolder;
			}
			if ( IsEncoderNode ( node ) )
			{
				return contextMenuStripEncoder;
			}
            if ( IsPanoramicCameraNode ( node ) )
			{
				return contextMenuStripPanoramicCamera;
			}
			if ( IsCameraViewNode ( node ) )
			{
                return ContextMenuCameraViewGet(node);
			}
			if ( IsDeviceNode ( node ) )
			{

				// A multi-selection of devices gets the bulk menu, whose delete entry is disabled
				// while the server is reported offline; a single device gets a menu chosen from
				// its state in ContextMenuDeviceGet.
				if ( SelectedNodes.Count > 1 )
				{
					toolStripMenuItemDeleteDevices.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
					return contextMenuStripDevicesMultiSelect;
				}
                return ContextMenuDeviceGet(node);
			}
			if ( IsCameraNode ( node ) )
			{
				// Cameras offer no menu when several nodes are selected; this is the same null
				// that is returned when no test matches.
				if ( SelectedNodes.Count > 1 )
				{
					return null;
				}
                return ContextMenuCameraGet(node);
			}
            if ( IsMapsNode ( node ) )
            {
                return contextMenuStripMaps;
            }
            if ( IsMapFolderNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    // Map, website, access-control and logical-view nodes follow one pattern:
                    // folders share the multi-select folder strip when several are selected, and
                    // leaf nodes get a bulk menu whose delete entry is enabled only while the
                    // server is not offline.
                    return ContextMenuMultiSelectMapsFoldersGet;
                }
                return contextMenuStripMapFolder;
            }
            if ( IsMapNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    toolStripMenuItemDeleteMaps.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                    return contextMenuStripMapsMultiSelect;
                }
                return contextMenuStripMap;
            }
            if ( IsWebSitesNode ( node ) )
            {
                return contextMenuStripWebsites;
            }
            if ( IsWebsiteFolderNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    return ContextMenuMultiSelectWebsiteFoldersGet;
                }
                return contextMenuStripWebsiteFolder;
            }
            if ( IsWebsiteNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    toolStripMenuItemDeleteWebsites.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                    return contextMenuStripWebsitesMultiSelect;
                }
                return contextMenuStripWebsite;
            }
            if (IsAccessControlPanelsNode(node))
            {
                return ContextMenuStripAccessControlPanelsGet(node);
            }
            if (IsAccessControlPanelNode(node))
            {
                AccessControlPanel panel = node.Tag as AccessControlPanel;
                if (SelectedNodes.Count > 1)
                {
                    toolStripMenuItemDeletePanels.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                    return contextMenuStripAccessControlMutiSelect;
                }
                else
				{
					// A single panel gets the online menu only when its Tag is an
					// AccessControlPanel that reports IsOnline; a null or non-panel Tag falls to
					// the offline menu.
					if ( ( panel != null) && panel.IsOnline )
					{
						return contextMenuStripAccessControlPanel;
					}
					else
					{
						return contextMenuStripAcessControlOffline;
					}

				}
            }
            if ( IsAccessControlPanelFolderNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    return ContextMenuMultiSelectAccessFoldersGet;
                }
                return contextMenuStripAccessControlPanelFolder;
            }
            if (IsAccessControlDoorNode(node))
            {
                return contextMenuStripAccessControlDoor;
            }
            // Logical Views
            if ( IsLogicalViewsNode ( node ) )
            {
                return contextMenuStripLogicalViews;
            }
            if ( IsLogicalViewNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    deleteLogicalViewsToolStripMenuItem.Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                    return contextMenuStripLogicalViewMultiSelect;
                }

                return contextMenuStripLogicalView;
            }
            if ( IsLogicalViewFolderNode ( node ) )
            {
                if ( SelectedNodes.Count > 1 )
                {
                    return ContextMenuMultiSelectLogicalViewFoldersGet;
                }
                return contextMenuStripLogicalViewFolder;
            }
            // Nodes that match none of the tests above get null.
            return null;
        }
        #region Device Specific Context Menus

        /// <summary>
        /// Picks a single device's menu from its Tag: null when the Tag isn't a Device, otherwise
        /// the first of the checks below that applies.
        /// </summary>
        private ContextMenuStrip ContextMenuDeviceGet(TreeNode node)
        {
            Device device = node.Tag as Device;
			if ( device == null )
			{
				return null;
			}
            // Encoders are tested before the connection check, so an encoder gets its own menu
            // whether or not it is connected.
            if (device is Encoder)
            {
                return contextMenuStripEncoder;
            }
            DeviceInfo dd = device.Tag as DeviceInfo;
			// A device that is disconnected, or whose DeviceInfo is not verified, gets the offline
			// menu before any capability is looked at.
			if ( device.IsConnected == false || (dd.IsVerified == false))
			{
				return contextMenuStripDeviceOffline;
			}

			// Web-page-only configuration and hybrid capability both lead to the hybrid menu; NVR
			// is checked only after both, and any remaining device gets the DVR menu.
			if ( device.Capabilities.ConfigurationByWebPageOnly )
			{
				return contextMenuStripDeviceOnlineHybrid;
			}

			if ( device.Capabilities.IsHybrid )
			{
				return contextMenuStripDeviceOnlineHybrid;
			}

			 if ( device.Capabilities.IsNvr )
			{
                return contextMenuStripDeviceOnlineNvr;
			}

            return contextMenuStripDeviceOnlineDvr;
        }

        #endregion


        /// <summary>
        /// Returns the camera menu after adjusting its delete entry and rebuilding its
        /// preset-sequence dropdown for this camera; the result is null when the node's Tag isn't a
        /// Camera.
        /// </summary>
        private ContextMenuStrip ContextMenuCameraGet(TreeNode node)
        {
            Camera camera = node.Tag as Camera;
			if ( camera == null )
			{
				return null;
			}

			// The delete entry is only updated for non-encoder cameras, where it follows
			// IsIpCamera; for encoder cameras it keeps whatever value the shared menu was given
			// last.
			if (!camera.IsEncoderCamera)
			{
				toolStripMenuItemCameraDeleteCamera.Visible = camera.IsIpCamera;
			}
			// Preset sequences are offered only when the camera has PTZ enabled and the current
			// user holds the preset tour permission for this camera id.
			toolStripMenuItemCameraPresetSequences.Visible = camera.PtzEnabled && Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera,camera.Id,PermissionCodeEnum.PtzControlPresetTourControl);

			List<ToolStripMenuItem> sequences = FireCameraPtzSequencesGet(camera);

			// A null list leaves the sequences dropdown exactly as the previous build left it.
			if ( sequences == null )
			{
				return contextMenuStripCamera;
			}

			// The dropdown is rebuilt from scratch: the manage item first, a separator only when
			// at least one sequence exists, then each sequence item. With two sequences it ends up
			// holding four items.
			toolStripMenuItemCameraPresetSequences.DropDownItems.Clear();

			toolStripMenuItemCameraPresetSequences.DropDownItems.Add(toolStripMenuItemCameraManageSequences);
            
			if ( sequences.Count > 0 )
			{
				toolStripMenuItemCameraPresetSequences.DropDownItems.Add(new ToolStripSeparator());
			}

			foreach (ToolStripMenuItem sequence in sequences)
			{
				toolStripMenuItemCameraPresetSequences.DropDownItems.Add(sequence);
			}

			return contextMenuStripCamera;
        }

		/// <summary>
		/// The five multi-select folder properties share one strip whose items 0 to 4 belong to
		/// device, map, website, access-control and logical-view folders in that order. Each
		/// property shows its own item, enables it only while the server is not offline, and hides
		/// the other four. All five must be set each time because the strip keeps the state left by
		/// whichever property ran last.
		/// </summary>
		private ContextMenuStrip ContextMenuMultiSelectDeviceFoldersGet 
        {
            get
            {
                contextMenuStripFoldersMultiSelect.Items[0].Visible = true;
                contextMenuStripFoldersMultiSelect.Items[0].Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                contextMenuStripFoldersMultiSelect.Items[1].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[2].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[3].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[4].Visible = false;
                return contextMenuStripFoldersMultiSelect;
            }
        }

        /// <summary>
        /// Same pattern as the device-folder property, with item 1 as the visible entry.
        /// </summary>
        private ContextMenuStrip ContextMenuMultiSelectMapsFoldersGet
        {
            get
            {
                contextMenuStripFoldersMultiSelect.Items[1].Visible = true;
                contextMenuStripFoldersMultiSelect.Items[1].Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                contextMenuStripFoldersMultiSelect.Items[0].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[2].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[3].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[4].Visible = false;
                return contextMenuStripFoldersMultiSelect;
            }
        }

        /// <summary>
        /// Same pattern, with item 2 as the visible entry.
        /// </summary>
        private ContextMenuStrip ContextMenuMultiSelectWebsiteFoldersGet
        {
            get
            {
                contextMenuStripFoldersMultiSelect.Items[2].Visible = true;
                contextMenuStripFoldersMultiSelect.Items[2].Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                contextMenuStripFoldersMultiSelect.Items[0].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[1].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[3].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[4].Visible = false;
                return contextMenuStripFoldersMultiSelect;
            }
        }

        /// <summary>
        /// Same pattern, with item 3 as the visible entry.
        /// </summary>
        private ContextMenuStrip ContextMenuMultiSelectAccessFoldersGet
        {
            get
            {
                contextMenuStripFoldersMultiSelect.Items[3].Visible = true;
                contextMenuStripFoldersMultiSelect.Items[3].Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                contextMenuStripFoldersMultiSelect.Items[0].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[1].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[2].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[4].Visible = false;
                return contextMenuStripFoldersMultiSelect;
            }
        }

        /// <summary>
        /// Same pattern, with item 4 as the visible entry.
        /// </summary>
        private ContextMenuStrip ContextMenuMultiSelectLogicalViewFoldersGet
        {
            get
            {
                contextMenuStripFoldersMultiSelect.Items[4].Visible = true;
                contextMenuStripFoldersMultiSelect.Items[4].Enabled = Builder.CoordinatorDataStore.IsServerOffline == false;
                contextMenuStripFoldersMultiSelect.Items[0].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[1].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[2].Visible = false;
                contextMenuStripFoldersMultiSelect.Items[3].Visible = false;
                return contextMenuStripFoldersMultiSelect;
            }
        }

       /// <summary>
       /// Returns the panoramic camera strip as it is; the camera argument is not read.
       /// </summary>
       private ContextMenuStrip ContextMenuCameraPanoramicGet(CameraPanoramic camera)
        {
			return contextMenuStripPanoramicCamera;
        }


        /// <summary>
        /// Works like ContextMenuCameraGet for a camera view. The view is cast to Camera for the
        /// PTZ and permission checks, and its sequences fill the panoramic view dropdown, which
        /// takes the same manage item.
        /// </summary>
        private ContextMenuStrip ContextMenuCameraViewGet(TreeNode node)
        {
            CameraView cameraView = node.Tag as CameraView;
			if ( cameraView == null )
			{
				return null;
			}

			toolStripMenuItemPanoramicCameraViewPresetSequences.Visible = ((Camera)cameraView).PtzEnabled && Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera,((Camera)cameraView).Id,PermissionCodeEnum.PtzControlPresetTourControl);

			List<ToolStripMenuItem> sequences = FireCameraPtzSequencesGet(cameraView);

			// When no sequence list comes back, the dropdown keeps its earlier contents.
			if ( sequences == null )
			{
				return contextMenuStripPanoramicCameraView;
			}

			toolStripMenuItemPanoramicCameraViewPresetSequences.DropDownItems.Clear();

			toolStripMenuItemPanoramicCameraViewPresetSequences.DropDownItems.Add(toolStripMenuItemCameraManageSequences);

			if ( sequences.Count > 0 )
			{
				toolStripMenuItemPanoramicCameraViewPresetSequences.DropDownItems.Add(new ToolStripSeparator());
			}

			foreach (ToolStripMenuItem sequence in sequences)
			{
				toolStripMenuItemPanoramicCameraViewPresetSequences.DropDownItems.Add(sequence);
			}

			return contextMenuStripPanoramicCameraView;
        }

		/// <summary>
		/// Items 2 to 4 of the panels menu are shown only when the panels node has at least one
		/// child node; for an empty node they are hidden.
		/// </summary>
		private ContextMenuStrip ContextMenuStripAccessControlPanelsGet( TreeNode node )
		{
			if ( node.Nodes.Count < 1 )
			{
				contextMenuStripAccessControlPanels.Items[2].Visible = false;
				contextMenuStripAccessControlPanels.Items[3].Visible = false;
                contextMenuStripAccessControlPanels.Items[4].Visible = false;
			}
			else
			{
				contextMenuStripAccessControlPanels.Items[2].Visible = true;
				contextMenuStripAccessControlPanels.Items[3].Visible = true;
                contextMenuStripAccessControlPanels.Items[4].Visible = true;
			}

			return contextMenuStripAccessControlPanels;
		}

        #region Map Methods
        /// <summary>
        /// Edit the text for a map in the tree.  This will refresh the text and icon
        /// for a node with the tag of the Map that has changed.
        /// </summary>
        /// <param name="map"></param>
        public void MapUpdate( Map map)
        {
            // Nothing is done once the tree view has been disposed, for a null map, or when the
            // current user has neither read nor edit permission on the map.
            if (treeView.IsDisposed == true)
            {
                return;
            }

            if ( map == null )
            {
                return;
            }
            
            if (!(Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Map, map.Id, PermissionCodeEnum.Read) || 
                Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Map, map.Id, PermissionCodeEnum.Edit)))            
            {
                return;
            }

            // A map not yet in the tree is added under the root maps node. Because mapNode stays
            // null in that case, MapParentChanged returns false below and the method ends without
            // reparenting.
            TreeNode mapNode = MapNodeFind ( map );
            if ( mapNode == null )
            {
                MapAdd ( treeNodeMaps, map );
            }
            else
            {
                // An existing node is refreshed in place. It gets image index 35 while the viewer
                // reports the map open and 34 otherwise, the same 34 MapAdd uses. Its Tag is
                // replaced with the map object passed in.
                int imageIndex = Builder.CoordinatorViewer.IsMapOpened ( map ) ? 35 : 34;

                if ( mapNode.Text != map.Title )
                {
                    mapNode.Text = map.Title;
                }
                mapNode.ImageIndex = imageIndex;
                mapNode.SelectedImageIndex = imageIndex;
                mapNode.ToolTipText = CoordinatorText.GetText(TextId.MapTooltip);
                mapNode.Tag = map;
            }

            // Only a node whose parent no longer matches map.Parent goes on to be moved.
            if ( MapParentChanged ( map, mapNode ) == false )

            {
                return;
            }

            // The node is detached before its sorted position is computed, so it isn't compared
            // with itself. It is then inserted before the first sibling whose text sorts at or
            // after the title, or appended.
            mapNode.Parent.Nodes.Remove ( mapNode );

          var parentNode = map.Parent == null ? treeNodeMaps : MapFolderNodeFind ( map.Parent.Id );
            int index = MapGetIndexOf ( parentNode, map );
            if ( index < 0 )
            {
                parentNode.Nodes.Add ( mapNode );
            }
            else
            {
                parentNode.Nodes.Insert ( index, mapNode );
            }
        }

        /// <summary>
        /// Reports whether a map node sits under a different parent than map.Parent names. A
        /// missing node, a node with no parent, or a parentless map under the root maps node counts
        /// as unchanged. Otherwise it is a change when the map has no parent, when the node's
        /// parent has no Tag, or when the two parent folder ids differ.
        /// </summary>
        private bool MapParentChanged(Map map, TreeNode mapNode)
        {
            if (mapNode == null)
            {
                return false;
            }
            if (mapNode.Parent == null)
            {
                return false;
            }

            if ( map.Parent == null && mapNode.Parent == treeNodeMaps )
            {
                return false;
            }

            return map.Parent == null || 
                mapNode.Parent.Tag == null ||
                ( map.Parent.Id != (mapNode.Parent.Tag as MapFolder).Id );
        }

        /// <summary>
        /// Add the node to the tree view for the map given.
        /// </summary>
		public TreeNode MapAdd(TreeNode parentNode, Map map)
        {
            // A map already found under the given parent (or under TreeNodeMaps when the parent is
            // null) is not added again, and null is returned instead of a node.
            if ( ContainsMapNode ( parentNode,map ) )
            {
                return null;
            }
            // The node's text and name are the map title and its Tag is the map itself; the find
            // methods match on that Tag by id.
            TreeNode node = new TreeNode ( map.Title, 34, 34 );
            node.Name = map.Title;
            node.Tag = map;
            node.ToolTipText = CoordinatorText.GetText(TextId.MapTooltip);

            // The null fallback comes after the duplicate check, which applies the same fallback
            // on its own.
            if ( parentNode == null)
            {
                parentNode = TreeNodeMaps;
            }

            // Example: with children Alpha and Delta and a map titled Charlie, the index is 1, so
            // the node lands between them; -1 means every child sorts before the title and the
            // node is appended.
            int index = MapGetIndexOf ( parentNode, map );
            if ( index < 0 )
            {
                parentNode.Nodes.Add ( node );
            }
            else if ( index < parentNode.Nodes.Count )
            {
                parentNode.Nodes.Insert ( index, node );
            }
            else
            {
                parentNode.Nodes.Add ( node );
            }
            return node;
        }

        private int MapGetIndexOf(TreeNode parentNode, Map map)
        {
            // Returns the index of the first child whose text compares at or after the map title,
            // ignoring case, or -1 for a null map or when every child sorts before it. Every child
            // counts, folders included, since only node text is compared.
            if ( map == null )
            {
                return -1;
            }
            foreach ( TreeNode node in parentNode.Nodes )
            {
                if ( string.Compare ( map.Title, node.Text, true ) <= 0 )
                {
                    return node.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Return the index at which the folder node is to be placed in the parent node.
        /// </summary>
        private int GetIndexOf(TreeNode parentNode, MapFolder mapFolder)
        {
            // Walks the children in order and stops at the first map node, the first child whose
            // Tag isn't a MapFolder, or a folder with the same id, returning that child's index. A
            // new folder therefore goes after the leading folders and before the first map.
            if ( parentNode == null )
            {
                return -1;
            }

            // A null parent, an empty parent, or a parent holding only other folders yields -1,
            // which callers treat as append.
            if ( parentNode.Nodes.Count == 0 )
            {
                return -1;
            }

            foreach ( TreeNode node in parentNode.Nodes )
            {
                if ( IsMapNode ( node ) )
                {
                    return node.Index;
                }
                MapFolder toCompare = node.Tag as MapFolder;
                if ( toCompare == null )
                {
                    return node.Index;
                }
                if ( mapFolder.Id == toCompare.Id )
                {
                    return node.Index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Check to see if the map is already in the tree.
        /// </summary>

        public bool ContainsMap ( Map map )
        {
            // Matches by id against every node AllNodesMap yields, reading each node's Tag as a
            // Map.
            foreach ( TreeNode node in AllNodesMap )
            {
                Map toCompare = node.Tag as Map;
                if ( map.Id == toCompare.Id )
                {
                    return true;
                }
            }
            return false;
        }

        private bool ContainsMapNode(TreeNode node, Map map)
        {
            // A null start node begins the search at TreeNodeMaps.
            if ( node == null )
            {
                node = TreeNodeMaps;
            }
            // The search only descends through nodes whose Tag is a MapFolder. Any other node is
            // matched directly as a map by id, and a node whose Tag is neither a folder nor a map
            // yields false.
            if ( node.Tag is MapFolder )
            {
                foreach ( TreeNode childNode in node.Nodes )
                {
                    if ( ContainsMapNode ( childNode, map ) )
                    {
                        return true;
                    }
                }
            }
            else
            {
                Map toCompare = node.Tag as Map;
                if ( toCompare == null )
                {
                    return false;
                }
                return toCompare.Id == map.Id;
            }
            return false;
        }

        /// <summary>
        /// Remove the map node given from the tree view.
        /// </summary>
        public void MapDelete( TreeNode nodeMap )
        {
            // Null, non-map and parentless nodes are ignored; only the tree node is removed, and
            // no event is raised.
            if ( nodeMap == null )
            {
                return;
            }
            if ( IsMapNode ( nodeMap ) == false )
            {
                return;
            }

            if ( nodeMap.Parent == null )
            {
                return;
            }

            nodeMap.Parent.Nodes.Remove ( nodeMap );
        }

        public void MapDelete( Map map )
        {
            // The map is looked up by id under the root maps node; a map that isn't in the tree
            // gives a null node, which the overload above ignores.
            TreeNode nodeMap = MapNodeFind ( map );
            MapDelete ( nodeMap );
        }

        public Map MapFind ( int mapId )
        {
            // The lookup uses the depth-first id search from the root maps node and returns the
            // found node's Tag as a Map.
            TreeNode found = MapNodeFind ( mapId, treeNodeMaps );
            if ( found == null )
            {
                return null;
            }
            return found.Tag as Map;
        }

        /// <summary>
        /// Search for the map node given.
        /// </summary>
        public TreeNode MapNodeFind(Map map)
        {
            return MapNodeFind(treeNodeMaps, map);
        }

        /// <summary>
        /// Given a node to start the search.
        /// </summary>
        private TreeNode MapNodeFind(TreeNode parentNode, Map map)
        {
            // Every direct child of parentNode is checked by id before any folder is searched.
            // Folders are then searched in order, each fully before the next, so a map sitting
            // directly under parentNode wins over one inside a subfolder.
            if ( parentNode == null )
            {
                return null;
            }
            foreach ( TreeNode childNode in parentNode.Nodes )
            {
                Map mapToCompare = childNode.Tag as Map;
                if ( mapToCompare == null )
                {
                    continue;
                }
                if ( map.Id == mapToCompare.Id )
                {
                    return childNode;
                }
            }
            foreach ( TreeNode childNode in parentNode.Nodes )
            {
                if ( childNode.Tag is MapFolder)
                {
                    TreeNode toCompare = MapNodeFind ( childNode, map );
                    if ( toCompare != null )
                    {
                        return toCompare;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Search for the map node given by id.
        /// </summary>
        private TreeNode MapNodeFind(int mapId, TreeNode node)
        {
            // Pre-order depth-first search through every child whatever its Tag type; a negative
            // id returns null at once.
            if ( mapId < 0 )
            {
                return null;
            }
            if ( node == null )
            {
                return null;
            }
            Map mapToCompare = node.Tag as Map;
            if ( mapToCompare != null && mapToCompare.Id == mapId)
            {
                return node;
            }

            foreach ( TreeNode childNode in node.Nodes )
            {
                TreeNode toCompare = MapNodeFind ( mapId, childNode );
                if ( toCompare != null )
                {
                    return toCompare;
                }
            }

            return null;
        }

        /// <summary>
        /// Add the maps node to the server in the tree view.
        /// This will not refresh the xml from the server.
        /// </summary>
		public TreeNode MapsNodeAdd()
        {
			// Each call creates a fresh root maps node and stores it in treeNodeMaps, so the map
			// and folder methods afterwards work under this new node. It hangs under
			// TreeNodeServer when one exists and otherwise at the top level of the tree.
			string title = CoordinatorText.GetText(TextId.MapsFoldernodeTitle);
			treeNodeMaps = new TreeNode( title, 33, 33 );
            treeNodeMaps.ToolTipText = title;

            if ( TreeNodeServer != null)
            {
                TreeNodeServer.Nodes.Add ( treeNodeMaps );
            }
            else
            {
                treeView.Nodes.Add ( treeNodeMaps );
            }

            return treeNodeMaps;
        }

        private void toolStripMenuItemMap_DeleteMap_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }

            // The selected node is handed to MapRemove subscribers; the tree itself is not changed
            // here.
            FireMapRemove ( treeView.SelectedNode );
        }

        private void toolStripMenuItemMap_RenameMap_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }

            Map map = treeView.SelectedNode.Tag as Map;

            // Label editing is turned on only when a MapTitleEditingAllowed subscriber returns
            // true, and it stays off when there are none. The flag remains set on the tree view
            // after this handler returns.
            treeView.LabelEdit = FireMapTitleEditingAllowed ( treeView.SelectedNode, map );

            if ( treeView.LabelEdit == false )
            {
                return;
            }

            treeView.SelectedNode.BeginEdit();
        }

        private void toolStripMenuItemMap_ConfigureMap_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }
            FireMapConfigureMap ( treeView.SelectedNode );
        }

        private void ToolStripMenuItemDeleteMaps_Click(object sender, EventArgs e)
        {
            string caption = CoordinatorText.GetText(TextId.MapsDeleteCaption);
            // Nothing is deleted unless the user answers Yes.
            if ( MessageBox.Show ( CoordinatorText.GetText(TextId.MapsDeleteQuestion), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes )
            {
                return;
            }

            // The selection is copied to an array first, so removing nodes during the loop can't
            // change what is being enumerated. Each map is deleted through the coordinator's
            // navigator rather than through this control directly.
            TreeNode[] selectedNodes = SelectedNodes.ToArray ();
            foreach ( TreeNode node in selectedNodes )
            {
                if ( node == null )
                {
                    continue;
                }
                Builder.CoordinatorNavigator.MapDelete ( node.Tag as Map );
            }
        }

        /// <summary>
        /// Return the events fired for map nodes.
        /// </summary>
        public event Navigator.NodeMapHandler MapDoubleClicked;
        /// <summary>
        /// Each Fire helper checks for subscribers and returns without calling when there are none.
        /// In that case the bool helpers return false and FireMapTitleEdited returns the proposed
        /// name unchanged.
        /// </summary>
        private void FireMapDoubleClicked(TreeNode node, Map map)
        {
            if ( MapDoubleClicked == null )
            {
                return;
            }
            MapDoubleClicked ( node, map );
        }

        public event Navigator.NodeMapHandler MapNodeSelected;
        private void FireNodeSelectedMap ( TreeNode node, Map map )
        {
            if ( MapNodeSelected == null )
            {
                return;
            }
            MapNodeSelected ( node, map );
        }

        public event Navigator.NodeHandler MapsAddMap;
        private void FireMapsAddMap(TreeNode node)
        {
            if ( MapsAddMap == null )
            {
                return;
            }
            MapsAddMap ( node );
        }

        public event Navigator.NodeHandler MapFolderAddMap;
        private void FireMapFolderAddMap(TreeNode node)
        {
            if ( MapFolderAddMap == null )
            {
                return;
            }
            MapFolderAddMap ( node );
        }

        public event Navigator.NodeHandler MapRemove;
        private void FireMapRemove(TreeNode node)
        {
            if ( MapRemove == null )
            {
                return;
            }
            MapRemove ( node );
        }

        public event Navigator.BoolNodeMapHandler MapTitleEditingAllowed;
        private bool FireMapTitleEditingAllowed(TreeNode node, Map map)
        {
            if ( MapTitleEditingAllowed == null )
            {
                return false;
            }
            // With several handlers attached, the value returned by the last one decides.
            return MapTitleEditingAllowed ( node, map );
        }

        public event Navigator.BoolNodeMapHandler MapRearrangingAllowed;
        private bool FireMapRearrangingAllowed(TreeNode node, Map map)
        {
            if ( MapRearrangingAllowed == null )
            {
                return false;
            }
            return MapRearrangingAllowed ( node, map );
        }

        public event Navigator.NodeHandler MapConfigureMap;
        private void FireMapConfigureMap(TreeNode node)
        {
            if ( MapConfigureMap == null )
            {
                return;
            }
            MapConfigureMap ( node );
        }

        public event Navigator.NodeMapHandler MapMoved;
        private void FireMapMoved(TreeNode node, Map map)
        {
            if ( MapMoved == null )
            {
                return;
            }

            MapMoved ( node, map );
        }

        public event Navigator.RenameMapHandler MapTitleEdited;
        private string FireMapTitleEdited(TreeNode node, Map map, string newName)
        {
            if ( MapTitleEdited == null )
            {
                return newName;
            }

            // With a subscriber, the title used is whatever the handler returns, which may differ
            // from newName.
            return MapTitleEdited ( node, map, newName );
        }

        public event OutputTriggerHandler MapMarkerAlarmStatusUpdate;
        public void FireMapMarkerAlarmStatusUpdate ( Device device, DigitalOutput output )
        {
            if ( MapMarkerAlarmStatusUpdate == null )
            {
                return;
            }
            // Unlike the other Fire helpers this one is public, so code outside the control can
            // raise the alarm status update.
            MapMarkerAlarmStatusUpdate ( device, output );
        }
        #endregion

        #region Folder Methods

        /// <summary>
        /// Delete the MapFolder node given.
        /// </summary>
        /// <param name="folder"></param>
        public void MapFolderDelete( MapFolder folder)
        {
            // A null folder is ignored. Otherwise the node is found by id and removed through the
            // node overload, which ignores a folder that isn't in the tree.
            if ( folder == null )
            {
                return;
            }

            var node = MapFolderNodeFind ( folder.Id );

            MapFolderDelete ( node );
        }

        /// <summary>
        /// Remove the folder for the map folder given.
        /// </summary>
        /// <param name="node"></param>
        public void MapFolderDelete(TreeNode node)
        {
            // Null, non-folder and parentless nodes are left alone; removing a folder node takes
            // its whole subtree with it.
            if ( node == null )
            {
                return;
            }
            if ( IsMapFolderNode ( node ) == false )
            {
                return;
            }

            if ( node.Parent == null )
            {
                return;
            }

            node.Parent.Nodes.Remove ( node );
        }

        /// <summary>
        /// Find the map folder in the tree and update it.
        /// </summary>
        /// <param name="folder"></param>
        public void MapFolderUpdate ( MapFolder folder )
        {
            if ( folder == null )
            {
                return;
            }

            // Only folders already in the tree are updated; a folder that isn't found is ignored.
            TreeNode node = MapFolderNodeFind ( folder.Id );
            
            if ( node == null )
            {
                return;
            }

            // Refresh images for the node
            int imageIndex = 18;

            // The title and folder image 18 are reapplied every time, even when the parent stays
            // the same.
            node.Text = folder.Title;
            node.ImageIndex = imageIndex;
            node.SelectedImageIndex = imageIndex;


            // Two cases mean the folder is already under the right parent: it has no parent and
            // sits under the root maps node, or its parent is the very same object as the parent
            // node's Tag. The second test compares references, so a different MapFolder instance
            // with the same id still leads to a move.
            if ( folder.Parent == null && node.Parent == treeNodeMaps )
            {
                return; // no change
            }
            if ( folder.Parent != null && (object)folder.Parent == node.Parent.Tag as MapFolder )
            {
                return;  // no change
            }

            // remove and put back in the directory


            TreeNode parentNode = folder.Parent == null ? treeNodeMaps : MapFolderNodeFind ( folder.Parent.Id );
            // When the target parent folder isn't in the tree, the method returns before
            // detaching, so the node stays where it was.
            if ( parentNode == null )
            {
                return;
            }

            // The node is detached before GetIndexOf runs, so it can't match itself by id. It then
            // goes before the first map of the new parent, or at the end.
            node.Parent.Nodes.Remove ( node );
            int index = GetIndexOf ( parentNode, folder );
            if ( index < 0 )
            {
                parentNode.Nodes.Add ( node );
            }
            else
            {
                parentNode.Nodes.Insert ( index, node );
            }
        }

        /// <summary>
        /// Search for the map node in the folder given by id.
        /// </summary>
        public TreeNode MapFolderNodeFind(int mapFolderId)
        {
            // Depth-first search from the root maps node; the result is null when that root hasn't
            // been created or the id is absent.
            return MapFolderNodeFind ( mapFolderId, treeNodeMaps );
        }

        /// <summary>
        /// Search for the map node in the folder given by id starting at the node given.
        /// </summary>
        private TreeNode MapFolderNodeFind(int mapFolderId, TreeNode node)
        {
            // Pre-order: the node itself is tested first, then each child subtree in turn, so the
            // first folder with the id in that order is returned.
            if ( node == null )
            {
                return null;
            }
            MapFolder toCompare = node.Tag as MapFolder;
            if ( toCompare != null && toCompare.Id == mapFolderId )
            {
                return node;
            }
            foreach ( TreeNode childNode in node.Nodes )
            {
                TreeNode found = MapFolderNodeFind ( mapFolderId, childNode );
                if ( found != null )
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Add the mapfolder node to the tree.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="mapFolder"></param>
		public TreeNode MapFolderAdd( TreeNode parentNode, MapFolder mapFolder)
        {
            // A null parent means the root maps node. The new node uses image 18 and its Tag is
            // the folder; GetIndexOf places it before the first map or at the end.
            if ( parentNode == null )
            {
                parentNode = treeNodeMaps;
            }
            TreeNode node = new TreeNode ( mapFolder.Title, 18, 18 );
            node.Tag = mapFolder;

            int index = GetIndexOf ( parentNode, mapFolder );
            if ( index < 0 )
            {
                parentNode.Nodes.Add ( node );
            }
            else
            {
                parentNode.Nodes.Insert ( index, node );
            }
            return node;
        }

        /// <summary>
        /// Check to see if the map folder is already in the tree.
        /// </summary>

        public bool ContainsMapFolder ( MapFolder mapFolder )
        {
            // Nodes whose Tag isn't a MapFolder are skipped; matching is by id.
            foreach ( TreeNode node in AllNodesMapFolder )
            {
                MapFolder toCompare = node.Tag as MapFolder;
                if ( toCompare == null )
                {
                    continue;
                }
                if ( toCompare.Id == mapFolder.Id )
                {
                    return true;
                }
            }
            return false;
        }

        #region Event Handler Calls

        private void toolStripMenuItemMaps_AddMap_Click(object sender, EventArgs e)
        {
            // These handlers all act on treeView.SelectedNode and only raise events; a click with
            // no selected node does nothing.
            if ( treeView.SelectedNode == null )
            {
                return;
            }
            FireMapsAddMap ( treeView.SelectedNode );
        }
       private void toolStripMenuItemMaps_AddFolder_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }
            FireMapsAddFolder ( treeView.SelectedNode );
        }

        private void toolStripMenuItemMapFolder_AddMap_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }
            FireMapFolderAddMap ( treeView.SelectedNode );
        }

        private void toolStripMenuItemMapFolder_AddFolder_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }
            FireMapFolderAddFolder ( treeView.SelectedNode );
        }

        private void toolStripMenuItemMapFolder_DeleteFolder_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }
            FireMapFolderRemove ( treeView.SelectedNode );
        }

        private void mapsFoldersToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            // The whole selection is passed on as it stands; an empty selection raises nothing.
            if ( SelectedNodes.Count == 0 )
            {
                return;
            }
            FireMapFoldersRemove ( SelectedNodes );
        }
        private void toolStripMenuItemMapFolder_RenameFolder_Click(object sender, EventArgs e)
        {
            if ( treeView.SelectedNode == null )
            {
                return;
            }

            MapFolder folder = treeView.SelectedNode.Tag as MapFolder;

            // As with map renaming, the subscriber's answer both gates the edit and sets
            // treeView.LabelEdit, which stays set after the handler returns.
            treeView.LabelEdit = FireMapFolderTitleEditingAllowed ( treeView.SelectedNode, folder );

            if ( treeView.LabelEdit == false )
            {
                return;
            }

            treeView.SelectedNode.BeginEdit();
        }

        #endregion

        #endregion
    }
}
