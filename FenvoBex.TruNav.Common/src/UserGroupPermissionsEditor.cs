using System.Collections.Generic;

namespace FenvoBex.TruNav.Common {
    /// <summary>
    /// Edits a single group's rights in memory; nothing reaches the data store until Apply, and
    /// Initialize must run before any other member.
    /// </summary>
    public class UserGroupPermissionsEditor {
        #region Private Fields
        /// <summary>
        /// The CoordinatorDataStore object.
        /// </summary>
        private CoordinatorDataStore _coordinatorDataStore;

        /// <summary>
        /// The EffectivePermissionTree object.
        /// </summary>
        private EffectivePermissionTree _effectivePermissions;
        #endregion  // Private Fields

        #region Public Properties
        #region Public Property EffectivePermissionTree
        /// <summary>
        /// The EffectivePermissionTree object.
        /// </summary>
        public EffectivePermissionTree EffectivePermissionTree {
            get { return _effectivePermissions; }
        }
        #endregion  // Public Property EffectivePermissionTree
        #endregion  // Public Properties

        #region Public Methods
        /// <summary>
        /// Save all user group right configuration in the data store.
        /// </summary>
        /// <param name="group">User group to be applied.</param>
        public void Apply(Group group) {
            // The lock is taken on the shared DataSet so the row lookup and the save do not
            // interleave with other writers that lock the same object.
            lock (_coordinatorDataStore.DataStore) {
                // An unknown group ID yields a null row, which is passed on unchanged to Save.
                DataStore.UserGroupRow userGroupRow = _coordinatorDataStore.DataStore.UserGroup.FindByUserGroupId(group.Id);
                EffectivePermissionTree.Save(_effectivePermissions, userGroupRow);
            }
        }

        /// <summary>
        /// Check the display permissions of the indicated directory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <returns>A Dictionary of PermissionCode enumerations and AuthorizationCode
        /// enumerations that represents permission/authorization settings for the indicated directory node.</returns>
        public Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> GetDisplayPermissions(
            DirectoryNodeType nodeType, int nodeId) {
            PermissionList permissionList = _effectivePermissions.GetDisplayPermissions(nodeType, nodeId);
            if (permissionList != null) {
                return permissionList.GetDictionary();
            }
            return null;
        }

        /// <summary>
        /// Get the group connection priority setting.
        /// </summary>
        /// <returns>The group connection priority setting.</returns>
        public int? GetGroupConnectionPriority() {
            return _effectivePermissions.GetDeclaredConnectionPriority();
        }

        /// <summary>
        /// Get the node declaration indicator status of the indicated directory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <returns>The node declaration indicator.</returns>
        public bool? GetNodeDeclarationIndicator(DirectoryNodeType nodeType, int nodeId) {
            return _effectivePermissions.GetNodeDeclarationIndicator(nodeType, nodeId);
        }

        /// <summary>
        /// Load all user group right configuration in the data store.
        /// </summary>
        /// <param name="group">User group whose user rights to be loaded.</param>
        /// <param name="coordinatorDataStore">The CoordinatorDataStore object.</param>
        public void Initialize(Group group, CoordinatorDataStore coordinatorDataStore) {
            // The store and the loaded tree are both set under the same lock that Apply takes on
            // this DataSet.
            lock (coordinatorDataStore.DataStore) {
                _coordinatorDataStore = coordinatorDataStore;
                _effectivePermissions = EffectivePermissionTree.Load(group, coordinatorDataStore);
            }
        }

        /// <summary>
        /// Set the display permissions of the indicated directory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <param name="permissionCode">The permission code.</param>
        /// <param name="value">The setting of the indicated permission code.</param>
        public void SetDisplayPermissions(DirectoryNodeType nodeType, int nodeId, PermissionCodeEnum permissionCode,
            AuthorizationCodeEnum value) {
            _effectivePermissions.SetDisplayPermissions(nodeType, nodeId, permissionCode, value);
        }

        /// <summary>
        /// Set the group connection priority.
        /// Allowable value: -1..Utility.Constants.MaximumConnectionPriority
        /// </summary>
        /// <param name="connectionPriority">The connection priority setting.</param>
        public void SetGroupConnectionPriority(int connectionPriority) {
            // The range stated above is not checked here; the value is passed on as given.
            _effectivePermissions.SetDeclaredConnectionPriority(connectionPriority);
        }
        #endregion  // Public Methods
    }
}
