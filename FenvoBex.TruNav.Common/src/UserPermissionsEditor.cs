using System.Collections.Generic;
using DataStore = FenvoBex.TruNav.Common.DataStore;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Common {
    /// <summary>
    /// Edits a single user's rights, group memberships and connection priority in memory; Apply
    /// writes them to the data store, and Initialize must run first.
    /// </summary>
    public class UserPermissionsEditor {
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
        /// Save all user right configuration in the data store.
        /// </summary>
        /// <param name="user">User to be applied.</param>
        public void Apply(User user) {
            // The lock is taken on the shared DataSet so the row lookup and the save do not
            // interleave with other writers that lock the same object.
            lock (_coordinatorDataStore.DataStore) {
                DataStore.UserRow userRow = _coordinatorDataStore.DataStore.User.FindByUserId(user.Id);
                EffectivePermissionTree.Save(_effectivePermissions, userRow);
            } 
        }

        /// <summary>
        /// Get the declared user connection priority setting.
        /// </summary>
        /// <returns>The declared user connection priority setting.</returns>
        public int? GetDeclaredUserConnectionPriority() {
            return _effectivePermissions.GetDeclaredConnectionPriority();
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
        /// Get the effective user connection priority setting.
        /// </summary>
        /// <returns>The effective user connection priority setting.</returns>
        public int GetEffectiveUserConnectionPriority() {
            return _effectivePermissions.GetEffectiveConnectionPriority();
        }

        /// <summary>
        /// Get user group memebership statuses.
        /// </summary>
        /// <returns>A Dictionary of user group ID and its enabled/disabled state.</returns>
        public Dictionary<int, bool> GetGroupMembershipStatuses() {
            return _effectivePermissions.GetInheritanceStatuses();
        }

        /// <summary>
        /// Get the inherited user connection priority setting.
        /// </summary>
        /// <returns>The inherited user connection priority setting.</returns>
        public int? GetInheritedConnectionPriority() {
            return _effectivePermissions.GetInheritedConnectionPriority();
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
        /// Get the permission override status of the indicated direcory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <returns>The permissions override indicator.</returns>
        public bool? GetPermissionsOverrideStatus(DirectoryNodeType nodeType, int nodeId) {
            return _effectivePermissions.GetPermissionsOverrideStatus(nodeType, nodeId);
        }
        
        /// <summary>
        /// Load all user right configuration in the data store.
        /// </summary>
        /// <param name="user">User whose user rights to be loaded.</param>
        /// <param name="coordinatorDataStore">The CoordinatorDataStore object.</param>
        public void Initialize(User user, CoordinatorDataStore coordinatorDataStore) {
            // The store and the loaded tree are both set under the same lock that Apply takes on
            // this DataSet.
            lock (coordinatorDataStore.DataStore) {
                _coordinatorDataStore = coordinatorDataStore;
                _effectivePermissions = EffectivePermissionTree.Load(user, coordinatorDataStore);
            }
        }

        /// <summary>
        /// Test if the current user has permission to access the specified directory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <param name="permissionCode">The requested permission code.</param>
        /// <returns>True if the current user is authorized.</returns>
        public bool IsUserAuthorized(DirectoryNodeType nodeType, int nodeId, PermissionCodeEnum permissionCode) {
            // With no store or no current user the check always denies; these tests come before
            // the admin test so a null user is never dereferenced.
            if (_coordinatorDataStore == null) {
                return false;
            }
            if (_coordinatorDataStore.CurrentUser == null) {
                return false;
            }
            // An admin is allowed on every node and code without consulting the permission tree.
            if (_coordinatorDataStore.CurrentUser.IsAdmin) {
                return true;
            }
            PermissionList permissionList = _effectivePermissions.GetDisplayPermissions(nodeType, nodeId);
            if (permissionList == null) {
                return false;
            }
            // Only an explicit allow passes; NotAllowed, Denied and a code the node type does not
            // carry (Undefined) all deny.
            return permissionList.GetPermission(permissionCode) == AuthorizationCodeEnum.Allowed;

        }

        /// <summary>
        /// Tests if the current user has one of many permission to access the specified directory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <param name="permissionCodes">The requested permission codes.</param>
        /// <returns>True if the current user is authorized.</returns>
        public bool IsUserAuthorized(DirectoryNodeType nodeType, int nodeId, IList<PermissionCodeEnum> permissionCodes) {
            // Any one allowed code is enough; an empty list returns false, except that the admin
            // shortcut is never reached for it.
            foreach (PermissionCodeEnum permissionCode in permissionCodes) {
                if (IsUserAuthorized(nodeType, nodeId, permissionCode)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Set the declared user connection priority.
        /// Allowable value: -1..Utility.Constants.MaximumConnectionPriority
        /// </summary>
        /// <param name="connectionPriority">The connection priority setting.</param>
        public void SetDeclaredUserConnectionPriority(int connectionPriority) {
            // The range stated above is not checked here; the value is passed on as given.
            _effectivePermissions.SetDeclaredConnectionPriority(connectionPriority);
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
        /// Set the specified user group membership status.
        /// </summary>
        /// <param name="userGroupId">The user group ID.</param>
        /// <param name="enabled">State of the user group: enabled/disabled.</param>
        public void SetGroupMembershipStatus(int userGroupId, bool enabled) {
            _effectivePermissions.SetInheritanceStatus(userGroupId, enabled);
        }

        /// <summary>
        /// Set the permissions override status of the indicated directory node.
        /// </summary>
        /// <param name="nodeType">The directory node type.</param>
        /// <param name="nodeId">The directory node ID.</param>
        /// <param name="overrideStatus">True to indicate inheritance override</param>
        public void SetPermissionsOverrideStatus(DirectoryNodeType nodeType, int nodeId, bool overrideStatus) {
            _effectivePermissions.SetPermissionsOverrideStatus(nodeType, nodeId, overrideStatus);
        }
        #endregion  // Public Methods
    }
}
