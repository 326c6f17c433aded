using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;


namespace FenvoBex.TruNav.Client
{
	using Server = FenvoBex.TruNav.Common.Server;
	public partial class Navigator : UserControl
	{

		/// <summary>
		/// The item has been drag-dropped.
		///   The source is stored in e.Data.
		///   Validate in DragDrop so that it can be disallowed here.
		///   Validate in DragOver so the user gets some visual indication ahead of time.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TreeView_DragDrop(object sender, DragEventArgs e)
		{

			// Source types must be standardized in order for this to work.
			//   e.Effect (appears to be) distinct per TreeView control.


			if (e.Data.GetDataPresent(typeof(DeviceFolder).FullName))
			{
				// Folder formats are tested before their item formats, and only the first format
				// present is handled. A payload carrying several formats is moved as one kind
				// only.
				MoveDeviceFolderNode(e);
			}


			else if (e.Data.GetDataPresent(typeof(Device).FullName))
			{
				MoveDeviceNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(MapFolder).FullName))
			{
				MoveMapFolderNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(Map).FullName))
			{
				MoveMapNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(WebsiteFolder).FullName))
			{
				MoveWebsiteFolderNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(Website).FullName))
			{
				MoveWebsiteNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(AccessControlPanelFolder).FullName))
			{
				MoveAccessControlPanelFolderNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(AccessControlPanel).FullName))
			{
				MoveAccessControlPanelNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(LogicalViewFolder).FullName))
			{
				MoveLogicalViewFolderNode(e);
			}
			else if (e.Data.GetDataPresent(typeof(LogicalView).FullName))
			{
				MoveLogicalViewNode(e);
			}

			return;
		}

		/// <summary>
		/// Validate which node can currently be a drop target.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="targetNode"></param>
		private void DragOverFolder(DragEventArgs e, TreeNode targetNode)
		{

			// The source is the navigator's selected node, not the drag data. A drag is assumed to
			// start from the current selection.
			TreeNode sourceNode = Builder.Navigator.SelectedNode;

			if (sourceNode == null)
			{
				// Leaving here keeps whatever e.Effect already held, unlike the refusals below,
				// which set None.
				return;
			}

			if (sourceNode == targetNode)
			{
				return;
			}

			// Walks up from the target. This is true when the target is the source itself or lies
			// anywhere beneath it, so dropping a folder into its own subtree is refused.
			if (IsChildNodeOf(targetNode, sourceNode))
			{  // Can't drop a node onto a target which would introduce recursion.

				e.Effect = DragDropEffects.None;
				return;
			}

			if (NodeContainsChildWithSameName(targetNode, sourceNode))
			{  // Can't move a node to a target which already contains a node with the same name.

				e.Effect = DragDropEffects.None;
				return;
			}

			if (NodeContains(sourceNode, targetNode))
			{  // Don't actually want this because windows explorer allows it.

				e.Effect = DragDropEffects.None;
				return;
			}

			// This only checks that the target is some kind of drop area. Whether it fits the
			// dragged type is decided again in the matching Move handler at drop time.
			if (IsDeviceFolderNode(targetNode) ||
				IsDevicesNode(targetNode) ||
				IsMapFolderNode(targetNode) ||
				IsMapNode(targetNode) ||
				IsMapsNode(targetNode) ||
				IsWebsiteFolderNode(targetNode) ||
				IsWebsiteNode(targetNode) ||
				IsWebSitesNode(targetNode) ||
				IsAccessControlPanelsNode(targetNode) ||
				IsAccessControlPanelFolderNode(targetNode) ||
				IsAccessControlPanelNode(targetNode) ||
				IsLogicalViewsNode(targetNode) ||
				IsLogicalViewFolderNode(targetNode) ||
				IsLogicalViewNode(targetNode))
			{
				e.Effect = DragDropEffects.Move;

				return;
			}


			e.Effect = DragDropEffects.None;
		}


		private void AutoScrollOnItemDrag(Control control)
		{

			// Scrolls while the cursor is within 20 pixels of an edge. For example, with Height
			// 300, p.Y 285 gives 305 > 300 and scrolls with false, while p.Y 10 scrolls with true.
			Point p = control.PointToClient(Cursor.Position);
			if ((p.Y + 20) > control.Height)
			{
				Win32.VerticalScroll(control.Handle, false);
			}
			else if (p.Y < 20)
			{
				Win32.VerticalScroll(control.Handle, true);
			}
		}


		/// <summary>
		/// Looks at direct children only and compares by reference, not by text.
		/// </summary>
		private bool NodeContains(TreeNode node, TreeNode potentialChildNode)
		{

			if (node.Nodes.Count == 0)
			{
				return false;
			}
			if (potentialChildNode == null)
			{
				return false;
			}
			foreach (TreeNode subNode in node.Nodes)
			{
				if (subNode == potentialChildNode)
				{
					return true;
				}
			}
			return false;
		}


		private bool NodeContainsChildWithSameName(TreeNode parentNode, TreeNode potentialChildNode)
		{


			if (parentNode.Nodes.Count == 0)
			{
				return false;
			}
			if (potentialChildNode == null)
			{
				return false;
			}
			foreach (TreeNode subNode in parentNode.Nodes)
			{
				// The source itself is skipped, so a node is not blocked by its own name when the
				// target is its current parent.
				if (subNode == potentialChildNode)
				{ // ignore if matches to self
					continue;
				}
				// Exact string equality, so names differing only in case are treated as different.
				if (subNode.Text == potentialChildNode.Text)
				{
					return true;
				}
			}
			return false;
		}


		private void MoveDeviceFolderNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(DeviceFolder).FullName))
			{
				return;
			}


			if (SelectedNode == null)
			{
				return;
			}

			DeviceFolder sourceDeviceFolder = DeviceFolderGet(SelectedNode);

			if (sourceDeviceFolder == null)
			{
				return;
			}


			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);


			if (!IsDeviceFolderNode(targetNode) &&
				!IsDevicesNode(targetNode))
			{    // Dropped onto a node that can not accept this type.

				return;
			}


			// The dragged folder from the data object, not the folder at the target node, is what
			// listeners are asked about.
			DeviceFolder targetFolder = e.Data.GetData(typeof(DeviceFolder).FullName) as DeviceFolder;
			if (!FireDeviceFolderRearrangingAllowed(targetNode, targetFolder))
			{
				return;
			}


			TreeNode sourceNode = Builder.Navigator.SelectedNode;
			TreeNode parent = sourceNode.Parent;

			// Dropping onto the current parent is a no-op and raises no events.
			if (parent == targetNode)
			{  // selected DeviceFolder alerady belongs to this DeviceFolder

				return;
			}


			if (targetNode == sourceNode)
			{  // User (likely) intended move from selected DeviceFolder into self

				return;
			}


			// Actually move the source selected node.
			parent.Nodes.Remove(sourceNode);

			// The node was detached before this line because a TreeNode cannot sit in two
			// collections at once. The index is therefore taken among the remaining siblings only.
			int indexOf = GetIndexOf(targetNode, sourceDeviceFolder);
			// A negative index means no position was found, so the node goes to the end.
			if (indexOf < 0)
			{
				targetNode.Nodes.Add(sourceNode);
			}
			else
			{
				targetNode.Nodes.Insert(indexOf, sourceNode);
			}

			targetNode.Expand();


			// Sync the data model with the tree node.
			DeviceFolder sourceFolder = sourceNode.Tag as DeviceFolder;
			DeviceFolder newParent = DeviceFolderGet(targetNode);

			sourceFolder.Parent = newParent;

			// Raised only after both the tree and the model reflect the new parent.
			FireDeviceFolderMoved(sourceNode, sourceFolder);
		}


		private void MoveDeviceNode(TreeNode sourceNode, TreeNode newParentNode)
		{

			if (sourceNode == null)
			{
				return;
			}


			if (!IsDevicesNode(newParentNode) &&
				!IsDeviceFolderNode(newParentNode)
			   )
			{
				return;
			}


			Device sourceDevice = sourceNode.Tag as Device;

			if (!FireDeviceRearrangingAllowed(newParentNode, sourceDevice))
			{
				return;
			}


			TreeNode parent = sourceNode.Parent;
			// Per node, a device already under the target is left alone and fires no events.
			if (parent == newParentNode)
			{
				return;
			}


			// Move the source node.
			parent.Nodes.Remove(sourceNode);

			int indexOf = DeviceIndexOfGet(newParentNode, sourceDevice.Title);
			if (indexOf < 0)
			{
				newParentNode.Nodes.Add(sourceNode);
			}
			else
			{
				newParentNode.Nodes.Insert(indexOf, sourceNode);
			}
			newParentNode.Expand();


			// Sync the data model with the tree node.
			DeviceFolder newParentDeviceFolder = newParentNode.Tag as DeviceFolder;
			// A parent whose Tag is not a DeviceFolder gives -1. The Devices root is such a
			// parent, since DevicesNodeAdd never sets its Tag, and -1 is also the Id that root's
			// folder is built with.
			sourceDevice.ParentFolderId = (newParentDeviceFolder == null) ? -1 : newParentDeviceFolder.Id;


			FireDeviceMoved(sourceNode, sourceDevice);
		}

		private void MoveDeviceNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(Device).FullName))
			{
				return;
			}


			if (SelectedNode == null)
			{
				return;
			}

			// Copied out first so the moves below never iterate over SelectedNodes itself.
			var sourceNodesList = new ArrayList();
			for (int i = 0; i < SelectedNodes.Count; i++)
			{
				sourceNodesList.Add(SelectedNodes[i]);
			}

			// An empty multi-selection falls back to the single focused node.
			if (sourceNodesList.Count == 0)
			{
				sourceNodesList.Add(SelectedNode);
			}

			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);

			// A camera drop climbs to its device, and the next check climbs from a device to its
			// folder. A camera under a device therefore lands in that device's folder.
			if (IsCameraNode(targetNode))
			{
				targetNode = targetNode.Parent;
			}

			if (IsDeviceNode(targetNode))
			{
				targetNode = targetNode.Parent;
			}
			// Make sure the Node being dropped onto can accept this type.

			if (!IsDevicesNode(targetNode) &&
				!IsDeviceFolderNode(targetNode)
			   )
			{
				return;
			}


			// Each node is checked on its own inside MoveDeviceNode. A refused or already-placed
			// device is skipped, and the rest still move.
			for (int i = 0; i < sourceNodesList.Count; i++)
			{
				TreeNode selectedNode = (TreeNode)sourceNodesList[i];
				// Actually move the source node.
				MoveDeviceNode(selectedNode, targetNode);
			}

		}


		private void MoveMapFolderNode(DragEventArgs e)
		{

			if (!e.Data.GetDataPresent(typeof(MapFolder).FullName))
			{
				return;
			}


			if (SelectedNode == null)
			{
				return;
			}

			MapFolder sourceMapFolder = SelectedNode.Tag as MapFolder;

			if (sourceMapFolder == null)
			{
				return;
			}


			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);


			if (!IsMapFolderNode(targetNode) &&
				!IsMapsNode(targetNode))
			{    // Dropped onto a node that can not accept this type.

				return;
			}



			MapFolder targetMapFolder = e.Data.GetData(typeof(MapFolder).FullName) as MapFolder;
			if (!FireMapFolderRearrangingAllowed(targetNode, targetMapFolder))
			{
				return;
			}


			TreeNode sourceNode = Builder.Navigator.SelectedNode;
			TreeNode parent = sourceNode.Parent;


			if (parent == targetNode)
			{  // selected MapFolder alerady belongs to this MapFolder

				return;
			}


			if (targetNode == sourceNode)
			{  // User (likely) intended move from selected MapFolder into self

				return;
			}


			// Actually move the source selected node.
			parent.Nodes.Remove(sourceNode);

			int indexOf = GetIndexOf(targetNode, sourceMapFolder);
			if (indexOf < 0)
			{
				targetNode.Nodes.Add(sourceNode);
			}
			else
			{
				targetNode.Nodes.Insert(indexOf, sourceNode);
			}

			targetNode.Expand();


			// Sync the data model with the tree node.
			MapFolder folder = sourceNode.Tag as MapFolder;
			// Moving to the Maps root leaves Parent null for the same reason.
			folder.Parent = targetNode.Tag as MapFolder;

			FireMapFolderMoved(sourceNode, folder);
		}

		private void MoveMapNode(DragEventArgs e)
		{

			if (!e.Data.GetDataPresent(typeof(Map).FullName))
			{
				return;
			}


			if (SelectedNode == null)
			{
				return;
			}


			TreeNode[] selectedNodes = SelectedNodes.ToArray();


			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);

			if (IsMapNode(targetNode))
			{    // Dropped onto a node that could accept this type but is not its direct parent.
				targetNode = targetNode.Parent;
			}
			if (!IsMapFolderNode(targetNode) &&
				!IsMapsNode(targetNode))
			{    // Dropped onto a node that can not accept this type (directly).

				return;
			}


			// Only the focused node's parent is compared and then used for removal. The selected
			// maps are expected to share that parent.
			TreeNode parent = Builder.Navigator.SelectedNode.Parent;
			if (parent == targetNode)
			{  // selected Map alerady belongs to this MapFolder

				return;
			}


			// Actually move the source selected node.
			foreach (TreeNode selectedNode in selectedNodes)
			{
				Map map = selectedNode.Tag as Map;
				// A refusal ends the whole loop. Maps earlier in the selection have already moved
				// and stay moved.
				if (!FireMapRearrangingAllowed(targetNode, map))
				{
					return;
				}

				parent.Nodes.Remove(selectedNode);
				MoveMapNode(selectedNode, targetNode);
			} // foreach
		}


		/// <summary>
		/// Expects sourceNode to be detached already. The caller removes it from its old parent
		/// first.
		/// </summary>
		private void MoveMapNode(TreeNode sourceNode, TreeNode newParentNode)
		{
			// Actually move the source selected node.


			// Sync the data model with the tree node.
			Map sourceMap = sourceNode.Tag as Map;

			int indexOf = GetIndexOf(newParentNode, sourceMap.Title);
			if (indexOf < 0)
			{
				newParentNode.Nodes.Add(sourceNode);
			}
			else
			{
				newParentNode.Nodes.Insert(indexOf, sourceNode);
			}

			newParentNode.Expand();

			// The Maps root has no MapFolder tag, so a map dropped there gets a null Parent.
			MapFolder folder = newParentNode.Tag as MapFolder;
			sourceMap.Parent = folder;

			FireMapMoved(sourceNode, sourceMap);
		}


		private void MoveWebsiteFolderNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(WebsiteFolder).FullName))
			{
				return;
			}


			if (SelectedNode == null)
			{
				return;
			}


			// Only a node tagged as a WebsiteFolder can be moved by this handler.
			WebsiteFolder sourceWebsiteFolder = SelectedNode.Tag as WebsiteFolder;

			if (sourceWebsiteFolder == null)
			{
				return;
			}


			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);


			if (!IsWebsiteFolderNode(targetNode) &&
				!IsWebSitesNode(targetNode))
			{    // Dropped onto a node that can not accept this type.

				return;
			}



			WebsiteFolder targetWebsiteFolder = e.Data.GetData(typeof(WebsiteFolder).FullName) as WebsiteFolder;
			if (!FireWebsiteFolderRearrangingAllowed(targetNode, targetWebsiteFolder))
			{
				return;
			}


			TreeNode sourceNode = Builder.Navigator.SelectedNode;
			TreeNode parent = sourceNode.Parent;

			if (parent == targetNode)
			{  // selected WebsiteFolder alerady belongs to this WebsiteFolder

				return;
			}


			if (targetNode == sourceNode)
			{  // User (likely) intended move from selected WebsiteFolder into self

				return;
			}


			// Actually move the source selected node.
			parent.Nodes.Remove(sourceNode);

			int indexOf = GetIndexOf(targetNode, sourceWebsiteFolder);
			if (indexOf < 0)
			{
				targetNode.Nodes.Add(sourceNode);
			}
			else
			{
				targetNode.Nodes.Insert(indexOf, sourceNode);
			}

			targetNode.Expand();


			// Sync the data model with the tree node.
			WebsiteFolder folder = sourceNode.Tag as WebsiteFolder;
			folder.Parent = targetNode.Tag as WebsiteFolder;

			FireWebsiteFolderMoved(sourceNode, folder);
		}

		private void MoveWebsiteNode(DragEventArgs e)
		{

			if (!e.Data.GetDataPresent(typeof(Website).FullName))
			{
				return;
			}


			if (SelectedNode == null)
			{
				return;
			}

			TreeNode[] selectedNodes = SelectedNodes.ToArray();


			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);

			// A drop on a website node is redirected to the folder that holds it.
			if (IsWebsiteNode(targetNode))
			{    // Dropped onto a node that could accept this type but is not its direct parent.
				targetNode = targetNode.Parent;
			}
			if (!IsWebsiteFolderNode(targetNode) &&
				!IsWebSitesNode(targetNode))
			{    // Dropped onto a node that can not accept this type (directly).

				return;
			}

			Website website = e.Data.GetData(typeof(Website).FullName) as Website;
			TreeNode parent = SelectedNode.Parent;
			if (parent == targetNode)
			{  // selected Website already belongs to this WebsiteFolder

				return;
			}

			// Actually move the source selected node.

			foreach (TreeNode selectedNode in selectedNodes)
			{
				Website sourceWebsite = selectedNode.Tag as Website;
				if (!FireWebsiteRearrangingAllowed(targetNode, sourceWebsite))
				{
					return;
				}


				// Detached before inserting, for the same single-parent reason as the folder
				// moves.
				parent.Nodes.Remove(selectedNode);

				int indexOf = GetIndexOf(targetNode, sourceWebsite.Title);
				if (indexOf < 0)
				{
					targetNode.Nodes.Add(selectedNode);
				}
				else
				{
					targetNode.Nodes.Insert(indexOf, selectedNode);
				}

				targetNode.Expand();


				// Sync the data model with the tree node.
				WebsiteFolder folder = targetNode.Tag as WebsiteFolder;
				// The Websites root has no WebsiteFolder tag, so a website dropped there gets a
				// null Parent.
				sourceWebsite.Parent = folder;

				FireWebsiteMoved(selectedNode, sourceWebsite);

			} // foreach

		}

		private void MoveAccessControlPanelFolderNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(AccessControlPanelFolder).FullName))
			{
				return;
			}
			if (SelectedNode == null)
			{
				return;
			}

			AccessControlPanelFolder sourceAccessControlPanelFolder = SelectedNode.Tag as AccessControlPanelFolder;

			if (sourceAccessControlPanelFolder == null)
			{
				return;
			}

			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);


			if (!IsAccessControlPanelFolderNode(targetNode) && !IsAccessControlPanelsNode(targetNode))
			{    // Dropped onto a node that can not accept this type.
				return;
			}

			AccessControlPanelFolder targetAccessControlPanelFolder = e.Data.GetData(typeof(AccessControlPanelFolder).FullName) as AccessControlPanelFolder;
			if (!FireAccessControlPanelFolderRearrangingAllowed(targetNode, targetAccessControlPanelFolder))
			{
				return;
			}

			TreeNode sourceNode = Builder.Navigator.SelectedNode;
			TreeNode parent = sourceNode.Parent;

			if (parent == targetNode)
			{  // selected AccessControlPanelFolder already belongs to this AccessControlPanelFolder
				return;
			}


			if (targetNode == sourceNode)
			{  // User (likely) intended move from selected AccessControlPanelFolder into self

				return;
			}


			// Actually move the source selected node.
			parent.Nodes.Remove(sourceNode);

			int indexOf = GetIndexOf(targetNode, sourceAccessControlPanelFolder);
			if (indexOf < 0)
			{
				targetNode.Nodes.Add(sourceNode);
			}
			else
			{
				targetNode.Nodes.Insert(indexOf, sourceNode);
			}

			targetNode.Expand();


			// Sync the data model with the tree node.
			AccessControlPanelFolder folder = sourceNode.Tag as AccessControlPanelFolder;
			folder.Parent = targetNode.Tag as AccessControlPanelFolder;

			FireAccessControlPanelFolderMoved(sourceNode, folder);
		}

		private void MoveAccessControlPanelNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(AccessControlPanel).FullName))
			{
				return;
			}

			if (SelectedNode == null)
			{
				return;
			}

			TreeNode[] selectedNodes = SelectedNodes.ToArray();

			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);

			if (IsAccessControlPanelNode(targetNode))
			{    // Dropped onto a node that could accept this type but is not its direct parent.
				targetNode = targetNode.Parent;
			}

			if (!IsAccessControlPanelFolderNode(targetNode) && !IsAccessControlPanelsNode(targetNode))
			{    // Dropped onto a node that can not accept this type (directly).

				return;
			}

			TreeNode parent = SelectedNode.Parent;
			if (parent == targetNode)
			{  // selected AccessControlPanel already belongs to this AccessControlPanelFolder

				return;
			}


			// Actually move the source selected node.
			AccessControlPanelFolder sourceFolder = parent.Tag as AccessControlPanelFolder;
			foreach (TreeNode selectedNode in selectedNodes)
			{
				AccessControlPanel panel = selectedNode.Tag as AccessControlPanel;
				if (!FireAccessControlPanelRearrangingAllowed(targetNode, panel))
				{
					return;
				}

				parent.Nodes.Remove(selectedNode);

				int indexOf = GetIndexOf(targetNode, panel.Title);
				if (indexOf < 0)
				{
					targetNode.Nodes.Add(selectedNode);
				}
				else
				{
					targetNode.Nodes.Insert(indexOf, selectedNode);
				}

				targetNode.Expand();

				// Sync the data model with the tree node.
				AccessControlPanelFolder folder = targetNode.Tag as AccessControlPanelFolder;
				// Both sides of the link are updated: the old folder's Panels, the new folder's
				// Panels and panel.Folder. At the root, folder is null, so only panel.Folder
				// changes, and it becomes null.
				if (sourceFolder != null)
				{
					sourceFolder.Panels.Remove(panel);
				}

				if (folder != null)
				{
					folder.Panels.Add(panel);
				}
				panel.Folder = folder;

				FireAccessControlPanelMoved(selectedNode, panel);
			} // foreach
		}

		private void MoveLogicalViewFolderNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(LogicalViewFolder).FullName))
			{
				return;
			}

			if (SelectedNode == null)
			{
				return;
			}

			LogicalViewFolder sourceLogicalViewFolder = SelectedNode.Tag as LogicalViewFolder;

			if (sourceLogicalViewFolder == null)
			{
				return;
			}

			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);

			if (!IsLogicalViewFolderNode(targetNode) && !IsLogicalViewsNode(targetNode))
			{    // Dropped onto a node that can not accept this type.
				return;
			}

			LogicalViewFolder targetLogicalViewFolder = e.Data.GetData(typeof(LogicalViewFolder).FullName) as LogicalViewFolder;
			if (!FireLogicalViewFolderRearrangingAllowed(targetNode, targetLogicalViewFolder))
			{
				return;
			}

			TreeNode sourceNode = Builder.Navigator.SelectedNode;
			TreeNode parent = sourceNode.Parent;

			if (parent == targetNode)
			{  // selected LogicalViewFolder already belongs to this LogicalViewFolder
				return;
			}


			if (targetNode == sourceNode)
			{   // User (likely) intended move from selected LogicalViewFolder into self
				return;
			}

			// Actually move the source selected node.
			parent.Nodes.Remove(sourceNode);

			int indexOf = GetIndexOf(targetNode, sourceLogicalViewFolder);
			if (indexOf < 0)
			{
				targetNode.Nodes.Add(sourceNode);
			}
			else
			{
				targetNode.Nodes.Insert(indexOf, sourceNode);
			}

			targetNode.Expand();


			// Sync the data model with the tree node.
			LogicalViewFolder folder = sourceNode.Tag as LogicalViewFolder;
			// Moving to the root leaves Parent null, because the root node's Tag is not a
			// LogicalViewFolder.
			folder.Parent = targetNode.Tag as LogicalViewFolder;

			FireLogicalViewFolderMoved(sourceNode, folder);
		}

		private void MoveLogicalViewNode(DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(LogicalView).FullName))
			{
				return;
			}

			if (SelectedNode == null)
			{
				return;
			}

			TreeNode[] selectedNodes = SelectedNodes.ToArray();

			Point clientP = this.PointToClient(new Point(e.X, e.Y));
			TreeNode targetNode = treeView.GetNodeAt(clientP);

			if (IsLogicalViewNode(targetNode))
			{    // Dropped onto a node that could accept this type but is not its direct parent.
				// A drop on a view is redirected to the folder that holds it.
				targetNode = targetNode.Parent;
			}
			if (!IsLogicalViewFolderNode(targetNode) && !IsLogicalViewsNode(targetNode))
			{    // Dropped onto a node that can not accept this type (directly).
				return;
			}

			TreeNode parent = SelectedNode.Parent;
			if (parent == targetNode)
			{  // selected LogicalView already belongs to this LogicalViewFolder
				return;
			}


			// Actually move the source selected node.
			foreach (TreeNode selectedNode in selectedNodes)
			{
				LogicalView logicalView = selectedNode.Tag as LogicalView;
				if (!FireLogicalViewRearrangingAllowed(targetNode, logicalView))
				{
					return;
				}
				// Detached before inserting, because a node cannot be in two collections.
				parent.Nodes.Remove(selectedNode);

				int indexOf = GetIndexOf(targetNode, logicalView.Title);
				if (indexOf < 0)
				{
					targetNode.Nodes.Add(selectedNode);
				}
				else
				{
					targetNode.Nodes.Insert(indexOf, selectedNode);
				}

				targetNode.Expand();


				// Sync the data model with the tree node.
				LogicalViewFolder folder = targetNode.Tag as LogicalViewFolder;
				// The root LogicalViews node has no LogicalViewFolder tag, so Parent becomes null
				// there.
				logicalView.Parent = folder;

				FireLogicalViewMoved(selectedNode, logicalView);
			} // foreach
		}

		/// <summary>
		/// Detect recursive operation.
		/// </summary>
		/// <param name="childNode"></param>
		/// <param name="node"></param>
		/// <returns></returns>
		private bool IsChildNodeOf(TreeNode childNode, TreeNode node)
		{
			// Recursion depth equals the target's depth in the tree. For root→A→B,
			// IsChildNodeOf(B, A) is true and IsChildNodeOf(A, B) is false.
			if (childNode == null)
			{
				return false;
			}
			if (childNode == node)
			{
				return true;
			}
			if (childNode.Parent == null)
			{
				return false;
			}
			return IsChildNodeOf(childNode.Parent, node);
		}


		#region Server

		public TreeNode AddServerNode(Server server)
		{
			int img = GetServerImageIndex(server);
			treeNodeServer = new TreeNode(CoordinatorText.GetText(TextId.Server), img, img);
			treeNodeServer.Tag = server;
			treeView.Nodes.Add(treeNodeServer);

			return treeNodeServer;
		}

		protected virtual int GetServerImageIndex(Server server)
		{
			// Virtual so derived navigators can pick other image indices. Synced servers get 24,
			// others 32.
			return server.IsSynced ? 24 : 32;
		}

		public void ExpandNodeServer(bool doExpand)
		{
			if (treeNodeServer == null)
			{
				return;
			}

			// Passing false never collapses the node; it only skips expanding.
			if (doExpand)
			{
				treeNodeServer.Expand();
			}
		}

		// server events

		public event NodeHandler NodeSelectedServer;
		/// <summary>
		/// With no subscribers the call does nothing. The other Fire methods follow the same rule.
		/// </summary>
		private void FireNodeSelectedServer(TreeNode node)
		{
			if (NodeSelectedServer == null)
			{
				return;
			}
			NodeSelectedServer(node);
		}

		public event NodeHandler ServerProperties;
		private void FireServerProperties(TreeNode node)
		{
			if (ServerProperties == null)
			{
				return;
			}
			ServerProperties(node);
		}

		public event NodeHandler ServerHealthDiagnostics;
		private void FireServerHealthDiagnostics(TreeNode node)
		{
			if (ServerHealthDiagnostics == null)
			{
				return;
			}
			ServerHealthDiagnostics(node);
		}

		public event NodeHandler ServerNotifications;
		private void FireServerNotifications(TreeNode node)
		{
			if (ServerNotifications == null)
			{
				return;
			}
			ServerNotifications(node);
		}

		public event NodeHandler ServerPolling;
		private void FireServerPolling(TreeNode node)
		{
			if (ServerPolling == null)
			{
				return;
			}
			ServerPolling(node);
		}

		public event NodeHandler ServerTasksBulkConfiguration;
		private void FireServerTasksBulkConfiguration(TreeNode node)
		{
			if (ServerTasksBulkConfiguration == null)
			{
				return;
			}
			ServerTasksBulkConfiguration(node);
		}

		public event NodeHandler ServerTasksBulkFirmwareUpload;
		private void FireServerTasksBulkFirmwareUpload(TreeNode node)
		{
			if (ServerTasksBulkFirmwareUpload == null)
			{
				return;
			}
			ServerTasksBulkFirmwareUpload(node);
		}

		public event NodeHandler ServerTasksDatabaseBackup;
		private void FireServerTasksDatabaseBackup(TreeNode node)
		{
			if (ServerTasksDatabaseBackup == null)
			{
				return;
			}
			ServerTasksDatabaseBackup(node);
		}

		public event NodeHandler ServerTasksDatabaseRestore;
		private void FireServerTasksDatabaseRestore(TreeNode node)
		{
			if (ServerTasksDatabaseRestore == null)
			{
				return;
			}
			ServerTasksDatabaseRestore(node);
		}

		public event NodeHandler ServerClientServer;
		private void FireServerClientServer(TreeNode node)
		{
			if (ServerClientServer == null)
			{
				return;
			}
			ServerClientServer(node);
		}

		public void UpdateServer()
		{
			if (treeNodeServer == null)
			{
				return;
			}

			// GetServerImageIndex dereferences its argument, so the server node's Tag must be a
			// Server.
			int img = GetServerImageIndex(treeNodeServer.Tag as Server);
			treeNodeServer.ImageIndex = img;
			treeNodeServer.SelectedImageIndex = img;
		}

		#endregion


		#region Devices


		public TreeNode DevicesNodeAdd()
		{
			var folder = new DeviceFolder();
			folder.Title = CoordinatorText.GetText(TextId.Devices);
			// The folder only supplies the title and is not attached as the node's Tag.
			folder.Id = -1;


			int img = DevicesImageIndexGet();
			treeNodeDevices = new TreeNode(folder.Title, img, img);

			// Call order matters. The Devices node goes under the server node only when
			// AddServerNode ran first, and otherwise it becomes a top-level node.
			if (treeNodeServer != null)
			{
				treeNodeServer.Nodes.Add(treeNodeDevices);
			}
			else
			{
				treeView.Nodes.Add(treeNodeDevices);
			}


			return treeNodeDevices;
		}

		protected virtual int DevicesImageIndexGet()
		{
			return ImageIndex.DeviceOnline;
		}


		public void DevicesExpandNode(bool doExpand)
		{
			if (treeNodeDevices == null)
			{
				return;
			}

			// Passing false never collapses the node.
			if (doExpand)
			{
				treeNodeDevices.Expand();
			}
		}


		#region Devices Folder Level Menu Events

		private void addFolderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FireDevicesAddFolder(treeView.SelectedNode);
		}

		private void addDeviceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FireDevicesAddDevice(treeView.SelectedNode);
		}

		private void showDiagnosticsDevicesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FireDevicesShowDiagnostics(treeView.SelectedNode);
		}

		private void openExportedVideoFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (treeView.SelectedNode == null)
			{
				return;
			}

			FireDevicesOpenExportedVideoFile(treeView.SelectedNode);
		}

		private void devicesTasksBulkConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
		{

			if (treeView.SelectedNode == null)
			{
				return;
			}

			// The devices menu raises the server task events, so the same listeners handle both
			// menus.
			FireServerTasksBulkConfiguration(treeView.SelectedNode);

		}

		private void devicesTasksBulkFirmwareUploadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (treeView.SelectedNode == null)
			{
				return;
			}

			FireServerTasksBulkFirmwareUpload(treeView.SelectedNode);
		}

		private void devicesDeviceManagementToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (treeView.SelectedNode == null)
			{
				return;
			}

			FireDevicesDeviceManagement(treeView.SelectedNode);
		}

		/// <summary>
		/// Remove selected devices
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolStripMenuItemDeleteDevices_Click(object sender, EventArgs e)
		{
			string title = CoordinatorText.GetText(TextId.Generic);

			// Any answer other than Yes, including closing the box, cancels the delete.
			if (MessageBox.Show(CoordinatorText.GetText(TextId.DeleteNavigatorNodesQuestion), title,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// The selection is captured first, so the loop works on a fixed list even if removals
			// change SelectedNodes.
			var _selectedNodes = new List<TreeNode>();
			for (int i = 0; i < SelectedNodes.Count; i++)
			{
				TreeNode selectedNode = SelectedNodes[i];
				_selectedNodes.Add(selectedNode);
			}

			for (int i = 0; i < _selectedNodes.Count; i++)
			{
				TreeNode selectedNode = _selectedNodes[i];
				if (selectedNode != null)
				{
					// One confirmation covers the whole selection, and each device is then removed
					// without a further prompt.
					Builder.CoordinatorNavigator.Navigator_DeviceRemoveSilently(selectedNode.Tag as Device);
				}
			}
		}


		#endregion

		#region Devices

		public event NodeHandler DevicesNodeSelected;
		private void FireDevicesNodeSelected(TreeNode node)
		{
			if (DevicesNodeSelected == null)
			{
				return;
			}

			DevicesNodeSelected(node);
		}

		public event NodeHandler DevicesAddFolder;
		private void FireDevicesAddFolder(TreeNode node)
		{
			if (DevicesAddFolder == null)
			{
				return;
			}

			DevicesAddFolder(node);
		}

		#endregion

		#endregion
	}
}
