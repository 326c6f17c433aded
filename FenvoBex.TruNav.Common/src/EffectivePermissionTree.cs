/*
 * Builds a user's or group's effective permissions for every node of the directory hierarchy: the
 * server root, device folders, devices and cameras, and the map, website and access control panel
 * folders with their items. Each node's list comes from its own declared list, its parent's
 * effective list and the group-aggregated list, and a flag set per node records where its values
 * came from. The constructor builds the declared and inherited trees and then runs
 * SetEffectivePermissions, which rebuilds _effectiveTree and _nodeIndicators from scratch. Every
 * public setter edits _declaredTree, the inheritance statuses or the priority and then recomputes,
 * so the effective view always follows the declared one. Load assembles an instance from stored
 * user or group data, and Save deletes the stored permission rows and writes the declared tree
 * back.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
	/// <summary>
	/// Keeps three views of the same hierarchy: the declared tree that Save persists, the group
	/// trees combined in _inheritedPermissions, and the computed effective tree. Readers use the
	/// effective tree and the indicators; writers go through the Set methods, which recompute both
	/// afterwards.
	/// </summary>
	public class EffectivePermissionTree
	{
		/// <summary>
		/// The single server node is always stored under id 0; AdjustNodeId maps any id passed with
		/// DirectoryNodeType.Server to this value.
		/// </summary>
		public const int SERVER_DEFAULT_ID = 0;

		/// <summary>
		/// Replaced by a new PermissionTree on each recompute, so a reference taken from
		/// EffectiveTree before a Set call no longer reflects the state after it.
		/// </summary>
		private PermissionTree _effectiveTree;
		public PermissionTree EffectiveTree
		{
			get { return _effectiveTree; }
		}

		/// <summary>
		/// Supplies the permission model setting and the data tables that are walked to find
		/// parents, children and root-level nodes.
		/// </summary>
		private CoordinatorDataStore _coordinatorDataStore;
        /// <summary>
        /// Holds the group trees, their priorities and the membership flag per group id; its
        /// AggregatePermissions gives the per-node list used when the user belongs to at least one
        /// group.
        /// </summary>
        private InheritedPermissionTree _inheritedPermissions;
        /// <summary>
        /// Built by the constructor with new PermissionTree(false, declaredTree); this is the only
        /// tree that Save writes back.
        /// </summary>
        private PermissionTree _declaredTree;
        /// <summary>
        /// Outer key is node type and inner key is node id; filled during each recompute for every
        /// node visited, so lookups on ids the walk never reached throw KeyNotFoundException.
        /// </summary>
        private Dictionary<DirectoryNodeType, Dictionary<int, NodePermissionIndicatorEnum>> _nodeIndicators;
        private int _declaredConnectionPriority;
        /// <summary>
        /// Derived only from _declaredConnectionPriority in SetEffectiveConnectionPriority; the
        /// group priorities play no part in it.
        /// </summary>
        private int _effectiveConnectionPriority;

        /// <summary>
        /// The three inherited dictionaries may be null, which is how Load(Group) builds a tree
        /// with no group inheritance.
        /// </summary>
        public EffectivePermissionTree(PermissionTree declaredTree, int declaredConnectionPriority,
                                            Dictionary<int, PermissionTree> inheritedPermissionTrees,
                                            Dictionary<int, int> inheritedConnectionPriorities,
                                            Dictionary<int, bool> inheritedStatuses,
                                            CoordinatorDataStore coordinatorDataStore)
		{
			_coordinatorDataStore = coordinatorDataStore;
            _inheritedPermissions = new InheritedPermissionTree(inheritedPermissionTrees, inheritedConnectionPriorities, inheritedStatuses, _coordinatorDataStore);
			_declaredTree = new PermissionTree(false, declaredTree);
			_declaredConnectionPriority = declaredConnectionPriority;
			// Runs last because it reads _inheritedPermissions and _declaredTree; run earlier, it
			// would meet null fields.
			SetEffectivePermissions();
		}


		/// <summary>
		/// Always has a value despite the nullable return type.
		/// </summary>
		public int? GetDeclaredConnectionPriority()
		{
			return _declaredConnectionPriority;
		}

		/// <summary>
		/// Returns the effective list, or null when the node is not in the effective tree. The id
		/// is not passed through AdjustNodeId here, so server lookups must use SERVER_DEFAULT_ID.
		/// </summary>
		public PermissionList GetDisplayPermissions(DirectoryNodeType nodeType, int nodeId)
		{
			PermissionList list = _effectiveTree.GetPermissionList(nodeType, nodeId);
			if (list == null)
				return null;
			return list;
		}

		public int GetEffectiveConnectionPriority()
		{
			return _effectiveConnectionPriority;
		}

		public Dictionary<int, bool> GetInheritanceStatuses()
		{
            return _inheritedPermissions.GetInheritanceStatuses();
		}

		public int? GetInheritedConnectionPriority()
		{
            return _inheritedPermissions.GetInheritedConnectionPriority();
		}

		/// <summary>
		/// True when the node itself carries Direct, false when only some descendant does
		/// (Children), null when neither is set. Example: a folder that grants nothing but holds a
		/// camera with an allowed permission gets Children, so this returns false. Throws when the
		/// id was never visited.
		/// </summary>
		public bool? GetNodeDeclarationIndicator(DirectoryNodeType nodeType, int nodeId)
		{
			nodeId = AdjustNodeId(nodeType, nodeId);

			NodePermissionIndicatorEnum indicator = _nodeIndicators[nodeType][nodeId];
			if ((indicator & NodePermissionIndicatorEnum.Direct) != 0)
				return true;
			if ((indicator & NodePermissionIndicatorEnum.Children) != 0)
				return false;
			return null;
		}

		/// <summary>
		/// Null when the node was not visited or group inheritance does not apply to it. Otherwise
		/// true when the node overrides the group values (Direct|Inherited) and false when it
		/// follows them (Inherited alone); the Children flag does not affect the answer.
		/// </summary>
		public bool? GetPermissionsOverrideStatus(DirectoryNodeType nodeType, int nodeId)
		{
			nodeId = AdjustNodeId(nodeType, nodeId);

			if (!_nodeIndicators[nodeType].ContainsKey(nodeId))
				return null;

			NodePermissionIndicatorEnum indicator = _nodeIndicators[nodeType][nodeId];
			if ((indicator & NodePermissionIndicatorEnum.Inherited) != 0)
				return ((indicator & NodePermissionIndicatorEnum.Direct) != 0);
			return null;
		}

		/// <summary>
		/// Only the priority is recomputed; the permission trees are left unchanged.
		/// </summary>
		public void SetDeclaredConnectionPriority(int connectionPriority)
		{
			_declaredConnectionPriority = connectionPriority;
			SetEffectiveConnectionPriority();
		}

		/// <summary>
		/// In the Advanced model, a node that currently follows group values (override status
		/// false) cannot be edited and the call throws. The edited list is pushed down to
		/// descendants, and then it is either stored as a declaration or dropped when it equals the
		/// parent, before everything is recomputed.
		/// </summary>
		public void SetDisplayPermissions(DirectoryNodeType nodeType, int nodeId, PermissionCodeEnum permissionCode, AuthorizationCodeEnum value)
		{
			nodeId = AdjustNodeId(nodeType, nodeId);

			if (_coordinatorDataStore.Settings.Server.Business.PermissionModel == PermissionsModelEnum.Advanced)
			{
				if (GetPermissionsOverrideStatus(nodeType, nodeId) == false)
					throw new System.ApplicationException(CoordinatorText.GetText(TextId.EffectivePermissionTree_ExceptionCannotChangeNodePermission));
			}
			
			// When nothing is declared here, a copy of the effective list is edited instead. That
			// copy is later stored in the declared tree, or dropped.
			PermissionList permissions = _declaredTree.GetPermissionList(nodeType, nodeId);
			if (permissions == null)
				permissions = new PermissionList(false, nodeType, _effectiveTree.GetPermissionList(nodeType, nodeId));
			// The handler is passed for PermissionList to call when it needs to; what it does to
			// the server node is shown in allowConfigServerHandler.
			permissions.SetPermission(permissionCode, value, new PermissionList.AllowConfigServerDelegate(allowConfigServerHandler));
			// Must run before the declared tree changes and before the recompute, because it
			// compares the node's current effective list with the edited one; after a recompute
			// that comparison would find no changes and descendants would keep their old
			// declarations.
			resetChildren(nodeType, nodeId, permissions);

			// Read again here for every permission model, because the earlier read happens only in
			// the Advanced model; a null status means no group inheritance applies, so the list is
			// compared with the parent's.
			bool? overrideStatus = GetPermissionsOverrideStatus(nodeType, nodeId);
			if (!overrideStatus.HasValue)
			{
				PermissionList parentPermissions;
				// Finds the parent's effective list: the parent folder, or the server when the
				// node sits at the root; a camera's parent is its device. Devices are matched
				// through DeviceFolderId only, so a device under another device is compared with
				// its folder or the server.
				switch (nodeType)
				{
					case DirectoryNodeType.Server:
						// The server has no parent, so its edit is compared with a new server list
						// built with true as the first argument and is kept only when it differs
						// from that list.
						parentPermissions = new PermissionList(true, DirectoryNodeType.Server);
						break;
					case DirectoryNodeType.DeviceFolder:
						// The node id must exist in its table; when it does not, FindBy returns
						// null and the next line throws NullReferenceException. The same holds for
						// every case below.
						DataStore.DeviceFolderRow deviceFolderRow = _coordinatorDataStore.DataStore.DeviceFolder.FindByDeviceFolderId(nodeId);
						if (deviceFolderRow.IsParentFolderIdNull())
							parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
						else
							parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.DeviceFolder, deviceFolderRow.ParentFolderId);
						break;
					case DirectoryNodeType.Device:
						DataStore.DeviceRow deviceRow = _coordinatorDataStore.DataStore.Device.FindByDeviceId(nodeId);
						if (deviceRow.IsDeviceFolderIdNull())
							parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
						else
							parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.DeviceFolder, deviceRow.DeviceFolderId);
						break;
					case DirectoryNodeType.Camera:
						DataStore.CameraRow cameraRow = _coordinatorDataStore.DataStore.Camera.FindByCameraId(nodeId);
						parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Device, cameraRow.DeviceId);
						break;
                    case DirectoryNodeType.MapFolder :
                        DataStore.MapFolderRow mapFolderRow = _coordinatorDataStore.DataStore.MapFolder.FindByMapFolderId(nodeId);
                        if ((mapFolderRow.IsParentFolderIdNull()) || (mapFolderRow.MapFolderId < 0))
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
                        else
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.MapFolder, mapFolderRow.ParentFolderId);
                        break;
                    case DirectoryNodeType.Map:
						DataStore.MapRow mapRow = _coordinatorDataStore.DataStore.Map.FindByMapId(nodeId);
                        if ((mapRow.IsMapFolderIdNull()) || (mapRow.MapFolderId < 0))
							parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
						else
							parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.MapFolder, mapRow.MapFolderId);
						break;
                    case DirectoryNodeType.WebsiteFolder:
                        DataStore.WebSiteFolderRow websiteFolderRow = _coordinatorDataStore.DataStore.WebSiteFolder.FindByWebSiteFolderId(nodeId);
                        if ((websiteFolderRow.IsParentFolderIdNull()) || (websiteFolderRow.WebSiteFolderId < 0))
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
                        else
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.WebsiteFolder, websiteFolderRow.ParentFolderId);
                        break;
                    case DirectoryNodeType.Website:
                        DataStore.WebSiteRow websiteRow = _coordinatorDataStore.DataStore.WebSite.FindByWebSiteId(nodeId);
                        if ((websiteRow.IsWebSiteFolderIdNull()) || (websiteRow.WebSiteFolderId < 0))
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
                        else
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.WebsiteFolder, websiteRow.WebSiteFolderId);
                        break;
                    case DirectoryNodeType.AccsessControlPanelFolder:
                        DataStore.AccessControlPanelFolderRow controlPanelFolderRow = _coordinatorDataStore.DataStore.AccessControlPanelFolder.FindByAccessControlFolderId(nodeId);
                        if ((controlPanelFolderRow.AccessControlFolderId < 0) || (controlPanelFolderRow.IsParentFolderIdNull()))
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
                        else
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.AccsessControlPanelFolder, controlPanelFolderRow.ParentFolderId);

                        break;
                    case DirectoryNodeType.AccsessControlPanel:
                        DataStore.AccessControlPanelRow controlPanelRow = _coordinatorDataStore.DataStore.AccessControlPanel.FindById(nodeId);
                        if ((controlPanelRow.IsAccessControlFolderIdNull()) || (controlPanelRow.AccessControlFolderId < 0))
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
                        else
                            parentPermissions = _effectiveTree.GetPermissionList(DirectoryNodeType.AccsessControlPanelFolder, controlPanelRow.AccessControlFolderId);
                        break;
					default:
						// Any node type not listed throws, with the type's name appended to the
						// message.
						throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionUnhandledNodeType) + nodeType.ToString());
				}
				// A missing parent list, or one of another node type (a device under a folder, a
				// camera under a device), is wrapped into a list of this node's type so the
				// comparison below works on the same type.
				if ((parentPermissions == null) || (parentPermissions.NodeType != nodeType))
				{
					parentPermissions = new PermissionList(false, nodeType, parentPermissions);
				}
				// Example: the parent allows View and the node is edited to allow View as well; no
				// changes are found, the declaration is removed and the node simply follows its
				// parent. Edited to deny View, one change is found and the list is stored.
				Dictionary<PermissionCodeEnum, bool?> changedPermissions = parentPermissions.GetChangedPermissions(permissions);
				if (changedPermissions.Count == 0)
					_declaredTree.SetPermissionList(nodeType, nodeId, null);
				else
					_declaredTree.SetPermissionList(nodeType, nodeId, permissions);
			}
			else
			{
				// With group inheritance in play the edited list is always stored, even when it
				// equals the parent, because the declaration is what makes the node override the
				// group values.
				_declaredTree.SetPermissionList(nodeType, nodeId, permissions);
			}
			SetEffectivePermissions();
		}

		/// <summary>
		/// The key is a group id, as filled in by Load(User); changing membership changes which
		/// aggregate applies, so the whole tree is recomputed.
		/// </summary>
		public void SetInheritanceStatus(int key, bool status)
		{
			_inheritedPermissions.SetInheritanceStatus(key, status);
			SetEffectivePermissions();
		}

		/// <summary>
		/// Does nothing when no group inheritance applies to the node (null status) or when the
		/// status already matches the request.
		/// </summary>
		public void SetPermissionsOverrideStatus(DirectoryNodeType nodeType, int nodeId, bool overrideStatus)
		{
			nodeId = AdjustNodeId(nodeType, nodeId);

			bool? oldStatus = GetPermissionsOverrideStatus(nodeType, nodeId);
			if (!oldStatus.HasValue)
				return;
			if (oldStatus.Value == overrideStatus)
				return;
			if (overrideStatus)
			{
				// A node that follows group values is not expected to have a declaration; finding
				// one throws.
				if (_declaredTree.Contains(nodeType, nodeId))
					throw new ApplicationException(CoordinatorText.GetText(TextId.UserPermissionsEditor_ExceptionUnexpected));
				// Turning the override on makes the node's current effective list its declaration,
				// so the node starts from the values it already shows.
				PermissionList permissions = _effectiveTree.GetPermissionList(nodeType, nodeId);
				_declaredTree.SetPermissionList(nodeType, nodeId, permissions);
			}
			else
			{
				// Turning the override off removes the declaration, so on recompute the node takes
				// the group values again.
				_declaredTree.SetPermissionList(nodeType, nodeId, null);
			}
			SetEffectivePermissions();
		}

		#region Helper functions

        /// <summary>
        /// Compares the node's current effective list with the new one and hands only the changed
        /// permissions to the helper for its node type, which writes them into the declared lists
        /// of descendants. Cameras, maps, websites and panels have no descendants, so nothing is
        /// done for them. The node must already be in the effective tree, or the first line throws.
        /// </summary>
        private void resetChildren(DirectoryNodeType nodeType, int nodeId, PermissionList newPermissionList)
        {
            Dictionary<PermissionCodeEnum, bool?> changedPermissions = _effectiveTree.GetPermissionList(nodeType, nodeId).GetChangedPermissions(newPermissionList);

            switch (nodeType)
            {
                case DirectoryNodeType.Server:
                    ServerResetTreeNodesPermissions(changedPermissions);
                    break;
                case DirectoryNodeType.DeviceFolder:
                    ResetDeviceFolderChildrenPermissions(nodeId, changedPermissions);
                    break;
                case DirectoryNodeType.Device:
                    ResetDeviceChildrenPermissions(nodeId, changedPermissions);
                    break;
                case DirectoryNodeType.MapFolder:
                case DirectoryNodeType.WebsiteFolder:
                case DirectoryNodeType.AccsessControlPanelFolder:
                    ResetFolderNodeChildrenPermissions(nodeId, changedPermissions, nodeType);
                    break;
                case DirectoryNodeType.Camera:
                case DirectoryNodeType.Map:
                case DirectoryNodeType.Website:
                case DirectoryNodeType.AccsessControlPanel:
                    break;
                default:
                    throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionUnhandledNodeType) + nodeType.ToString());
            }
        }

        // All the functions below are helper methods for resetChildren() fucntion.
        #region resetChildren() helper functions

        private bool ServerResetTreeNodesPermissions(Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            bool success = false;

            // The non-short-circuit | makes every one of the four root hierarchies run even when
            // an earlier one returns true; with || the later ones would be skipped. A null folder
            // id selects the nodes that sit at the root.
            success = success | ResetDeviceFolderChildrenPermissions(null, changedPermissions) |
                                ResetFolderNodeChildrenPermissions(null, changedPermissions, DirectoryNodeType.MapFolder) |
                                ResetFolderNodeChildrenPermissions(null, changedPermissions, DirectoryNodeType.WebsiteFolder) |
                                ResetFolderNodeChildrenPermissions(null, changedPermissions, DirectoryNodeType.AccsessControlPanelFolder);

            return success;
        }

        /// <summary>
        /// Handles map, website and panel folders: first the items directly in the folder, then its
        /// subfolders, which recurse. A null folderId stands for the root.
        /// </summary>
        private bool ResetFolderNodeChildrenPermissions(int? folderId, Dictionary<PermissionCodeEnum, bool?> changedPermissions, DirectoryNodeType nodeType)
        {
            bool success = false;

            // Again | rather than || so that subfolders are processed even when the items step
            // returns true.
            success = success | ResetFolderChildrenNodesPermission(folderId,changedPermissions, nodeType) |
                                ResetFolderChildrenSubFoldersPermissions(folderId, changedPermissions, nodeType);

            return success;
        }

        private bool ResetFolderChildrenNodesPermission(int? folderId, Dictionary<PermissionCodeEnum, bool?> changedPermissions, DirectoryNodeType nodeType)
        {
            // MapFolder gives Map and AccsessControlPanelFolder gives AccsessControlPanel below;
            // any other folder type gives Website.
            DirectoryNodeType childNodeType = nodeType == DirectoryNodeType.MapFolder ? DirectoryNodeType.Map :  DirectoryNodeType.Website;
            if (nodeType == DirectoryNodeType.AccsessControlPanelFolder)
                childNodeType = DirectoryNodeType.AccsessControlPanel;

            // Only codes the item type can set are kept; when none remain it returns false before
            // any table is queried.
            Dictionary<PermissionCodeEnum, bool?> childPermissions = GetChangedChildPermissions(childNodeType, changedPermissions);
            if (childPermissions.Count == 0)
                return false;
            switch (nodeType)
            {
                    case DirectoryNodeType.WebsiteFolder :
                        // Only items that already have their own declaration are reset; items
                        // without one are not touched.
                        IList<DataStore.WebSiteRow> websiteDataRows = _coordinatorDataStore.DataStore.WebSite.Select(GetWebsiteSelectQuery(folderId));
                        foreach (DataStore.WebSiteRow websiteDataRow in websiteDataRows)
                        {
                            if (_declaredTree.Contains(DirectoryNodeType.Website, websiteDataRow.WebSiteId))
                                _declaredTree.ResetPermissionList(DirectoryNodeType.Website, websiteDataRow.WebSiteId, childPermissions);
                        }
                        return true;
                    case DirectoryNodeType.MapFolder :
                        IList<DataStore.MapRow> mapDataRows = _coordinatorDataStore.DataStore.Map.Select(GetMapSelectQuery(folderId));
                        foreach (DataStore.MapRow mapDataRow in mapDataRows)
                        {
                            if (_declaredTree.Contains(DirectoryNodeType.Map, mapDataRow.MapId))
                                _declaredTree.ResetPermissionList(DirectoryNodeType.Map, mapDataRow.MapId, childPermissions);
                        }
                        return true;
                    case DirectoryNodeType.AccsessControlPanelFolder :
                        IList<DataStore.AccessControlPanelRow> controlPanelDataRows = _coordinatorDataStore.DataStore.AccessControlPanel.Select(GetControlPanelSelectQuery(folderId));
                        foreach (DataStore.AccessControlPanelRow controlPanelDataRow in controlPanelDataRows)
                        {
                            if (_declaredTree.Contains(DirectoryNodeType.AccsessControlPanel, controlPanelDataRow.Id))
                                _declaredTree.ResetPermissionList(DirectoryNodeType.AccsessControlPanel, controlPanelDataRow.Id, childPermissions);
                        }
                        return true;
            }

            // Reached only for folder types other than the three handled above.
            return false;

        }

        // IT'S A RECURSIVE METHOD.
        private bool ResetFolderChildrenSubFoldersPermissions(int? folderId, Dictionary<PermissionCodeEnum, bool?> changedPermissions, DirectoryNodeType nodeType)
        {
            // Each level filters the set to codes its folder type can set and passes the filtered
            // set down, so a deeper level never receives more codes than its parent level kept.
            // The recursion ends at folders with no subfolders, so the folder data must not form a
            // cycle.
            Dictionary<PermissionCodeEnum, bool?> childPermissions = GetChangedChildPermissions(nodeType, changedPermissions);
            if (childPermissions.Count == 0)
                return false;

            switch (nodeType)
            {
                case DirectoryNodeType.MapFolder :
                    // GetParentFolderSelectQuery(null) matches root folders whose parent is null
                    // or -1; otherwise it matches the direct subfolders of folderId.
                    IList<DataStore.MapFolderRow> mapFolderDataRows = _coordinatorDataStore.DataStore.MapFolder.Select(GetParentFolderSelectQuery(folderId));
                    foreach (DataStore.MapFolderRow mapFolderDataRow in mapFolderDataRows)
                    {
                        // The recursive call in each case runs for every subfolder whether or not
                        // that subfolder has a declaration, since a deeper node may still have
                        // one.
                        if (_declaredTree.Contains(DirectoryNodeType.MapFolder, mapFolderDataRow.MapFolderId))
                            _declaredTree.ResetPermissionList(DirectoryNodeType.MapFolder, mapFolderDataRow.MapFolderId, childPermissions); 
                        // RECURSIVE Part!!.
                        ResetFolderNodeChildrenPermissions(mapFolderDataRow.MapFolderId, childPermissions, nodeType);
                    }
                    return true;
                case DirectoryNodeType.WebsiteFolder :
                    IList<DataStore.WebSiteFolderRow> websiteFolderDataRows = _coordinatorDataStore.DataStore.WebSiteFolder.Select(GetParentFolderSelectQuery(folderId));
                    foreach (DataStore.WebSiteFolderRow websiteFolderDataRow in websiteFolderDataRows)
                    {
                        if (_declaredTree.Contains(DirectoryNodeType.WebsiteFolder, websiteFolderDataRow.WebSiteFolderId))
                            _declaredTree.ResetPermissionList(DirectoryNodeType.WebsiteFolder, websiteFolderDataRow.WebSiteFolderId, childPermissions); 
                        // RECURSIVE Part!!.
                        ResetFolderNodeChildrenPermissions(websiteFolderDataRow.WebSiteFolderId, childPermissions, nodeType);
                    }
                    return true;
                case DirectoryNodeType.AccsessControlPanelFolder :
                    IList<DataStore.AccessControlPanelFolderRow> controlPanelFolderDataRows = _coordinatorDataStore.DataStore.AccessControlPanelFolder.Select(GetParentFolderSelectQuery(folderId));
                    foreach (DataStore.AccessControlPanelFolderRow controlPanelFolderDataRow in controlPanelFolderDataRows)
                    {
                        if (_declaredTree.Contains(DirectoryNodeType.AccsessControlPanelFolder, controlPanelFolderDataRow.AccessControlFolderId))
                            _declaredTree.ResetPermissionList(DirectoryNodeType.AccsessControlPanelFolder, controlPanelFolderDataRow.AccessControlFolderId, childPermissions);
                        // RECURSIVE Part!!.
                        ResetFolderNodeChildrenPermissions(controlPanelFolderDataRow.AccessControlFolderId, childPermissions, nodeType);
                    }
                    return true;
            }

            return false;

        }

        /// <summary>
        /// Device-folder counterpart of ResetFolderNodeChildrenPermissions: devices in the folder,
        /// then subfolders; a null id stands for the root.
        /// </summary>
        private bool ResetDeviceFolderChildrenPermissions(int? deviceFolderId, Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            bool success = false;

            // | keeps both steps running regardless of the first result.
            success = success | ResetDeviceFolderChildrenDevicesPermissions(deviceFolderId, changedPermissions) |
                                ResetDeviceFolderChildrenDeviceFoldersPermissions(deviceFolderId, changedPermissions);
            return success;
        }

        private bool ResetDeviceFolderChildrenDeviceFoldersPermissions(int? deviceFolderId, Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            // Filters to DeviceFolder codes; when none remain the subtree below is skipped
            // entirely, devices included.
            Dictionary<PermissionCodeEnum, bool?> childPermissions = GetChangedChildPermissions(DirectoryNodeType.DeviceFolder, changedPermissions);
            if (childPermissions.Count == 0)
                return false;
            IList<DataStore.DeviceFolderRow> deviceFolderDataRows = _coordinatorDataStore.DataStore.DeviceFolder.Select(GetDeviceFolderSelectQuery(deviceFolderId));
            foreach (DataStore.DeviceFolderRow deviceFolderDataRow in deviceFolderDataRows)
            {
                if (_declaredTree.Contains(DirectoryNodeType.DeviceFolder, deviceFolderDataRow.DeviceFolderId))
                    _declaredTree.ResetPermissionList(DirectoryNodeType.DeviceFolder, deviceFolderDataRow.DeviceFolderId, childPermissions);
                // Recurses with the filtered set, so devices in a subfolder receive only codes
                // that survived the DeviceFolder filter.
                ResetDeviceFolderChildrenPermissions(deviceFolderDataRow.DeviceFolderId, childPermissions);
            }
            return true;
        }

        /// <summary>
        /// Resets each device in the folder and then the cameras of each device. Devices are
        /// matched only by DeviceFolderId; whether a device has a parent device is not checked.
        /// </summary>
        private bool ResetDeviceFolderChildrenDevicesPermissions(int? deviceFolderId, Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            Dictionary<PermissionCodeEnum, bool?> childPermissions = GetChangedChildPermissions(DirectoryNodeType.Device, changedPermissions);
            if (childPermissions.Count == 0)
                return false;
            // With a null id this matches every device whose DeviceFolderId is null, which at the
            // root includes devices that sit under another device.
            IList<DataStore.DeviceRow> deviceDataRows = _coordinatorDataStore.DataStore.Device.Select(GetDeviceSelectQuery(deviceFolderId));
            foreach (DataStore.DeviceRow deviceDataRow in deviceDataRows)
            {
                if (_declaredTree.Contains(DirectoryNodeType.Device, deviceDataRow.DeviceId))
                    _declaredTree.ResetPermissionList(DirectoryNodeType.Device, deviceDataRow.DeviceId, childPermissions);
                ResetDeviceChildrenPermissions(deviceDataRow.DeviceId, childPermissions);
            }
            return true;
        }

        /// <summary>
        /// Resets cameras of one device; the device row must exist, since FindByDeviceId's result
        /// is used without a check.
        /// </summary>
        private bool ResetDeviceChildrenPermissions(int deviceId, Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            Dictionary<PermissionCodeEnum, bool?> childPermissions = GetChangedChildPermissions(DirectoryNodeType.Camera, changedPermissions);
            if (childPermissions.Count == 0)
                return false;
            IList<DataStore.CameraRow> cameraDataRows = _coordinatorDataStore.DataStore.Device.FindByDeviceId(deviceId).GetCameraRows();
            foreach (DataStore.CameraRow cameraDataRow in cameraDataRows)
            {
                if (_declaredTree.Contains(DirectoryNodeType.Camera, cameraDataRow.CameraId))
                    _declaredTree.ResetPermissionList(DirectoryNodeType.Camera, cameraDataRow.CameraId, childPermissions);
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Narrows a set of changes to what a child node type can carry, with one exception for
        /// ConfigureServer. Example: changes {View: true, ConfigureServer: false} with a child that
        /// can set only View give {View: true, ConfigureServer: false}; if ConfigureServer had
        /// changed to true the result would be {View: true}.
        /// </summary>
        private Dictionary<PermissionCodeEnum, bool?> GetChangedChildPermissions(DirectoryNodeType childNodeType, Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            IList<PermissionCodeEnum> childPermissionSetList = PermissionList.GetSettablePermissions(childNodeType);
            // Removal happens on this separate dictionary while the loop enumerates
            // changedPermissions, so the enumeration is not disturbed.
            Dictionary<PermissionCodeEnum, bool?> childPermissions = new Dictionary<PermissionCodeEnum, bool?>(changedPermissions);
            foreach (PermissionCodeEnum permissionCode in changedPermissions.Keys)
            {
                if (!childPermissionSetList.Contains(permissionCode))
                    childPermissions.Remove(permissionCode);
            }
            // A ConfigureServer change to false or null is passed to the child even when the child
            // cannot set it; a change to true is passed only when the child type can set it.
            if (changedPermissions.ContainsKey(PermissionCodeEnum.ConfigureServer))
            {
                if ((changedPermissions[PermissionCodeEnum.ConfigureServer] != true) &&
                    (!childPermissions.ContainsKey(PermissionCodeEnum.ConfigureServer)))
                    childPermissions.Add(PermissionCodeEnum.ConfigureServer, changedPermissions[PermissionCodeEnum.ConfigureServer]);
            }
            return childPermissions;
        }

        #region SetEffectivePermissions() helper functions

        private void SetEffectiveConnectionPriority()
        {
            _effectiveConnectionPriority = _declaredConnectionPriority;
        }

        /// <summary>
        /// Order matters: the priority, then a new empty tree and fresh indicators, then the server
        /// with no parent, then each root-level hierarchy with the server's list and override
        /// status as its parent. The server's indicator is written last, after every child has
        /// added its Children flag. The returned indicator is the server's.
        /// </summary>
        private NodePermissionIndicatorEnum SetEffectivePermissions()
        {
            SetEffectiveConnectionPriority();
            _effectiveTree = new PermissionTree(false);
            InitializeIndicators();
            bool? overrideStatus;

            // The server has no parent list and no parent override, so only its own declaration
            // and the group aggregate can shape it.
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.Server, SERVER_DEFAULT_ID, null, null, out overrideStatus);

            _effectiveTree.SetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);

            //Device Nodes
            IList<DataStore.DeviceRow> deviceDataRows = _coordinatorDataStore.DataStore.Device.Select("(DeviceFolderId IS NULL) AND ((ParentDeviceId is NULL) OR (ParentDeviceId = -1))");
            foreach (DataStore.DeviceRow deviceDataRow in deviceDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveDevicePermissions(deviceDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            // Root device folders are matched on a null parent only, unlike the map, website and
            // panel folder queries below, which also accept -1.
            IList<DataStore.DeviceFolderRow> deviceFolderDataRows = _coordinatorDataStore.DataStore.DeviceFolder.Select("ParentFolderId IS NULL");
            foreach (DataStore.DeviceFolderRow deviceFolderDataRow in deviceFolderDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveDeviceFolderPermissions(deviceFolderDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            //Map Nodes
            IList<DataStore.MapRow> mapDataRows = _coordinatorDataStore.DataStore.Map.Select("(MapFolderId IS NULL) OR (MapFolderId = -1)");
            foreach (DataStore.MapRow mapDataRow in mapDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveMapPermissions(mapDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            IList<DataStore.MapFolderRow> mapFolderDataRows = _coordinatorDataStore.DataStore.MapFolder.Select("(ParentFolderId is NULL) OR (ParentFolderId = -1)");
            foreach (DataStore.MapFolderRow mapFolderDataRow in mapFolderDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveMapFolderPermissions(mapFolderDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            //Webiste Nodes
            IList<DataStore.WebSiteRow> websiteDataRows = _coordinatorDataStore.DataStore.WebSite.Select("(WebSiteFolderId IS NULL) OR (WebSiteFolderId = -1)");
            foreach (DataStore.WebSiteRow websiteDataRow in websiteDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveWebSitePermissions(websiteDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            IList<DataStore.WebSiteFolderRow> websiteFolderDataRows = _coordinatorDataStore.DataStore.WebSiteFolder.Select("(ParentFolderId is NULL) OR (ParentFolderId = -1)");
            foreach (DataStore.WebSiteFolderRow websiteFolderDataRow in websiteFolderDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveWebSiteFolderPermissions(websiteFolderDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            IList<DataStore.AccessControlPanelRow> accessControlPanelDataRows = _coordinatorDataStore.DataStore.AccessControlPanel.Select("(AccessControlFolderId is NULL) OR (AccessControlFolderId = -1)");
            foreach (DataStore.AccessControlPanelRow accessControlPanelDataRow in accessControlPanelDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveAccessControlPanelPermissions(accessControlPanelDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }

            IList<DataStore.AccessControlPanelFolderRow> accessControlPanelFolderDataRows = _coordinatorDataStore.DataStore.AccessControlPanelFolder.Select("(ParentFolderId is NULL) OR (ParentFolderId = -1)");
            foreach (DataStore.AccessControlPanelFolderRow accessControlPanelFolderDataRow in accessControlPanelFolderDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveAccessControlPanelFolderPermissions(accessControlPanelFolderDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            

            // Recorded after every root hierarchy has run, so the server's Children flag covers
            // the whole tree.
            UpdateIndicator(DirectoryNodeType.Server, SERVER_DEFAULT_ID, indicator);

            return indicator;
        }

        // These all follow the same pattern. Use them as a guide if you encounter errors in any of them.
        #region

        private NodePermissionIndicatorEnum SetEffectiveDeviceFolderPermissions(DataStore.DeviceFolderRow deviceFolderRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Each SetEffective method follows the same steps: compute this node's list from its
            // parent list and parent override, store it, start its indicator from its own state,
            // recurse into child items and then child folders with this node's list and override,
            // and record the indicator last. So lists are set top-down and indicators bottom-up.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.DeviceFolder, deviceFolderRow.DeviceFolderId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.DeviceFolder, deviceFolderRow.DeviceFolderId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            IList<DataStore.DeviceRow> deviceDataRows = deviceFolderRow.GetDeviceRows();
            foreach (DataStore.DeviceRow deviceDataRow in deviceDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveDevicePermissions(deviceDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            IList<DataStore.DeviceFolderRow> deviceFolderDataRows = deviceFolderRow.GetDeviceFolderRows();
            foreach (DataStore.DeviceFolderRow subDeviceFolderDataRow in deviceFolderDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveDeviceFolderPermissions(subDeviceFolderDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            UpdateIndicator(DirectoryNodeType.DeviceFolder, deviceFolderRow.DeviceFolderId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveDevicePermissions(DataStore.DeviceRow deviceRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Child devices are processed before cameras; both take this device's list and
            // override status as their parent.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.Device, deviceRow.DeviceId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.Device, deviceRow.DeviceId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            IList<DataStore.DeviceRow> childDeviceDataRows = deviceRow.GetDeviceRows();
            foreach (DataStore.DeviceRow childDeviceDataRow in childDeviceDataRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveDevicePermissions(childDeviceDataRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            IList<DataStore.CameraRow> cameraRows = deviceRow.GetCameraRows();
            foreach (DataStore.CameraRow cameraRow in cameraRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveCameraPermissions(cameraRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            UpdateIndicator(DirectoryNodeType.Device, deviceRow.DeviceId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveCameraPermissions(DataStore.CameraRow cameraRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Cameras have no children, so the indicator is only the node's own state.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.Camera, cameraRow.CameraId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.Camera, cameraRow.CameraId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            UpdateIndicator(DirectoryNodeType.Camera, cameraRow.CameraId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveMapPermissions(DataStore.MapRow mapRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Leaf node: list and indicator are computed and recorded with no recursion.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.Map, mapRow.MapId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.Map, mapRow.MapId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            UpdateIndicator(DirectoryNodeType.Map, mapRow.MapId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveMapFolderPermissions(DataStore.MapFolderRow mapFolderRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Maps in the folder first, then subfolders, each recursing with this folder's list.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.MapFolder, mapFolderRow.MapFolderId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.MapFolder, mapFolderRow.MapFolderId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            IList<DataStore.MapRow> mapRows = mapFolderRow.GetMapRows();
            foreach (DataStore.MapRow mapRow in mapRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveMapPermissions(mapRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            IList<DataStore.MapFolderRow> mapFolderRows = mapFolderRow.GetMapFolderRows();
            foreach (DataStore.MapFolderRow subMapFolderRow in mapFolderRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveMapFolderPermissions(subMapFolderRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            UpdateIndicator(DirectoryNodeType.MapFolder, mapFolderRow.MapFolderId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveWebSitePermissions(DataStore.WebSiteRow websiteRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Leaf node, same as maps and cameras.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.Website, websiteRow.WebSiteId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.Website, websiteRow.WebSiteId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            UpdateIndicator(DirectoryNodeType.Website, websiteRow.WebSiteId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveWebSiteFolderPermissions(DataStore.WebSiteFolderRow webFolderRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Websites in the folder first, then subfolders recursively.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.WebsiteFolder, webFolderRow.WebSiteFolderId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.WebsiteFolder, webFolderRow.WebSiteFolderId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            IList<DataStore.WebSiteRow> websiteRows = webFolderRow.GetWebSiteRows();
            foreach (DataStore.WebSiteRow websiteRow in websiteRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveWebSitePermissions(websiteRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            IList<DataStore.WebSiteFolderRow> websiteFolderRows = webFolderRow.GetWebSiteFolderRows();
            foreach (DataStore.WebSiteFolderRow subWebsiteFolderRow in websiteFolderRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveWebSiteFolderPermissions(subWebsiteFolderRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            UpdateIndicator(DirectoryNodeType.WebsiteFolder, webFolderRow.WebSiteFolderId, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveAccessControlPanelPermissions(DataStore.AccessControlPanelRow panelRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Leaf node for access control panels, keyed by the row's Id.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.AccsessControlPanel, panelRow.Id, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.AccsessControlPanel, panelRow.Id, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            UpdateIndicator(DirectoryNodeType.AccsessControlPanel, panelRow.Id, indicator);

            return indicator;
        }

        private NodePermissionIndicatorEnum SetEffectiveAccessControlPanelFolderPermissions(DataStore.AccessControlPanelFolderRow panelFolderRow, PermissionList parentPermissions, bool? parentNodeOverride)
        {
            // Panels in the folder first, then panel subfolders recursively, keyed by
            // AccessControlFolderId.
            bool? overrideStatus;
            PermissionList list = CalculateEffectiveNodePermissions(DirectoryNodeType.AccsessControlPanelFolder, panelFolderRow.AccessControlFolderId, parentPermissions, parentNodeOverride, out overrideStatus);
            _effectiveTree.SetPermissionList(DirectoryNodeType.AccsessControlPanelFolder, panelFolderRow.AccessControlFolderId, list);
            NodePermissionIndicatorEnum indicator = getIndicatorDefault(list, overrideStatus);
            IList<DataStore.AccessControlPanelRow> websiteRows = panelFolderRow.GetAccessControlPanelRows();
            foreach (DataStore.AccessControlPanelRow websiteRow in websiteRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveAccessControlPanelPermissions(websiteRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            IList<DataStore.AccessControlPanelFolderRow> websiteFolderRows = panelFolderRow.GetAccessControlPanelFolderRows();
            foreach (DataStore.AccessControlPanelFolderRow subWebsiteFolderRow in websiteFolderRows)
            {
                NodePermissionIndicatorEnum subIndicator = SetEffectiveAccessControlPanelFolderPermissions(subWebsiteFolderRow, list, overrideStatus);
                AddIndicatorChildren(ref indicator, subIndicator);
            }
            UpdateIndicator(DirectoryNodeType.AccsessControlPanelFolder, panelFolderRow.AccessControlFolderId, indicator);

            return indicator;
        }
        #endregion

        #region SetEffectivePermission() sub-methods

        /// <summary>
        /// Every node type gets an empty inner dictionary, so the outer lookup in the getters never
        /// fails; only the inner id lookup can.
        /// </summary>
        private void InitializeIndicators()
        {
            _nodeIndicators = new Dictionary<DirectoryNodeType, Dictionary<int, NodePermissionIndicatorEnum>>();
            // Enum.GetValues returns one entry per named member, so members sharing a value would
            // repeat; Distinct prevents Add from throwing on a duplicate key.
            foreach (DirectoryNodeType nodeType in Enum.GetValues(typeof(DirectoryNodeType)).Cast<DirectoryNodeType>().Distinct())
            {
                _nodeIndicators.Add(nodeType, new Dictionary<int, NodePermissionIndicatorEnum>());
            }
        }

        /// <summary>
        /// With no group inheritance (null override), a node is Direct when any value is other than
        /// NotAllowed or Undefined, else None; example: {View: Allowed, ConfigureServer:
        /// NotAllowed} gives Direct. With inheritance, false gives Inherited and true gives
        /// Direct|Inherited.
        /// </summary>
        private NodePermissionIndicatorEnum getIndicatorDefault(PermissionList permissionList, bool? nodeOverride)
        {
            if (nodeOverride == null)
            {
                foreach (AuthorizationCodeEnum value in permissionList.GetDictionary().Values)
                {
                    if ((value != AuthorizationCodeEnum.NotAllowed) && (value != AuthorizationCodeEnum.Undefined))
                        return NodePermissionIndicatorEnum.Direct;
                }
                return NodePermissionIndicatorEnum.None;
            }
            if (nodeOverride == false)
                return NodePermissionIndicatorEnum.Inherited;
            else
                return NodePermissionIndicatorEnum.Direct | NodePermissionIndicatorEnum.Inherited;
        }

        /// <summary>
        /// A child that is only Inherited or None does not mark its parent; Direct or Children
        /// anywhere below does, so the flag climbs to every ancestor.
        /// </summary>
        private void AddIndicatorChildren(ref NodePermissionIndicatorEnum indicator, NodePermissionIndicatorEnum subIndicator)
        {
            if (((subIndicator & NodePermissionIndicatorEnum.Direct) != 0) ||
                ((subIndicator & NodePermissionIndicatorEnum.Children) != 0))
                indicator = indicator | NodePermissionIndicatorEnum.Children;
        }

        /// <summary>
        /// The first write for a node wins; a node reached a second time in one walk keeps its
        /// first indicator.
        /// </summary>
        private void UpdateIndicator(DirectoryNodeType nodeType, int nodeId, NodePermissionIndicatorEnum indicator)
        {
            if (_nodeIndicators[nodeType].ContainsKey(nodeId))
                return;
            _nodeIndicators[nodeType].Add(nodeId, indicator);
        }

        /// <summary>
        /// Fetches the node's declared and group-aggregate lists and delegates to the overload
        /// below, passing the current membership flags.
        /// </summary>
        private PermissionList CalculateEffectiveNodePermissions(DirectoryNodeType nodeType, int nodeId, PermissionList parentPermissions, bool? parentNodeOverride, out bool? nodeOverride)
        {
            PermissionList declaredPermissions = _declaredTree.GetPermissionList(nodeType, nodeId);
            PermissionList inheritedPermissions = _inheritedPermissions.AggregatePermissions.GetPermissionList(nodeType, nodeId);
            PermissionList effectivePermissions = CalculateEffectiveNodePermissions(nodeType, declaredPermissions, inheritedPermissions, _inheritedPermissions.GetInheritanceStatuses(), parentPermissions, parentNodeOverride, out nodeOverride);
            // An empty list of the node's type replaces null, so every visited node has a list in
            // the effective tree and resetChildren can always read one.
            if (effectivePermissions == null)
                effectivePermissions = new PermissionList(false, nodeType);
            return effectivePermissions;
        }

        /// <summary>
        /// Picks the first rule that matches: a declaration; a parent that overrides; membership in
        /// any group; otherwise the parent. Example: a user in one group with nothing declared gets
        /// the aggregate with override false at the server and at every node below. If the user
        /// declares the server, the server gets override true and each node below without its own
        /// declaration copies its parent, with override true unless the copy is empty.
        /// </summary>
        private PermissionList CalculateEffectiveNodePermissions(DirectoryNodeType nodeType, PermissionList declaredPermissions, PermissionList inheritedPermissions, Dictionary<int, bool> inheritedStatuses, PermissionList parentPermissions, bool? parentNodeOverride, out bool? nodeOverride)
        {
            PermissionList effectivePermissions;
            // A declared list wins; parent values are then added through IncludePermissionsFrom.
            // The override is true when the user is in any group and null otherwise.
            if (declaredPermissions != null)
            {
                effectivePermissions = new PermissionList(false, nodeType, declaredPermissions);
                if (parentPermissions != null)
                    effectivePermissions.IncludePermissionsFrom(parentPermissions);
                if ((inheritedStatuses != null) && (inheritedStatuses.ContainsValue(true)))
                    nodeOverride = true;
                else
                    nodeOverride = null;
            }
            else if ((parentNodeOverride == true) && (parentPermissions != null))
            {
                // The parent's values are copied down; the override stays true only when the copy
                // differs from an empty list of this type, so an empty override does not pass
                // itself on.
                effectivePermissions = new PermissionList(false, nodeType, parentPermissions);
                if (effectivePermissions.GetChangedPermissions(new PermissionList(false, nodeType)).Count != 0)
                    nodeOverride = true;
                else
                    nodeOverride = false;
            }
            else if ((inheritedStatuses != null) && (inheritedStatuses.ContainsValue(true)))
            {
                // Reached only when the parent does not override and the user is in at least one
                // group; a null statuses dictionary counts as no membership.
                effectivePermissions = new PermissionList(false, nodeType, inheritedPermissions);
                nodeOverride = false;
            }
            else
            {
                // With no parent (the server) and no other source the result is null, which the
                // wrapper turns into an empty list.
                if (parentPermissions != null)
                    effectivePermissions = new PermissionList(false, nodeType, parentPermissions);
                else
                    effectivePermissions = null;
                // A node under a parent with a status (false here) follows the groups, so it gets
                // false; at the root or without inheritance it stays null.
                if (parentNodeOverride != null)
                    nodeOverride = false;
                else
                    nodeOverride = null;
            }
            return effectivePermissions;
        }
        #endregion
        #endregion

        #region Query-building methods

        /// <summary>
        /// Builds the filter string for the devices table's Select. A null id gives the root form;
        /// otherwise an exact match, for example 7 gives "(DeviceFolderId = 7)".
        /// </summary>
        private string GetDeviceSelectQuery(int? deviceFolderId)
        {
            string query = "(DeviceFolderId IS NULL)";
            if (deviceFolderId != null)
                query = "(DeviceFolderId = " + deviceFolderId.Value + ")";
            return query;
        }

        /// <summary>
        /// Root device folders are matched on a null parent only, with no -1 case.
        /// </summary>
        private string GetDeviceFolderSelectQuery(int? parentFolderId)
        {
            string query = "(ParentFolderId IS NULL)";
            if (parentFolderId != null)
                query = "(ParentFolderId = " + parentFolderId.Value + ")";
            return query;
        }

        /// <summary>
        /// A null id matches maps whose folder is null or -1; otherwise an exact match.
        /// </summary>
        private string GetMapSelectQuery(int? mapFolderId)
        {
            string query = "((MapFolderId is NULL) OR (MapFolderId = -1))";
            if (mapFolderId != null)
                query = "(MapFolderId = " + mapFolderId.Value + ")";
            return query;
        }

        /// <summary>
        /// Shared by the map, website and panel folder tables, which all filter on ParentFolderId.
        /// </summary>
        private string GetParentFolderSelectQuery(int? parentFolderId)
        {
            string query = "((ParentFolderId is NULL) OR (ParentFolderId = -1))";
            if (parentFolderId != null)
                query = "(ParentFolderId = " + parentFolderId.Value + ")";
            return query;
        }

        /// <summary>
        /// Same pattern for websites: null or -1 at the root, exact match otherwise.
        /// </summary>
        private string GetWebsiteSelectQuery(int? folderId)
        {
            string query = "((WebSiteFolderId is NULL) OR (WebSiteFolderId = -1))";
            if (folderId != null)
                query = "(WebSiteFolderId = " + folderId.Value + ")";
            return query;
        }

        /// <summary>
        /// Same pattern for panels, filtered on AccessControlFolderId.
        /// </summary>
        private string GetControlPanelSelectQuery(int? folderId)
        {
            string query = "((AccessControlFolderId is NULL) OR (AccessControlFolderId = -1))";
            if (folderId != null)
                query = "(AccessControlFolderId = " + folderId.Value + ")";
            return query;
        }
        #endregion
        #endregion

		/// <summary>
		/// Sets ConfigureServer to Allowed on the server's list taken from the effective tree and
		/// stores that list as the server's declaration; it reaches the effective tree fully at the
		/// next recompute, which SetDisplayPermissions runs at its end.
		/// </summary>
		private void allowConfigServerHandler()
		{
			PermissionList list = _effectiveTree.GetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID);
			list.SetPermission(PermissionCodeEnum.ConfigureServer, AuthorizationCodeEnum.Allowed, null);
			_declaredTree.SetPermissionList(DirectoryNodeType.Server, SERVER_DEFAULT_ID, list);
		}

		/// <summary>
		/// Static so callers outside can normalise ids the same way; any id passed with Server
		/// becomes SERVER_DEFAULT_ID, and other types keep their id.
		/// </summary>
		public static int AdjustNodeId(DirectoryNodeType nodeType, int nodeId)
		{
			if (nodeType == DirectoryNodeType.Server)
				nodeId = SERVER_DEFAULT_ID;
			return nodeId;
		}

		/// <summary>
		/// Each member is a distinct power of two, so the values combine with | and are tested with
		/// &amp;.
		/// </summary>
		[Flags]
		private enum NodePermissionIndicatorEnum
		{
			None = 0,
			/// <summary>
			/// The node itself grants something, or overrides group values.
			/// </summary>
			Direct = 1,
			/// <summary>
			/// Some descendant is Direct or has Children.
			/// </summary>
			Children = 2,
			/// <summary>
			/// Group inheritance applies to the node; Direct alongside it means the node overrides.
			/// </summary>
			Inherited = 4,
		};

		/// <summary>
		/// Returns null for a null user. Reads the user's declared tree, then every group's tree
		/// and priority and whether the user belongs to it, all keyed by group id; a repeated group
		/// id makes Add throw.
		/// </summary>
		public static EffectivePermissionTree Load(User user, CoordinatorDataStore coordinator)
		{
			if (user == null)
				return null;

			Dictionary<int, PermissionTree> inheritedPermissionTrees = new Dictionary<int, PermissionTree>();
            Dictionary<int, int> inheritedConnectionPriorities = new Dictionary<int, int>();
			Dictionary<int, bool> inheritedStatuses = new Dictionary<int, bool>();
			PermissionTree declaredPermissionTree = PermissionTree.Load(true, user, coordinator);
			foreach (Group group in coordinator.Groups)
			{
				PermissionTree permissionTree = PermissionTree.Load(true, group, coordinator);
				inheritedPermissionTrees.Add(group.Id, permissionTree);
                inheritedConnectionPriorities.Add(group.Id, group.ConnectionPriority);
				// Membership is true when Find returns a user with the same Id.
				bool status = group.Users.Find(u => u.Id == user.Id) == null ? false : true;
				inheritedStatuses.Add(group.Id, status);
			}
			return new EffectivePermissionTree(declaredPermissionTree, user.ConnectionPriority, inheritedPermissionTrees, inheritedConnectionPriorities, inheritedStatuses, coordinator);
		}

		/// <summary>
		/// Groups are built with no inherited trees, priorities or statuses, so their effective
		/// values come only from their own declarations and parent propagation.
		/// </summary>
		public static EffectivePermissionTree Load(Group group, CoordinatorDataStore coordinator)
		{
            return new EffectivePermissionTree(PermissionTree.Load(true, group, coordinator), group.ConnectionPriority, null, null, null, coordinator);
		}

		/// <summary>
		/// Does nothing for a null row. Permission rows are deleted before their directory rows,
		/// then the declared tree is written; effective values are not stored.
		/// </summary>
		public static void Save(EffectivePermissionTree effectivePermissions, DataStore.UserGroupRow userGroupRow)
		{
			if (userGroupRow == null)
				return;

			foreach (DataStore.UserGroupRightDirectoryRow row in userGroupRow.GetUserGroupRightDirectoryRows())
			{
				foreach (DataStore.UserGroupRightPermissionRow childRow in row.GetUserGroupRightPermissionRows())
					childRow.Delete();
				row.Delete();
			}

			PermissionTree.Save(effectivePermissions._declaredTree, userGroupRow);
		}

		/// <summary>
		/// Besides the permission rows, this also writes the user's declared priority and rewrites
		/// group membership from the current statuses.
		/// </summary>
		public static void Save(EffectivePermissionTree effectivePermissions, DataStore.UserRow userRow)
		{            
			if (userRow == null)
				return;

            // DELETING RELATED ROWS FOR THE USER.
			DataStore dataStore;

			// Permission rows go before their directory row, in the same order as for groups.
			foreach (DataStore.UserRightDirectoryRow row in userRow.GetUserRightDirectoryRows())
			{
				foreach (DataStore.UserRightPermissionRow childRow in row.GetUserRightPermissionRows())
					childRow.Delete();
				row.Delete();
			}

			PermissionTree.Save(effectivePermissions._declaredTree, userRow);
			// The declared priority is saved; the effective value is derived from it on load.
			userRow.ConnectionPriority = effectivePermissions._declaredConnectionPriority;

			// The membership table and the group table are reached through the DataSet that owns
			// the user's table.
			dataStore = (DataStore)userRow.Table.DataSet;

			// All existing memberships are deleted, and only groups whose status is true are added
			// back below.
			foreach (DataStore.UserGroupMemberRow row in userRow.GetUserGroupMemberRows())
				row.Delete();


            // ADDING THE USER BACK.
			foreach (KeyValuePair<int, bool> pair in effectivePermissions._inheritedPermissions.GetInheritanceStatuses())
			{
				// The group id must exist in UserGroup, since FindByUserGroupId's result is passed
				// straight to the new row.
				if (pair.Value)
					dataStore.UserGroupMember.AddUserGroupMemberRow(
						dataStore.UserGroup.FindByUserGroupId(pair.Key),
						userRow,
						(byte)1,
						userRow.UserName,
						DateTime.Now,
						null
					);
			}
		}
	}
}
