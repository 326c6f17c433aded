/*
 * Models per-code permissions in which a missing entry or a null flag means allowed. Permission
 * pairs a code with a nullable flag. Permissions stores at most one entry per code and answers
 * every Can* question through Allows, so only an explicit false denies. Add ignores null and keeps
 * the first entry for a code, and Clear returns to the empty state, which allows everything.
 */
using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
    public class Permission
    {
        public PermissionCodeEnum Code;

        // Null indicates permission not applicable
        public bool? AllowedFlag;

        public Permission(PermissionCodeEnum code, bool? allowedFlag)
        {
            Code = code;
            AllowedFlag = allowedFlag;
        }

        public bool IsAllowed
        {
            // Null counts as allowed: null gives true, true gives true and false gives false.
            get { return !AllowedFlag.HasValue || AllowedFlag.Value; }
        }

        public bool IsDenied
        {
            // Only an explicit false denies, and null gives false here, so IsDenied is always the
            // opposite of IsAllowed.
            get { return AllowedFlag.HasValue && !AllowedFlag.Value; }
        }
    }

    public class Permissions
    {
        private Dictionary<PermissionCodeEnum, Permission> _permissions = new Dictionary<PermissionCodeEnum, Permission>();

        public int Count
        {
            get { return _permissions.Count; }
        }

        public void Clear()
        {
            _permissions.Clear();
        }

        public void Add(Permission permission)
        {
            if (permission == null)
            {
                return;
            }
            // The first permission for a code wins. A later Add with the same code is ignored even
            // if its flag differs, so call Clear before reloading.
            if (_permissions.ContainsKey(permission.Code))
            {
                return;
            }
            _permissions.Add(permission.Code, permission);
        }

        /// <summary>
        /// An absent code defaults to allowed, so an empty set grants every capability.
        /// </summary>
        private bool Allows(PermissionCodeEnum code)
        {
            // Return true if permission does not exist
            if (!_permissions.ContainsKey(code))
            {
                return true;
            }

            // Otherwise return whether permission is allowed
            return _permissions[code].IsAllowed;
        }

        /// <summary>
        /// Absence means not denied, so for any code this returns the opposite of Allows.
        /// </summary>
        private bool Denies(PermissionCodeEnum code)
        {
            // Return false if permission does not exist
            if (!_permissions.ContainsKey(code))
            {
                return false;
            }

            // Otherwise return whether permission is denied
            return _permissions[code].IsDenied;
        }

        /// <summary>
        /// Each Can* property is one Allows lookup for a single code, so all of them follow the
        /// default-allow rule.
        /// </summary>
        public bool CanConfigureServer
        {
            get { return Allows(PermissionCodeEnum.ConfigureServer); }
        }

        public bool CanManageUserPermissions
        {
            get { return Allows(PermissionCodeEnum.ManagerUsersPermissions); }
        }

        public bool CanManageDeviceFolders
        {
            get { return Allows(PermissionCodeEnum.ManageDeviceFolders); }
        }

        public bool CanManageDevices
        {
            get { return Allows(PermissionCodeEnum.ManageDevices); }
        }

        public bool CanViewDeviceDiagnostics
        {
            get { return Allows(PermissionCodeEnum.ViewDeviceDiagnostics); }
        }

        public bool CanViewNotifications
        {
            get { return Allows(PermissionCodeEnum.ViewNotifications); }
        }

        public bool CanAcknowledgeNotifications
        {
            get { return Allows(PermissionCodeEnum.AcknowledgeNotifications); }
        }

        public bool CanWatchVideoLive
        {
            get { return Allows(PermissionCodeEnum.WatchLiveVideo); }
        }

        public bool CanWatchVideoPlayback
        {
            get { return Allows(PermissionCodeEnum.WatchPlaybackVideo); }
        }

        public bool CanOperatePtz
        {
            get { return Allows(PermissionCodeEnum.PanTiltZoom); }
        }

        public bool CanWatchVideoHighBandwidth
        {
            get { return Allows(PermissionCodeEnum.WatchVideoHBW); }
        }

        public bool CanExportVideo
            {
                get { return Allows(PermissionCodeEnum.ExportVideo); }
            }

        public bool CanViewDiskAnalysis
            {
                get { return Allows(PermissionCodeEnum.ViewDiskAnalysis); }
            }
    }
}
