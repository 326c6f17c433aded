using System;
using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// This class represents the permissions allowed, not allowed or denied for a specific node type.
    /// This class is used when specifing permissions for a directory node in the config tool
    /// and when displaying the explicit permissions for that node in the end user client..
    /// A different permission list will be created for each node type (DirectoryNodeType).
    /// Each permission list has all operations possible for the given DirectoryNodeType.
    /// </summary>
    public class PermissionList
    {
        /// <summary>
        /// null means not set (NotAllowed), true means Allowed and false means Denied.
        /// </summary>
        DirectoryNodeType _nodeType;
        bool _readOnly;
        Dictionary<PermissionCodeEnum, bool?> _list;

        #region Constructors

        public PermissionList(bool readOnly, DirectoryNodeType nodeType)
            : this(readOnly, nodeType, null)
        {
      
        }

        /// <summary>
        /// The keys are fixed to the settable permissions for nodeType. Values are copied from
        /// source only for codes that the source also holds, and all other codes start as null.
        /// Later code assumes that membership in _list means the permission applies to this node
        /// type.
        /// </summary>
        public PermissionList(bool readOnly, DirectoryNodeType nodeType, PermissionList source)
        {
            _readOnly = readOnly;
            _nodeType = nodeType;

            IList<PermissionCodeEnum> permissions = PermissionList.GetSettablePermissions(_nodeType);

            // None is never stored as a key.
            _list = new Dictionary<PermissionCodeEnum, bool?>();

            foreach (PermissionCodeEnum permission in permissions)
            {
                if (permission != PermissionCodeEnum.None)
                {
                    if (source != null && source._list.ContainsKey(permission))
                    {
                        _list.Add(permission, source._list[permission]);
                    }
                    else
                    {
                        _list.Add(permission, null);
                    }
                }
            }
        }

        #endregion Constructors
        #region Properties

        public DirectoryNodeType NodeType
        {
            get { return _nodeType; }
        }

        public bool ReadOnly
        {
            get { return _readOnly; }
        }

        #endregion Properties
        #region Public Methods

        /// <summary>
        /// This method returns the differences in this object's permissions
        /// and the newPermissionList passed in
        /// </summary>
        /// <param name="newPermissionList"></param>
        /// <returns></returns>
        public Dictionary<PermissionCodeEnum, bool?> GetChangedPermissions(PermissionList newPermissionList)
        {
            // Both lists must have the same node type. They then have the same key set, so
            // indexing the other list by these keys cannot miss.
            if (_nodeType != newPermissionList.NodeType)
            {
                throw new System.ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionNodeTypeMismatch));
            }

            Dictionary<PermissionCodeEnum, bool?> list = new Dictionary<PermissionCodeEnum, bool?>();

            foreach (PermissionCodeEnum code in _list.Keys)
            {
                bool? myValue = _list[code];
                bool? newValue = newPermissionList._list[code];
                // bool? inequality treats null as a distinct value, so a change between null and
                // false is reported.
                if (myValue != newValue) //handles null
                {
                    // The result maps each changed code to its new value, which may be null
                    // (unset).
                    list.Add(code, newPermissionList._list[code]);
                }
            }

            return list;
        }

        /// <summary>
        /// Return the permissions code as an enumeration to unique permission string - exclude Undefined
        /// </summary>
        /// <returns></returns>
        public Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> GetDictionary()
        {
            // Every settable code appears once, with null mapped to NotAllowed.
            Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> list = new Dictionary<PermissionCodeEnum, AuthorizationCodeEnum>();

            foreach (PermissionCodeEnum code in _list.Keys)
            {
                list.Add(code, GetPermission(code));
            }

            return list;
        }

        public AuthorizationCodeEnum GetPermission(PermissionCodeEnum permissionCode)
        {
            // Codes that do not apply to this node type report Undefined, not NotAllowed.
            if (!_list.ContainsKey(permissionCode))
            {
                return AuthorizationCodeEnum.Undefined;
            }

            return ConvertToAuthorization(_list[permissionCode]);
        }

        /// <summary>
        /// Returns true if any permissions are different in the parameter list - value sematics
        /// </summary>
        /// <param name="newPermissions"></param>
        /// <returns></returns>
        public bool IsDifferent(Dictionary<PermissionCodeEnum, bool?> newPermissions)
        {
            // A code missing from newPermissions is treated as null. Keys in newPermissions that
            // this list lacks are ignored.
            foreach (PermissionCodeEnum code in _list.Keys)
            {
                if (!newPermissions.ContainsKey(code))
                {
                    if (_list[code] != null) //null value sematics
                    {
                        return true;
                    }
                    continue;
                }

                bool? myValue = _list[code];
                bool? newValue = newPermissions[code];
                if (myValue != newValue)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Merge two permission lists.
        /// </summary>
        /// <param name="source">Source set of permissions in a list.</param>
        public void MergeFrom(PermissionList source)
        {
            this.MergeFrom(source, false);
        }

        /// <summary>
        /// Merge two defined lists - allowed or denied into a target permission list.
        /// </summary>
        /// <param name="source">Supplier of permissions being incorporated into this permission list.</param>
        /// <param name="ignoreReadOnly">If true, then the target permission list which has the MergeFrom method called agains it will be modified.  This 
        ///     applies even if the target permission list is read only.</param>
        public void MergeFrom(PermissionList source, bool ignoreReadOnly)
        {
            // With ignoreReadOnly set, a read-only list can be merged into, for example when
            // building aggregates.
            if (!ignoreReadOnly)
            {
                this.CheckReadOnly();
            }

            if (_nodeType != source.NodeType)
            {
                throw new System.ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionNodeTypeMismatch));
            }

            IncludePermissionsFrom(source);
        }

        /// <summary>
        /// Merge rule: a Denied (false) value in this list is never overwritten. A null value in
        /// the source never clears anything. Any other source value replaces this list's value. For
        /// example, target {A:false, B:null, C:true} merged with source {A:true, B:true, C:false}
        /// gives {A:false, B:true, C:false}. Dependency rules are not applied here, and the
        /// read-only flag is not checked.
        /// </summary>
        public void IncludePermissionsFrom(PermissionList source)
        { 
            foreach (PermissionCodeEnum defaultListCode in source._list.Keys)
            {
                bool? mySourcePermission;

                //Skip adding permissions that are not applicable to target node type
                if (!_list.ContainsKey(defaultListCode))
                {
                    continue;
                }
                mySourcePermission = _list[defaultListCode];
                if (mySourcePermission == false) //denied
                {
                    continue;
                }
                mySourcePermission = source._list[defaultListCode];
                if (mySourcePermission != null) //explicity allowed or not allowed
                {
                    mySourcePermission = source._list[defaultListCode];
                    //Merge non-null values
                    if (mySourcePermission != _list[defaultListCode])
                    {
                        this.SetValue(defaultListCode, source._list[defaultListCode]);
                    }
                }
            }
        }

        /// <summary>
        /// Each change goes through SetPermission, so dependency rules and the read-only check
        /// apply. Later entries can override dependencies set by earlier ones, depending on
        /// dictionary order.
        /// </summary>
        public void ResetPermissions(Dictionary<PermissionCodeEnum, bool?> changedPermissions)
        {
            IList<PermissionCodeEnum> permissions = PermissionList.GetSettablePermissions(_nodeType);

            foreach (PermissionCodeEnum code in changedPermissions.Keys)
            {
                // ConfigureServer is accepted even on node types that do not hold it, so that its
                // dependents, such as ManageDevices, still get updated.
                if (!permissions.Contains(code) && code != PermissionCodeEnum.ConfigureServer)
                {
                    throw new System.ApplicationException(CoordinatorText.GetText(TextId.PermissionList_ExceptionInvalidPermission));
                }

                AuthorizationCodeEnum value = ConvertToAuthorization((bool?)changedPermissions[code]);

                this.SetPermission(code, value, null);
            }
        }

        public delegate void AllowConfigServerDelegate();

        /// <summary>
        /// Throws if the list is read-only, if value is Undefined, or if the code does not apply to
        /// this node type (ConfigureServer excepted). The value is stored first and the dependent
        /// permissions are updated after it. A dependent that this node type lacks is skipped
        /// silently by SetValue.
        /// </summary>
        public void SetPermission(PermissionCodeEnum permissionCode, AuthorizationCodeEnum value, AllowConfigServerDelegate allowConfigServerDelegate)
        {
            CheckReadOnly();

            if (value == AuthorizationCodeEnum.Undefined || (!_list.ContainsKey(permissionCode) && permissionCode != PermissionCodeEnum.ConfigureServer))
            {
                throw new System.ApplicationException(CoordinatorText.GetText(TextId.PermissionList_ExceptionInvalidArguments));
            }

            switch (value)
            {
                // Clearing a permission also clears the permissions that require it.
                case AuthorizationCodeEnum.NotAllowed:
                    this.SetValue(permissionCode, null);
                    this.ApplyPermissionDependencyForNotAllowed(permissionCode);
                    break;

                // Allowing a permission also allows the permissions it implies.
                case AuthorizationCodeEnum.Allowed:
                    this.SetValue(permissionCode, true);
                    this.ApplyPermissionDependencyForAllowed(permissionCode, allowConfigServerDelegate);
                    break;

                // Any other value (Denied) denies the permission and the permissions that require
                // it.
                default:
                    this.SetValue(permissionCode, false);
                    this.ApplyPermissionDependencyForDenied(permissionCode);
                    break;
            }
        }

        /// <summary>
        /// This mapping between bool? and the authorization code is the one that Load and Save rely
        /// on.
        /// </summary>
        AuthorizationCodeEnum ConvertToAuthorization(bool? value)
        {
            if (value == null) //null means NotAllowed
            {
                return AuthorizationCodeEnum.NotAllowed;
            }
            else if (value == false) //false means Denied
            {
                return AuthorizationCodeEnum.Denied;
            }
            else //true means Allowed
            {
                return AuthorizationCodeEnum.Allowed;
            }
        }

        void CheckReadOnly()
        {
            if (_readOnly)
            {
                throw new System.ApplicationException(CoordinatorText.GetText(TextId.PermissionList_ExceptionReadOnlyPermission));
            }
        }

        /// <summary>
        /// The permissions must be efected where a permission, if allowed, automatically
        /// allows another permission. For example, if the user is allowed to watch 
        /// recorded video then the user is also allowed to watch live video
        /// </summary>
        /// <param name="permissionCode"></param>
        void ApplyPermissionDependencyForAllowed(PermissionCodeEnum permissionCode, AllowConfigServerDelegate allowConfigServerDelegate)
        {
            // Implied permissions are set to true even if they were Denied, so allowing a
            // permission can override an earlier deny on its prerequisites.
            switch (permissionCode)
            {
                case PermissionCodeEnum.AcknowledgeNotifications:
                    this.SetValue(PermissionCodeEnum.ViewNotifications, true);
                    break;

                // These imply playback, and playback implies live video. Both are set here because
                // SetValue does not cascade.
                case PermissionCodeEnum.ExportVideo:
                case PermissionCodeEnum.WatchPlaybackVideoHBW:
                case PermissionCodeEnum.ViewDiskAnalysis:
                    this.SetValue(PermissionCodeEnum.WatchPlaybackVideo, true);
                    this.SetValue(PermissionCodeEnum.WatchLiveVideo, true);
                    break;

                case PermissionCodeEnum.WatchPlaybackVideo:
                case PermissionCodeEnum.WatchVideoHBW:
                    this.SetValue(PermissionCodeEnum.WatchLiveVideo, true);
                    break;

                case PermissionCodeEnum.PanTiltZoom:
                    this.SetValue(PermissionCodeEnum.WatchLiveVideo, true);
                    break;

                case PermissionCodeEnum.ManageMaps:
                    this.SetValue(PermissionCodeEnum.ViewMaps, true);
                    break;

                case PermissionCodeEnum.ManageWebsite:
                    this.SetValue(PermissionCodeEnum.ViewWebsite, true);
                    break;

                case PermissionCodeEnum.ManageAccessControlPanel:
                    this.SetValue(PermissionCodeEnum.OperateAccessControlPanel, true);
                    break;

                case PermissionCodeEnum.ManageAccessNotifications:
                    this.SetValue(PermissionCodeEnum.ManageAccessNotifications, true);
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Only dependents that are currently Allowed are cleared, so an explicit Denied on a
        /// dependent is kept. Cases that use SetValue directly clear the dependent whatever its
        /// value.
        /// </summary>
        void ApplyPermissionDependencyForNotAllowed(PermissionCodeEnum permissionCode)
        {
            //apply permission dependencies for not allowed
            //in this method the possibly connected dependencies are set (exclude any parent or owner tasks which are a higher level)
            switch (permissionCode)
            {
                // ConfigureServer may be absent from _list, for example on a DeviceFolder, yet its
                // dependents are still cleared if they are present.
                case PermissionCodeEnum.ConfigureServer:
                    if (_list.ContainsKey(PermissionCodeEnum.ManageDeviceFolders))
                    {
                        if (_list[PermissionCodeEnum.ManageDeviceFolders] == true)
                        {
                            this.SetValue(PermissionCodeEnum.ManageDeviceFolders, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.ManageDevices))
                    {
                        if (_list[PermissionCodeEnum.ManageDevices] == true)
                        {
                            this.SetValue(PermissionCodeEnum.ManageDevices, null);
                        }
                    }
                    break;

                case PermissionCodeEnum.ViewNotifications:
                    this.SetValue(PermissionCodeEnum.AcknowledgeNotifications, null);
                    break;

                // Clearing live video clears every video permission that implies it, because those
                // cannot stand without it.
                case PermissionCodeEnum.WatchLiveVideo:
                    if (_list.ContainsKey(PermissionCodeEnum.WatchPlaybackVideo))
                    {
                        if (_list[PermissionCodeEnum.WatchPlaybackVideo] == true)
                        {
                            this.SetValue(PermissionCodeEnum.WatchPlaybackVideo, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.PanTiltZoom))
                    {
                        if (_list[PermissionCodeEnum.PanTiltZoom] == true)
                        {
                            this.SetValue(PermissionCodeEnum.PanTiltZoom, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.WatchVideoHBW))
                    {
                        if (_list[PermissionCodeEnum.WatchVideoHBW] == true)
                        {
                            this.SetValue(PermissionCodeEnum.WatchVideoHBW, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.WatchPlaybackVideoHBW))
                    {
                        if (_list[PermissionCodeEnum.WatchPlaybackVideoHBW] == true)
                        {
                            this.SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.ExportVideo))
                    {
                        if (_list[PermissionCodeEnum.ExportVideo] == true)
                        {
                            this.SetValue(PermissionCodeEnum.ExportVideo, null);
                        }
                    }
                    if (_list.ContainsKey(PermissionCodeEnum.ViewDiskAnalysis))
                    {
                        if (_list[PermissionCodeEnum.ViewDiskAnalysis] == true)
                        {
                            this.SetValue(PermissionCodeEnum.ViewDiskAnalysis, null);
                        }
                    }
                    break;

                case PermissionCodeEnum.WatchPlaybackVideo:
                    if (_list.ContainsKey(PermissionCodeEnum.WatchPlaybackVideoHBW))
                    {
                        if (_list[PermissionCodeEnum.WatchPlaybackVideoHBW] == true)
                        {
                            this.SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, null);
                        }
                    }
                    break;

                case PermissionCodeEnum.ViewMaps:
                    this.SetValue(PermissionCodeEnum.ManageMaps, null);
                    break;

                case PermissionCodeEnum.ViewWebsite:
                    this.SetValue(PermissionCodeEnum.ManageWebsite, null);
                    break;

                case PermissionCodeEnum.OperateAccessControlPanel:
                    this.SetValue(PermissionCodeEnum.ManageAccessControlPanel, null);
                    break;

                case PermissionCodeEnum.ManageAccessNotifications:
                    this.SetValue(PermissionCodeEnum.ManageAccessNotifications, null);
                    break;
            }
        }
 
        /// <summary>
        /// A deny cascades to dependents whatever their current value. Denying WatchLiveVideo also
        /// denies every video permission that implies it.
        /// </summary>
        void ApplyPermissionDependencyForDenied(PermissionCodeEnum permissionCode)
        {
            //apply permission dependencies for denied
            //in this method the possibly connected dependencies are set (exclude any parent or owner tasks which are a higher level)
            switch (permissionCode)
            {
                case PermissionCodeEnum.ConfigureServer:
                    this.SetValue(PermissionCodeEnum.ManageDeviceFolders, false);
                    this.SetValue(PermissionCodeEnum.ManageDevices, false);
                    break;
                case PermissionCodeEnum.ViewNotifications:
                    this.SetValue(PermissionCodeEnum.AcknowledgeNotifications, false);
                    break;
                case PermissionCodeEnum.WatchLiveVideo:
                    this.SetValue(PermissionCodeEnum.WatchPlaybackVideo, false);
                    this.SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, false);
                    this.SetValue(PermissionCodeEnum.WatchVideoHBW, false);
                    this.SetValue(PermissionCodeEnum.PanTiltZoom, false);
                    this.SetValue(PermissionCodeEnum.ExportVideo, false);
                    this.SetValue(PermissionCodeEnum.ViewDiskAnalysis, false);
                    break;
                // Only the direct dependents are denied here. WatchVideoHBW and PanTiltZoom depend
                // on live video, not on playback.
                case PermissionCodeEnum.WatchPlaybackVideo:
                    this.SetValue(PermissionCodeEnum.WatchPlaybackVideoHBW, false);
                    this.SetValue(PermissionCodeEnum.ExportVideo, false);
                    this.SetValue(PermissionCodeEnum.ViewDiskAnalysis, false);
                    break;
                case PermissionCodeEnum.ViewMaps:
                    this.SetValue(PermissionCodeEnum.ManageMaps, false);
                    break;
                case PermissionCodeEnum.ViewWebsite:
                    this.SetValue(PermissionCodeEnum.ManageWebsite, false);
                    break;
                case PermissionCodeEnum.OperateAccessControlPanel:
                    this.SetValue(PermissionCodeEnum.ManageAccessControlPanel, false);
                    break;
                case PermissionCodeEnum.ManageAccessNotifications:
                    this.SetValue(PermissionCodeEnum.ManageAccessNotifications, false);
                    break;
            }

        }

        /// <summary>
        /// Sets the allowable value for a permission code - exclude Undefined
        /// </summary>
        /// <param name="code"></param>
        /// <param name="value"></param>
        void SetValue(PermissionCodeEnum permissionCode, bool? value)
        {
            if (!_list.ContainsKey(permissionCode))
            {
                return;
            }

            _list[permissionCode] = value;
        }

        #endregion Public Methods
        #region Public Static Methods

        /// <summary>
        /// Codes repeat across node types but never within one list, so the constructor's Add
        /// cannot hit a duplicate. Any node type not listed throws, with the type name appended to
        /// the message.
        /// </summary>
        public static IList<PermissionCodeEnum> GetSettablePermissions(DirectoryNodeType nodeType)
        {
            PermissionCodeEnum[] videoPermissions = new PermissionCodeEnum[] { PermissionCodeEnum.WatchPlaybackVideo, PermissionCodeEnum.WatchPlaybackVideoHBW, PermissionCodeEnum.WatchVideoHBW, PermissionCodeEnum.WatchLiveVideo, PermissionCodeEnum.ExportVideo, PermissionCodeEnum.ViewDiskAnalysis, PermissionCodeEnum.PanTiltZoom };
            PermissionCodeEnum[] devicePermissions = new PermissionCodeEnum[] { PermissionCodeEnum.ManageDevices, PermissionCodeEnum.ViewDeviceDiagnostics, PermissionCodeEnum.ViewNotifications, PermissionCodeEnum.AcknowledgeNotifications, PermissionCodeEnum.TriggerOutputs };
            PermissionCodeEnum[] deviceFolderPermissions = new PermissionCodeEnum[] { PermissionCodeEnum.ManageDeviceFolders };
            PermissionCodeEnum[] globalPermissions = new PermissionCodeEnum[] { PermissionCodeEnum.ConfigureServer, PermissionCodeEnum.ManagerUsersPermissions, PermissionCodeEnum.ConfigureClient };
            PermissionCodeEnum[] mapPermissions = new PermissionCodeEnum[] { PermissionCodeEnum.ViewMaps, PermissionCodeEnum.ManageMaps };
            PermissionCodeEnum[] websitePermissions = new PermissionCodeEnum[] { PermissionCodeEnum.ViewWebsite, PermissionCodeEnum.ManageWebsite };
            PermissionCodeEnum[] accessControlPanelPermissions = new PermissionCodeEnum[] { PermissionCodeEnum.OperateAccessControlPanel, PermissionCodeEnum.ManageAccessControlPanel, PermissionCodeEnum.ManageAccessNotifications };

            List <PermissionCodeEnum> list;

            list = new List<PermissionCodeEnum>();
            switch (nodeType)
            {
                case DirectoryNodeType.Server:
                    list.AddRange(videoPermissions);
                    list.AddRange(devicePermissions);
                    list.AddRange(mapPermissions);
                    list.AddRange(websitePermissions);
                    list.AddRange(deviceFolderPermissions);
                    list.AddRange(accessControlPanelPermissions);
                    list.AddRange(globalPermissions);
                    break;
                case DirectoryNodeType.DeviceFolder:
                    list.AddRange(videoPermissions);
                    list.AddRange(devicePermissions);
                    list.AddRange(deviceFolderPermissions);
                    break;
                case DirectoryNodeType.Device:
                    list.AddRange(videoPermissions);
                    list.AddRange(devicePermissions);
                    break;
                case DirectoryNodeType.Camera:
                    list.AddRange(devicePermissions);
                    list.AddRange(videoPermissions);
                    break;
                case DirectoryNodeType.MapFolder:
                case DirectoryNodeType.Map:
                    list.AddRange(mapPermissions);
                    break;
                case DirectoryNodeType.WebsiteFolder:
                case DirectoryNodeType.Website:
                    list.AddRange(websitePermissions);
                    break;
                case DirectoryNodeType.AccsessControlPanelFolder:
                case DirectoryNodeType.AccsessControlPanel:
                    list.AddRange(accessControlPanelPermissions);
                    break;
                default:
                    throw new System.ApplicationException(CoordinatorText.GetText(TextId.PermissionsForNodeType_ExceptionUnhandledNodeType) + nodeType.ToString());

            }

            return list;

        }

        /// <summary>
        /// True when at least one permission is explicitly Allowed or Denied, false when all are
        /// unset.
        /// </summary>
        public static bool HasPermissionItem(PermissionList permissionList)
        {
            foreach (PermissionCodeEnum code in permissionList._list.Keys)
            {
                if (permissionList._list[code] != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loads a permission list from a data store user right directory
        /// NOTE: This method is used only to load a permission list for a specific
        /// object from the datastore when running the configuration tools.
        /// </summary>
        /// <param name="directoryRow"></param>
        /// <param name="nodeType"></param>
        /// <returns></returns>
        public static PermissionList Load(bool readOnly, DataStore.UserRightDirectoryRow directoryRow)
        {
            // Throws if the stored type code is not a DirectoryNodeType name.
            DirectoryNodeType nodeType = (DirectoryNodeType)Enum.Parse(typeof(DirectoryNodeType), directoryRow.DirectoryNodeTypeCode);

            PermissionList permissionList = new PermissionList(readOnly, nodeType);
            foreach (DataStore.UserRightPermissionRow permissionRow in directoryRow.GetUserRightPermissionRows())
            {
                // Throws on an unknown code name. Codes that do not apply to nodeType are ignored
                // by SetValue.
                PermissionCodeEnum code = (PermissionCodeEnum) Enum.Parse(typeof(PermissionCodeEnum), permissionRow.PermissionCode);
                // Rows hold only explicit values: 1 loads as Allowed and any other value as
                // Denied. Codes with no row stay null. Dependency rules are not re-applied on
                // load.
                permissionList.SetValue(code, permissionRow.Allowed == 1);
            }

            return permissionList;
        }

        /// <summary>
        /// Loads a permission list from a data store user group right directory
        /// NOTE: This method is used only to load a permission list for a specific
        /// object from the datastore when running the configuration tools.
        /// </summary>
        /// <param name="directoryRow"></param>
        /// <param name="nodeType"></param>
        /// <returns></returns>
        public static PermissionList Load(bool readOnly, DataStore.UserGroupRightDirectoryRow directoryRow)
        {
            DirectoryNodeType nodeType = (DirectoryNodeType)Enum.Parse(typeof(DirectoryNodeType), directoryRow.DirectoryNodeTypeCode);

            PermissionList permissionList = new PermissionList(readOnly, nodeType);
            foreach (DataStore.UserGroupRightPermissionRow permissionRow in directoryRow.GetUserGroupRightPermissionRows())
            {
                PermissionCodeEnum code = (PermissionCodeEnum) Enum.Parse(typeof(PermissionCodeEnum), permissionRow.PermissionCode);
                // Same row mapping as the user-right overload: 1 is Allowed, anything else Denied,
                // absent stays unset.
                permissionList.SetValue(code, permissionRow.Allowed == 1);
            }

            return permissionList;
        }

        /// <summary>
        /// Save permission list to a data store user group right directory
        /// NOTE this method is used only by the configuration tools to
        /// save permissions to the data store
        /// </summary>
        /// <param name="directoryRow"></param>
        public static void Save(PermissionList permissionList, DataStore.UserGroupRightDirectoryRow directoryRow)
        {
            // Rows are added to the DataSet that owns directoryRow, so both must belong to the
            // same DataStore.
            DataStore dataStore = (DataStore)directoryRow.Table.DataSet;

            //Remove any permissions previously allowed or denied
            DataStore.UserGroupRightPermissionRow[] permissionRows = directoryRow.GetUserGroupRightPermissionRows();
            for (int i = 0; i < permissionRows.Length; ++i)
            {
                // Delete only marks rows for removal, and the array is a snapshot, so deleting
                // inside the loop is allowed. Nothing is written to the database until the DataSet
                // is committed.
                permissionRows[i].Delete();
            }

            foreach (PermissionCodeEnum code in permissionList._list.Keys)
            {
                bool? b = permissionList._list[code];
                if (b != null)
                {
                    // Only explicit values are saved, as 1 for Allowed and 0 for Denied. Null
                    // (unset) is stored as the absence of a row, which Load reads back as null.
                    dataStore.UserGroupRightPermission.AddUserGroupRightPermissionRow(directoryRow, code.ToString(), (byte)((bool)b ? 1 : 0), (byte)1, "Admin", DateTime.Now, null);
                }
            }
        }

        /// <summary>
        /// Save permission list to a data store user right directory
        /// NOTE this method is used only by the configuration tools to
        /// save permissions to the data store
        /// </summary>
        /// <param name="directoryRow"></param>
        public static void Save(PermissionList permissionList, DataStore.UserRightDirectoryRow directoryRow)
        {
            // Rows are added to the DataSet that owns directoryRow.
            DataStore dataStore = (DataStore)directoryRow.Table.DataSet;

            //Remove any permissions previously allowed or denied
            DataStore.UserRightPermissionRow[] permissionRows = directoryRow.GetUserRightPermissionRows();
            for (int i = 0; i < permissionRows.Length; ++i)
            {
                // The old rows are marked deleted before the new ones are added. The saved set is
                // therefore exactly the list's non-null values.
                permissionRows[i].Delete();
            }

            foreach (PermissionCodeEnum code in permissionList._list.Keys)
            {
                bool? b = permissionList._list[code];
                if (b != null)
                {
                    // Saves Allowed as 1 and Denied as 0. Unset permissions get no row.
                    dataStore.UserRightPermission.AddUserRightPermissionRow(directoryRow, code.ToString(), (byte)((bool)b ? 1 : 0), (byte)1, "Admin", DateTime.Now, null);
                }
            }
        }

        #endregion Public Static Methods
    }

}
