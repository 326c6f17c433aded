using System;
using System.Collections.Generic;
using System.Linq;
using DataStore = FenvoBex.TruNav.Common.DataStore;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Common {
    /// <summary>
    /// Class to encapsulate the user/user group rights data tree.
    /// </summary>
    public class PermissionTree {
        #region Private Fields
        /// <summary>
        /// Read-only flag.
        /// </summary>
        private readonly bool _readOnly;
        
        /// <summary>
        /// Permission tree organized according to node kind with access allowed (+1), 
        /// or denied (-1) and not applicable (0).
        /// </summary>
        private Dictionary<DirectoryNodeType, Dictionary<int, PermissionList>> _tree;
        #endregion  // Private Fields

        #region Public Methods
        #region Constructors
        /// <summary>
        /// Constructor for PermissionTree class: use this constructor to create a global list
        /// that will be merge with other global lists.
        /// </summary>
        /// <param name="readOnly">Indicator for read-only tree.</param>
        public PermissionTree(bool readOnly) {
            // The flag is checked only by CheckReadOnly, which guards ResetPermissionList and
            // SetPermissionList; MergeFrom still writes to a read-only tree.
            _readOnly = readOnly;
            // Initialize one dictionary for each directory node type.
            _tree = new Dictionary<DirectoryNodeType, Dictionary<int, PermissionList>>();
            // Each enum value gets its own empty dictionary, so lookups by any DirectoryNodeType
            // never miss at the outer level.
            foreach (DirectoryNodeType nodeType in Enum.GetValues(typeof(DirectoryNodeType)).Cast<DirectoryNodeType>().Distinct()) {
                _tree.Add(nodeType, new Dictionary<int, PermissionList>());
            }
        }

        /// <summary>
        /// Constructor for PermissionTree class: use this constructor to create an inheritance
        /// tree consisting of read-only lists.
        /// </summary>
        /// <param name="readOnly">Indicator for read-only tree.</param>
        /// <param name="source">A permissions tree.</param>
        public PermissionTree(bool readOnly, PermissionTree source)
            : this(readOnly) {
            foreach (DirectoryNodeType nodeType in _tree.Keys) {
                foreach (int nodeId in source._tree[nodeType].Keys) {
                    PermissionList permissionList = source._tree[nodeType][nodeId];
                    // Each list is copied into a new PermissionList carrying this tree's read-only
                    // flag, so later edits to the source do not reach this tree.
                    _tree[nodeType].Add(nodeId, new PermissionList(readOnly, permissionList.NodeType, permissionList));
                }
            }
        }
        #endregion  // Constructors

        #region Public Method Contains
        /// <summary>
        /// Check if a permission list for the specified node exists.
        /// </summary>
        /// <param name="nodeType">The directory node type of the node.</param>
        /// <param name="nodeId">The directory node ID of the node.</param>
        public bool Contains(DirectoryNodeType nodeType, int nodeId) {
            // Node IDs are passed through AdjustNodeId first, so every lookup and insert must use
            // the adjusted form or the keys will not match.
            nodeId = EffectivePermissionTree.AdjustNodeId(nodeType, nodeId);

            return _tree[nodeType].ContainsKey(nodeId);
        }

        #endregion  // Method Contains

        #region Public Method GetPermissionList
        /// <summary>
        /// Return a permission list for the specified node.
        /// </summary>
        /// <param name="nodeType">The directory node type of the node.</param>
        /// <param name="nodeId">The directory node ID of the node.</param>
        public PermissionList GetPermissionList(DirectoryNodeType nodeType, int nodeId) {
            nodeId = EffectivePermissionTree.AdjustNodeId(nodeType, nodeId);

            // Contains adjusts the ID again; the result is reused as the key, so AdjustNodeId must
            // give the same value when applied twice.
            if (Contains(nodeType, nodeId)) {
                PermissionList permissionList = _tree[nodeType][nodeId];
                // The caller gets a writable copy, so changes to it reach the tree only through
                // SetPermissionList.
                return new PermissionList(false, permissionList.NodeType, permissionList);
            }
            return null;
        }
        #endregion  // Method GetPermissionList

        #region Public Method MergeFrom
        /// <summary>
        /// Merge the specified source permission tree into this permission tree.
        /// </summary>
        /// <param name="source">The source list to be merged into this global permission tree.</param>
        public void MergeFrom(PermissionTree source) {
            // Only source entries are visited; nodes present only in this tree are left as they
            // are.
            foreach (DirectoryNodeType destNodeType in _tree.Keys) {
                foreach (int destNodeId in source._tree[destNodeType].Keys) {
                    if (_tree[destNodeType].ContainsKey(destNodeId)) {
                        // Lists can merge
                        _tree[destNodeType][destNodeId].MergeFrom(source._tree[destNodeType][destNodeId], true);
                    } else {
                        // List does not exist - just copy the source to dest
                        PermissionList sourcePermissionList = source._tree[destNodeType][destNodeId];
                        // A node new to this tree is copied in as read-only.
                        _tree[destNodeType].Add(destNodeId, new PermissionList(true, sourcePermissionList.NodeType, sourcePermissionList));
                    }
                }
            }
        }
        #endregion  // Method MergeFrom

        #region Public Method ResetPermissionList
        /// <summary>
        /// Reset permissionList to its global values.
        /// </summary>
        /// <param name="nodeType">Node type of the specified permission list.</param>
        /// <param name="nodeId">Node ID of the specified permission list.</param>
        /// <param name="changedPermissions">Dictionary of PermissionCode enumerations and new AuthorizationCode
        /// enumerations that specifies the permissions set to be changed.</param>
        public void ResetPermissionList(DirectoryNodeType nodeType, int nodeId, Dictionary<PermissionCodeEnum, bool?> changedPermissions) {
            nodeId = EffectivePermissionTree.AdjustNodeId(nodeType, nodeId);

            // The check comes after the ID adjustment but before any write; a missing node throws
            // a KeyNotFoundException from the dictionary.
            CheckReadOnly();
            _tree[nodeType][nodeId].ResetPermissions(changedPermissions);

            // If the permission list with new permissions is same as the global permissions then
            // remove the permission list for the node
            if (!(_tree[nodeType][nodeId]).IsDifferent(changedPermissions)) {
                SetPermissionList(nodeType, nodeId, null);
            }
        }
        #endregion  // Method ResetPermissionList

        #region Public Method SetPermissionList
        /// <summary>
        /// Set a permission list for a node and save to the permission tree.
        /// </summary>
        /// <param name="nodeType">Node type of the specified permission list.</param>
        /// <param name="nodeId">Node ID of the specified permission list.</param>
        /// <param name="permissionList">The new permission list to replace the current value
        /// or null to remove from tree.</param>
        public void SetPermissionList(DirectoryNodeType nodeType, int nodeId, PermissionList permissionList) {
            nodeId = EffectivePermissionTree.AdjustNodeId(nodeType, nodeId);
            
            CheckReadOnly();
            // Passing null removes the node's list; removing a node that is absent does nothing.
            if (permissionList == null) {
                // Remove from the list
                _tree[nodeType].Remove(nodeId);
            } else {
                if (nodeType != permissionList.NodeType) {
                    throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionNodeTypeMismatch));
                }

                if (_tree[nodeType].ContainsKey(nodeId)) {
                    // Update the list
                    _tree[nodeType][nodeId] = new PermissionList(false, nodeType, permissionList);
                } else {
                    // Add new permission list to the list
                    _tree[nodeType].Add(nodeId, new PermissionList(false, nodeType, permissionList));
                }
            }
        }
        #endregion  // Method SetPermissionList
        #endregion  // Public Methods

        #region Private Methods
        #region Private Method CheckReadOnly
        /// <summary>
        /// Check read-only status and throw an exception if necessary.
        /// </summary>
        private void CheckReadOnly() {
            // Only the write paths call this; reads are allowed on a read-only tree.
            if (_readOnly) {
                throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionList_ExceptionReadOnlyPermission));
            }
        }
        #endregion  // Private Method CheckReadOnly
        #endregion  // Private Methods

        #region Public Static Methods
        #region Public Static Method Load
        /// <summary>
        /// Load the global permission tree for the specified user without inherited permissions 
        /// from the specified data store.  If the optional user parameter is provided, load the 
        /// global permission list for the specified user from the specified data store.
        /// </summary>
        /// <param name="readOnly">Indicator for whether the returned tree is read-only.</param>
        /// <param name="user">User for which to load the global permission list.</param>
        /// <param name="coordinatorDataStore">Coordinator data store from which to load the global
        /// permission list.</param>
        /// <returns>Loaded permission list.</returns>
        public static PermissionTree Load(bool readOnly, User user, CoordinatorDataStore coordinatorDataStore) {
            // A null user or a user without a row gives null, whereas the group overload returns
            // an empty tree.
            if (user == null) {
                return null;
             }
            PermissionTree tree = new PermissionTree(readOnly);
            DataStore.UserRow userRow = coordinatorDataStore.DataStore.User.FindByUserId(user.Id);
            if (userRow == null) {
                return null;
            }

            foreach (DataStore.UserRightDirectoryRow directoryRow in userRow.GetUserRightDirectoryRows()) {
                DirectoryNodeType nodeType = (DirectoryNodeType)
                    Enum.Parse(typeof(DirectoryNodeType), directoryRow.DirectoryNodeTypeCode);

                PermissionList permissionList = PermissionList.Load(readOnly, directoryRow);

                // A later row for the same adjusted ID replaces an earlier one, so duplicate rows
                // leave the last one read.
                int nodeId = EffectivePermissionTree.AdjustNodeId(nodeType, directoryRow.DirectoryNodeId);
                if (tree._tree[nodeType].ContainsKey(nodeId)) {
                    tree._tree[nodeType][nodeId] = permissionList;
                } else {
                    tree._tree[nodeType].Add(nodeId, permissionList);
                }
            }
            return tree;
        }

        /// <summary>
        /// Load the global permission list for the specified user group from the specified
        /// data store.
        /// </summary>
        /// <param name="readOnly">Indicator for whether the returned tree is read-only.</param>
        /// <param name="group">User group for which to load the global permission list.</param>
        /// <param name="coordinatorDataStore">Coordinator data store from which to load the global
        /// permission list.</param>
        /// <returns>Loaded permission list.</returns>
        public static PermissionTree Load(bool readOnly, Group group, CoordinatorDataStore coordinatorDataStore) {
            PermissionTree tree = new PermissionTree(readOnly);
            // An unknown group gives an empty tree rather than null, so callers can merge it
            // directly.
            DataStore.UserGroupRow userGroupRow = coordinatorDataStore.DataStore.UserGroup.FindByUserGroupId(group.Id);
            if (userGroupRow == null) {
                return tree;
            }
            foreach (DataStore.UserGroupRightDirectoryRow directoryRow in userGroupRow.GetUserGroupRightDirectoryRows()) {
                DirectoryNodeType nodeType = (DirectoryNodeType)
                    Enum.Parse(typeof(DirectoryNodeType), directoryRow.DirectoryNodeTypeCode);

                PermissionList permissionList = PermissionList.Load(readOnly, directoryRow);

                int nodeId = EffectivePermissionTree.AdjustNodeId(nodeType, directoryRow.DirectoryNodeId);
                // A later row for the same adjusted ID replaces an earlier one, so duplicate rows
                // leave the last one read.
                if (tree._tree[nodeType].ContainsKey(nodeId)) {
                    tree._tree[nodeType][nodeId] = permissionList;
                } else {
                    tree._tree[nodeType].Add(nodeId, permissionList);
                }
            }
            return tree;
        }
        #endregion  // Method Load

        #region Public Static Method Save
        /// <summary>
        /// Save the specified global permission tree for a user into the specified data store.
        /// </summary>
        /// <param name="tree">Permission tree to save.</param>
        /// <param name="userRow">User row to save into.</param>
        public static void Save(PermissionTree tree, DataStore.UserRow userRow) {
            DataStore dataStore = (DataStore)userRow.Table.DataSet;
            // Delete all old rows
            foreach (DataStore.UserRightDirectoryRow directoryRow in userRow.GetUserRightDirectoryRows()) {
                // Permission rows are deleted before their directory row so that no child row is
                // left pointing at a deleted parent.
                foreach (DataStore.UserRightPermissionRow permissionRow in directoryRow.GetUserRightPermissionRows()) {
                    permissionRow.Delete();
                }
                directoryRow.Delete();
            }
            // Add the new rows
            foreach (DirectoryNodeType nodeType in tree._tree.Keys) {
                // Every stored node gets a directory row, even one whose list holds only nulls and
                // so writes no permission rows.
                foreach (int nodeId in tree._tree[nodeType].Keys) {
                    DataStore.UserRightDirectoryRow directoryRow = dataStore.UserRightDirectory.AddUserRightDirectoryRow(
                        userRow,
                        EnumNames.First(nodeType),  // DirectoryNodeTypeCode
                        nodeId,  // DirectoryNodeId
                        (byte)1,  // IsServerLocal
                        "Admin", // PropertyUpdatedBy
                        DateTime.Now,  // Time
                        null);  // Signature
                    PermissionList.Save(tree._tree[nodeType][nodeId], directoryRow);
                }
            }
        }

        /// <summary>
        /// Save the specified global permission tree for a user group into the specified data store.
        /// </summary>
        /// <param name="tree">Permission tree to save.</param>
        /// <param name="userGroupRow">User group row to save into.</param>
        public static void Save(PermissionTree tree, DataStore.UserGroupRow userGroupRow) {
            DataStore dataStore = (DataStore)userGroupRow.Table.DataSet;
            // Delete all old rows
            foreach (DataStore.UserGroupRightDirectoryRow directoryRow in userGroupRow.GetUserGroupRightDirectoryRows()) {
                // Permission rows are deleted before their directory row so that no child row is
                // left pointing at a deleted parent.
                foreach (DataStore.UserGroupRightPermissionRow permissionRow in directoryRow.GetUserGroupRightPermissionRows()) {
                    permissionRow.Delete();
                }
                directoryRow.Delete();
            }
            // Add the new rows
            foreach (DirectoryNodeType nodeType in tree._tree.Keys) {
                // Every stored node gets a directory row, even one whose list holds only nulls and
                // so writes no permission rows.
                foreach (int nodeId in tree._tree[nodeType].Keys) {
                    DataStore.UserGroupRightDirectoryRow directoryRow = dataStore.UserGroupRightDirectory.AddUserGroupRightDirectoryRow(
                        userGroupRow,
                        EnumNames.First(nodeType),  // DirectoryNodeTypeCode
                        nodeId,  // DirectoryNodeId
                        (byte)1,  // IsServerLocal
                        "Admin", // PropertyUpdatedBy
                        DateTime.Now,  // Time
                        null);  // Signature
                    PermissionList.Save(tree._tree[nodeType][nodeId], directoryRow);
                }
            }
        }
        #endregion  // Method Save
        #endregion  // Public Static Methods
    }
}
