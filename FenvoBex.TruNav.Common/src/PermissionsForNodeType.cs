using System;
using System.Collections.Generic;
using System.Linq;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Common {
    /// <summary>
    /// Class to encapsulate user rights and group rights per node type.
    /// </summary>
    public class PermissionsForNodeType {
        #region Private Fields
        /// <summary>
        /// The list of permissions and access that the user or group is allowed to access on this
        /// directory node type.
        /// </summary>
        /// <remarks>True indicates access allowed.  False indicates access denied.  Null indicates
        /// not applicable.</remarks>
        private readonly Dictionary<PermissionCodeEnum, bool?> _list;

        /// <summary>
        /// Directory node type for this permission list.
        /// </summary>
        private readonly DirectoryNodeType _nodeType;
        #endregion  // Private Fields

        #region Public Properties
        #region Public Property NodeType
        /// <summary>
        /// Directory node type for this permission list.
        /// </summary>
        public DirectoryNodeType NodeType {
            get { return _nodeType; }
        }
        #endregion  // Public Property NodeType
        #endregion  // Public Properties

        #region Public Methods
        #region Constructors
        /// <summary>
        /// Constructor for PermissionsForNodeType class.
        /// </summary>
        /// <param name="nodeType">The directory node type for which the permissions are defined.</param>
        public PermissionsForNodeType(DirectoryNodeType nodeType)
            : this(nodeType, null) {
        }

        /// <summary>
        /// Constructor for PermissionsForNodeType class.
        /// </summary>
        /// <param name="nodeType">The directory node type for this permission list.</param>
        /// <param name="source">Source list to be copied within this list.</param>
        public PermissionsForNodeType(DirectoryNodeType nodeType, PermissionsForNodeType source) {
            // The node type is fixed for the life of the list; merge, diff and tree insertion all
            // reject a list whose node type differs.
            _nodeType = nodeType;

            // Get the list of settable permissions for this node type.
            IList<PermissionCodeEnum> codeList = GetSettablePermissions(_nodeType);

            // Initialize the permission list with the permission codes for this node type.
            _list = new Dictionary<PermissionCodeEnum, bool?>();

            // Only codes returned by GetSettablePermissions become keys, so the key set is fixed
            // at construction and later SetValue calls on any other code are silently ignored.
            foreach (PermissionCodeEnum permissionCode in codeList) {
                // Skip the special case do not-care
                if (permissionCode == PermissionCodeEnum.None) {
                    // None never becomes a key even if it appears in the settable list, so it
                    // can never be stored, compared or saved.
                    continue;
                }

                // If this permission code exists in the source list, copy it.
                if (source != null && source._list.ContainsKey(permissionCode)) {
                    // Only codes valid for this node type are copied; source entries outside that
                    // set are dropped, so copying from a list of a wider node type narrows it.
                    _list.Add(permissionCode, source._list[permissionCode]);
                } else {
                    // Does not exist in source list: set to undefined.
                    _list.Add(permissionCode, null);
                }
            }
        }
        #endregion  // Constructors

        /// <summary>
        /// Get a dictionary structure that represents all changed permissions from this PermissionList
        /// to a new specified permission list.
        /// </summary>
        /// <param name="newPermissionList">The new permission list to compare with.</param>
        /// <returns>A Dictionary of PermissionCode enumerations and new AuthorizationCode enumerations that
        /// represents the changed permissions.</returns>
        public Dictionary<PermissionCodeEnum, bool?> GetChangedPermissions(PermissionsForNodeType newPermissionList) {
            // Both lists must share a node type, otherwise the key sets may differ and the lookups
            // below would fail.
            if (_nodeType != newPermissionList.NodeType) {
                throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionNodeTypeMismatch));
            }
            Dictionary<PermissionCodeEnum, bool?> changedPermissions = new Dictionary<PermissionCodeEnum, bool?>();

            foreach (PermissionCodeEnum permissionCode in _list.Keys) {
                // Check if this permission changed
                bool? oldPermissionValue = _list[permissionCode];
                // The indexer assumes the new list holds every key of this one, which the node
                // type check above guarantees because both key sets come from
                // GetSettablePermissions.
                bool? newPermissionValue = newPermissionList._list[permissionCode];

                // Lifted comparison on bool? treats null as a distinct value, so a change from
                // true or false to null (not allowed) is reported as a change with a null value.
                if (oldPermissionValue != newPermissionValue) {
                    changedPermissions.Add(permissionCode, newPermissionList._list[permissionCode]);
                }
            }
            return changedPermissions;
        }

        /// <summary>
        /// Get a dictionary structure that represents all permissions for node kind set with 
        /// this instance.
        /// </summary>
        /// <returns>A dictionary of Permission code enumerations and respective Authorization
        /// code enumerations that represents the permissions for node kind set with 
        ///this instance.</returns>
        public Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> GetDictionary() {
            // Every key appears in the result; null entries come out as NotAllowed, never
            // Undefined.
            Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> result = new Dictionary<PermissionCodeEnum, AuthorizationCodeEnum>();

            foreach (PermissionCodeEnum permissionCode in _list.Keys) {
                result.Add(permissionCode, GetPermission(permissionCode));
            }
            return result;
        }

        /// <summary>
        /// Lookup a permission for a permission code and return the associated value.
        /// </summary>
        /// <param name="permissionCode">The permission code enumeration.</param>
        /// <returns>The permission value (AuthorizationCodeEnum) corresponding to the permission code
        /// for this directory node type: Denied, Allowed, or undefined.</returns>
        public AuthorizationCodeEnum GetPermission(PermissionCodeEnum permissionCode) {
            // Undefined is returned only for codes this node type does not carry; a carried code
            // that is unset reads as NotAllowed.
            if (_list.ContainsKey(permissionCode)) {
                return ConvertToAuthorization(_list[permissionCode]);
            }
            return AuthorizationCodeEnum.Undefined;
        }

        /// <summary>
        /// Compare the specified permissions dictionary with this permission list for differences.
        /// </summary>
        /// <param name="newPermissions">The new dictionary to compare.</param>
        /// <returns>True if the specified dictionary has different content when compared to
        /// these permissions.</returns>
        public bool IsDifferent(Dictionary<PermissionCodeEnum, bool?> newPermissions) {
            // Only this list's keys are checked, so extra codes present only in the argument never
            // make the result true.
            foreach (PermissionCodeEnum permissionCode in _list.Keys) {
                if (newPermissions.ContainsKey(permissionCode)) {
                    // New permission list has the permission code - compare the values
                    if (_list[permissionCode] != newPermissions[permissionCode]) {
                        return true;
                    }
                } else {
                    // New permission list doesn't have the permission code
                    if (_list[permissionCode] != null) {
                        // A missing code counts as null, so it only differs when this list holds
                        // an explicit allow or deny.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Merge values from the specified source permission list with this instance and
        /// produced a consolidated permission list.
        /// <param name="source">The source permission list.</param>
        /// </summary>
        public void MergeFrom(PermissionsForNodeType source) {
            // The read-only flag is passed as false, yet the overload below does not read it, so
            // both overloads behave the same.
            MergeFrom(source, false);
        }

        /// <summary>
        /// Merge values from the specified source permission list with this instance and
        /// produced a consolidated permission list.
        /// </summary>
        /// <param name="source">The source permission list.</param>
        /// <param name="ignoreReadOnly">If true, ignore changes to read-only permissions.</param>
        public void MergeFrom(PermissionsForNodeType source, bool ignoreReadOnly) {
            // Source and destination must share a node type so that every source key exists in
            // this list's dictionary.
            if (_nodeType != source.NodeType) {
                throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionNodeTypeMismatch));
            }

            // Copy source to this object if the destination's value is not denied.
            foreach (PermissionCodeEnum permissionCode in source._list.Keys) {
                // null == null is always true; so compare with false.
                if (_list[permissionCode] != false) {
                    // Destination value is not denied.
                    if (source._list[permissionCode] != null) {
                        // Check if new setting is different than existing setting
                        if (source._list[permissionCode] != _list[permissionCode]) {
                            // Copy source value to destination.
                            SetValue(permissionCode, source._list[permissionCode]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reset the permissions for the indicated permission codes for the indicated node.
        /// </summary>
        /// <param name="changedPermissions">A Dictionary of PermissionCode enumerations and new AuthorizationCode
        /// enumerations that specifies the permission settings to be changed.</param>
        public void ResetPermissions(Dictionary<PermissionCodeEnum, bool?> changedPermissions) {
            // The settable set is rebuilt for each call; it is used only to validate the incoming
            // codes.
            IList<PermissionCodeEnum> settablePermissions = GetSettablePermissions(_nodeType);

            foreach (PermissionCodeEnum permissionCode in changedPermissions.Keys) {
                // ConfigureServer is let through even on node types that do not carry it, so it
                // can trigger its dependency rule below while the value itself is dropped by
                // SetValue.
                if (!settablePermissions.Contains(permissionCode)
                    && (permissionCode != PermissionCodeEnum.ConfigureServer)) {
                    // Invalid permission code for this node type
                    throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionList_ExceptionInvalidPermission));
                }
                // A null in the change set becomes NotAllowed, so it clears the code and applies
                // the not-allowed dependency rules.
                AuthorizationCodeEnum permission = ConvertToAuthorization(changedPermissions[permissionCode]);
                // Codes are applied in dictionary order and each one runs its dependency rules, so
                // a later entry can overwrite a value that an earlier rule set.
                SetPermission(permissionCode, permission);
            }
        }

        /// <summary>
        /// Set a permission for a permission code to the specified permission value.
        /// <param name="permissionCode">The permission code enumeration.</param>
        /// <param name="value">The permission value (AuthorizationCodeEnum): Denied, Allowed, or NotAllowed.</param>
        /// </summary>
        public void SetPermission(PermissionCodeEnum permissionCode, AuthorizationCodeEnum value) {

            // Undefined is never stored; only ConfigureServer may name a code this list does not
            // carry, and its own value is then ignored by SetValue.
            if (value == AuthorizationCodeEnum.Undefined
                || (!_list.ContainsKey(permissionCode)
                && permissionCode != PermissionCodeEnum.ConfigureServer)) {
                // Invalid arguments
                throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionList_ExceptionInvalidArguments));
            }
            // The value is written first and the dependency rules run afterwards, so a rule may
            // change other codes but never the one just set.
            switch (value) {
                case AuthorizationCodeEnum.Allowed:
                    SetValue(permissionCode, true);
                    ApplyPermissionDependencyForAllowed(permissionCode);
                    break;
                case AuthorizationCodeEnum.NotAllowed:
                    SetValue(permissionCode, null);
                    ApplyPermissionDependencyForNotAllowed(permissionCode);
                    break;
                // Every value that reaches this branch is Denied, because Undefined was rejected
                // above.
                default:
                    // AuthorizationCodeEnum.Denied;
                    SetValue(permissionCode, false);
                    ApplyPermissionDependencyForDenied(permissionCode);
                    break;
            }
        }
        #endregion  // Public Methods

        #region Private Methods
        #region Private Method ConvertToAuthorization
        /// <summary>
        /// Convert the permission value Boolean? to the AuthorizationCodeEnum equivalent.
        /// </summary>
        /// <param name="value">The permission value being validated.</param>
        private AuthorizationCodeEnum ConvertToAuthorization(bool? value) {
            AuthorizationCodeEnum authorization;
            // null maps to NotAllowed, false to Denied and true to Allowed; Undefined is never
            // produced here.
            if (value == null) {
                authorization = AuthorizationCodeEnum.NotAllowed;
            } else if (value == false) {
                authorization = AuthorizationCodeEnum.Denied;
            } else {
                authorization = AuthorizationCodeEnum.Allowed;
            }
            return authorization;
        }
        #endregion  // Method ConvertToAuthorization

        #region Private Method ApplyPermissionDependencyForAllowed
        /// <summary>
        /// Apply the permission dependency rules when Allowed (KWA diagrams).
        /// </summary>
        /// <param name="permissionCode">Permission affected.</param>
        private void ApplyPermissionDependencyForAllowed(PermissionCodeEnum permissionCode) {
            // Allowing a code also allows the code it needs. Allowing WatchPlaybackVideoHBW sets
            // WatchPlaybackVideo, but only directly, since SetValue does not chain, so
            // WatchLiveVideo is not raised in that case.
            switch (permissionCode) {
                case PermissionCodeEnum.AcknowledgeNotifications:
                    SetValue(PermissionCodeEnum.ViewNotifications, true);
                    break;
                case PermissionCodeEnum.ExportVideo:
                case PermissionCodeEnum.ViewDiskAnalysis:
                case PermissionCodeEnum.WatchPlaybackVideoHBW:
                    SetValue(PermissionCodeEnum.WatchPlaybackVideo, true);
                    break;
                case PermissionCodeEnum.WatchVideoHBW:
                case PermissionCodeEnum.WatchPlaybackVideo:
                case PermissionCodeEnum.PanTiltZoom:
                    SetValue(PermissionCodeEnum.WatchLiveVideo, true);
                    break;
                default:
                    break;
            }
        }
        #endregion  // Method ApplyPermissionDependencyForAllowed

        #region Private Method ApplyPermissionDependencyForDenied
        /// <summary>
        /// Apply the permission dependency rules when Denied (KWA diagrams).
        /// </summary>
        /// <param name="permissionCode">Permission affected.</param>
        private void ApplyPermissionDependencyForDenied(PermissionCodeEnum permissionCode) {
            // Denying a prerequisite denies what depends on it; SetValue does not run further
            // rules, so indirect dependents are listed directly.
            switch (permissionCode) {
                case PermissionCodeEnum.WatchPlaybackVideo:
                    SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, false);
                    SetValue(PermissionCodeEnum.ExportVideo, false);
                    SetValue(PermissionCodeEnum.ViewDiskAnalysis, false);
                    break;
                case PermissionCodeEnum.ConfigureServer:
                    // These codes exist only on some node types; SetValue skips any that this list
                    // does not carry.
                    SetValue(PermissionCodeEnum.ManageDeviceFolders, false);
                    SetValue(PermissionCodeEnum.ManageDevices, false);
                    break;
                case PermissionCodeEnum.ViewNotifications:
                    SetValue(PermissionCodeEnum.AcknowledgeNotifications, false);
                    break;
                case PermissionCodeEnum.WatchLiveVideo:
                    SetValue(PermissionCodeEnum.WatchPlaybackVideo, false);
                    SetValue(PermissionCodeEnum.PanTiltZoom, false);
                    SetValue(PermissionCodeEnum.WatchVideoHBW, false);
                    SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, false);
                    SetValue(PermissionCodeEnum.ExportVideo, false);
                    SetValue(PermissionCodeEnum.ViewDiskAnalysis, false);
                    break;
            }
        }
        #endregion  // Method ApplyPermissionDependencyForDenied

        #region Private Method ApplyPermissionDependencyForNotAllowed
        /// <summary>
        /// Apply the permission dependency rules when Not Allowed (KWA diagrams).
        /// </summary>
        /// <param name="permissionCode">Permission affected.</param>
        private void ApplyPermissionDependencyForNotAllowed(PermissionCodeEnum permissionCode) {
            // Withdrawing a prerequisite clears only dependents that were allowed; dependents that
            // are denied stay denied.
            bool? permission;
            switch (permissionCode) {
                case PermissionCodeEnum.ConfigureServer:
                    if (_list.ContainsKey(PermissionCodeEnum.ManageDeviceFolders)) {
                        permission = _list[PermissionCodeEnum.ManageDeviceFolders];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.ManageDeviceFolders, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.ManageDevices)) {
                        permission = _list[PermissionCodeEnum.ManageDevices];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.ManageDevices, null);
                        }
                    }
                    break;
                case PermissionCodeEnum.ViewNotifications:
                    // This clears AcknowledgeNotifications whatever its value, unlike the other
                    // cases, so an explicit deny on it is also lost.
                    SetValue(PermissionCodeEnum.AcknowledgeNotifications, null);
                    break;
                case PermissionCodeEnum.WatchLiveVideo:
                    if (_list.ContainsKey(PermissionCodeEnum.WatchPlaybackVideo)) {
                        permission = _list[PermissionCodeEnum.WatchPlaybackVideo];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.WatchPlaybackVideo, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.PanTiltZoom)) {
                        permission = _list[PermissionCodeEnum.PanTiltZoom];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.PanTiltZoom, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.WatchVideoHBW)) {
                        permission = _list[PermissionCodeEnum.WatchVideoHBW];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.WatchVideoHBW, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.WatchPlaybackVideoHBW)) {
                        permission = _list[PermissionCodeEnum.WatchPlaybackVideoHBW];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.ExportVideo)) {
                        permission = _list[PermissionCodeEnum.ExportVideo];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.ExportVideo, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.ViewDiskAnalysis)) {
                        permission = _list[PermissionCodeEnum.ViewDiskAnalysis];
                        if ((permission != null) && (permission == true)) {
                            SetValue(PermissionCodeEnum.ViewDiskAnalysis, null);
                        }
                    }
                    break;
            }
        }
        #endregion  // Method ApplyPermissionDependencyForNotAllowed

        #region Private Method SetValue
        /// <summary>
        /// Set a value corresponding to the specified permission code.
        /// </summary>
        /// <param name="permissionCode">The permission code enumeration.</param>
        /// <param name="value">The permission value: true (allowed), false (denied) or null (not allowed).</param>
        private void SetValue(PermissionCodeEnum permissionCode, bool? value) {
            // Codes outside the key set are ignored without error, which is what lets the
            // dependency rules and loaders touch codes a node type lacks.
            if (_list.ContainsKey(permissionCode)) {
                _list[permissionCode] = value;
            }
        }
        #endregion  // Method SetValue
        #endregion // Private Methods

        #region Public Static Methods
        #region Public Static Method GetSettablePermissions
        /// <summary>
        /// Return the the list of permissions that can be set for the indicated directory node type.
        /// </summary>
        /// <param name="nodeType">Directory node type.</param>
        /// <returns>A list of permissions setable for the specified directory node type.</returns>
        public static IList<PermissionCodeEnum> GetSettablePermissions(DirectoryNodeType nodeType) {
            // Each group of codes is the share of rights for one level of the directory; the
            // switch below shows which levels receive which groups.
            PermissionCodeEnum[] xmlAccess = new PermissionCodeEnum[] {
                PermissionCodeEnum.ConfigureServer,
                PermissionCodeEnum.ManagerUsersPermissions
            };

            PermissionCodeEnum[] recordingsAccess = new PermissionCodeEnum[] {
                PermissionCodeEnum.ManageDeviceFolders
            };

            PermissionCodeEnum[] devicesAccess = new PermissionCodeEnum[] {
                PermissionCodeEnum.ManageDevices,
                PermissionCodeEnum.ViewDeviceDiagnostics,
                PermissionCodeEnum.ViewNotifications,
                PermissionCodeEnum.AcknowledgeNotifications
            };

            PermissionCodeEnum[] videoAccess = new PermissionCodeEnum[] 
                {   PermissionCodeEnum.WatchPlaybackVideo,
                    PermissionCodeEnum.WatchPlaybackVideoHBW,
                    PermissionCodeEnum.WatchVideoHBW,
                    PermissionCodeEnum.WatchLiveVideo,
                    PermissionCodeEnum.ExportVideo,
                    PermissionCodeEnum.ViewDiskAnalysis,
                    PermissionCodeEnum.PanTiltZoom
                };

                List<PermissionCodeEnum> settablePermissions = new List<PermissionCodeEnum>();

                // Server gets all four groups, DeviceFolder loses the server group, Device also
                // loses ManageDeviceFolders, and Camera has the same codes as Device in a
                // different order.
                switch (nodeType) {
                    case DirectoryNodeType.Server:
                        settablePermissions.AddRange(videoAccess);
                        settablePermissions.AddRange(devicesAccess);
                        settablePermissions.AddRange(recordingsAccess);
                        settablePermissions.AddRange(xmlAccess);
                        break;
                    case DirectoryNodeType.DeviceFolder:
                        settablePermissions.AddRange(videoAccess);
                        settablePermissions.AddRange(devicesAccess);
                        settablePermissions.AddRange(recordingsAccess);
                        break;
                    case DirectoryNodeType.Device:
                        settablePermissions.AddRange(videoAccess);
                        settablePermissions.AddRange(devicesAccess);
                        break;
                    case DirectoryNodeType.Camera:
                        settablePermissions.AddRange(devicesAccess);
                        settablePermissions.AddRange(videoAccess);
                        break;
                    default:
                        // Any node type without a case here throws, so a new DirectoryNodeType
                        // value needs a case before a list can be built for it.
                        throw new ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionUnhandledNodeType) + nodeType.ToString());
                }
            return settablePermissions;
        }
        #endregion  // Method GetSettablePermissions

        #region Public Static Method HasPermissionItem
        /// <summary>
        /// Return true if any item in the list has a value.
        /// </summary>
        /// <param name="permissionList">A permission list.</param>
        public static bool HasPermissionItem(PermissionsForNodeType permissionList) {
            // Null means not set; a list holding only nulls reports no items.
            foreach ( PermissionCodeEnum permissionCode in permissionList._list.Keys) {
                if (permissionList._list[permissionCode] != null) {
                    return true;
                }
            }
            return false;
        }
        #endregion  // Method HasPermissionItem

        #region Public Static Method Load
        /// <summary>
        /// Load a permission list using the specified user right directory row.
        /// </summary>
        /// <param name="directoryRow">A user right directory row.</param>
        /// <returns>Loaded permission list.</returns>
        public static PermissionsForNodeType Load(DataStore.UserRightDirectoryRow directoryRow) {
            // Enum.Parse throws on a stored node type or permission code name that the enum does
            // not define.
            PermissionsForNodeType permissionList = new PermissionsForNodeType((DirectoryNodeType)
                Enum.Parse(typeof(DirectoryNodeType), directoryRow.DirectoryNodeTypeCode));
            foreach (DataStore.UserRightPermissionRow permissionRow in directoryRow.GetUserRightPermissionRows()) {
                PermissionCodeEnum permissionCode = (PermissionCodeEnum)
                    Enum.Parse(typeof(PermissionCodeEnum), permissionRow.PermissionCode);

                // Any stored Allowed value other than 1 loads as a deny, so rows always yield true
                // or false, never null.
                permissionList.SetValue(permissionCode, permissionRow.Allowed == 1);
            }
            return permissionList;
        }

        /// <summary>
        /// Load a permission list using the specified user group right directory row.
        /// </summary>
        /// <param name="directoryRow">A user group right directory row.</param>
        /// <returns>Loaded permission list.</returns>
        public static PermissionsForNodeType Load(DataStore.UserGroupRightDirectoryRow directoryRow) {
            PermissionsForNodeType permissionList = new PermissionsForNodeType((DirectoryNodeType)
                Enum.Parse(typeof(DirectoryNodeType), directoryRow.DirectoryNodeTypeCode));
            foreach (DataStore.UserGroupRightPermissionRow permissionRow in directoryRow.GetUserGroupRightPermissionRows()) {
                PermissionCodeEnum permissionCode = (PermissionCodeEnum)
                    Enum.Parse(typeof(PermissionCodeEnum), permissionRow.PermissionCode);

                permissionList.SetValue(permissionCode, permissionRow.Allowed == 1);
            }
            return permissionList;
        }
        #endregion  // Method Load

        #region Public Static Method Save
        /// <summary>
        /// Save the specified permission list (of the specified node type) into the specified
        /// user group right directory row of the specified data store.
        /// </summary>
        /// <param name="permissionList">Permission list to save.</param>
        /// <param name="directoryRow">User group right directory row to save into.</param>
        public static void Save(PermissionsForNodeType permissionList, DataStore.UserGroupRightDirectoryRow directoryRow) {
            // The new rows are added to the same DataSet that owns the directory row.
            DataStore dataStore = (DataStore)directoryRow.Table.DataSet;
            // Delete all old rows
            foreach (DataStore.UserGroupRightPermissionRow permissionRow in directoryRow.GetUserGroupRightPermissionRows()) {
                // Delete only marks the rows, so they remain in the DataSet until changes are
                // accepted or written out.
                permissionRow.Delete();
            }

            // Add the new rows
            foreach (PermissionCodeEnum permissionCode in permissionList._list.Keys) {
                bool? permission = permissionList._list[permissionCode];
                // Save permission if the permission is defined.
                if (permission != null) {
                    dataStore.UserGroupRightPermission.AddUserGroupRightPermissionRow(
                        directoryRow,
                        EnumNames.First(permissionCode),  // PermissionCode
                        (permission == true) ? (byte)1 : (byte)0,  // Allowed
                        (byte)1,  // IsServerLocal
                        "Admin", // PropertyUpdatedBy
                        DateTime.Now,  // Time
                        null);  // Signature
                }
            }
        }

        /// <summary>
        /// Save the specified permission list (of the specified node type) into the specified
        /// user right directory row of the specified data store.
        /// </summary>
        /// <param name="permissionList">Permission list to save.</param>
        /// <param name="directoryRow">User right directory row to save into.</param>
        public static void Save(PermissionsForNodeType permissionList, DataStore.UserRightDirectoryRow directoryRow) {
            // The new rows are added to the same DataSet that owns the directory row.
            DataStore dataStore = (DataStore)directoryRow.Table.DataSet;

            // Delete all old rows
            foreach (DataStore.UserRightPermissionRow permissionRow in directoryRow.GetUserRightPermissionRows()) {
                // Delete only marks the rows, so they remain in the DataSet until changes are
                // accepted or written out.
                permissionRow.Delete();
            }

            // Add the new rows
            foreach (PermissionCodeEnum permissionCode in permissionList._list.Keys) {
                bool? permission = permissionList._list[permissionCode];
                // Save permission if the permission is defined.
                if (permission != null) {
                    dataStore.UserRightPermission.AddUserRightPermissionRow(
                        directoryRow,
                        EnumNames.First(permissionCode),  // PermissionCode
                        (permission == true) ? (byte)1 : (byte)0,  // Allowed
                        (byte)1,  // IsServerLocal
                        "Admin", // PropertyUpdatedBy
                        DateTime.Now,  // Time
                        null);  // Signature
                }
            }
        }
        #endregion  // Method Save 
        #endregion  // Public Static Methods
    }
}
