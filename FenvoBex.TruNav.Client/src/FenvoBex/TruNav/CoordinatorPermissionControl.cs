/*
 * Sets a "has permissions" flag on each item shown in a directory tree (servers, device folders,
 * devices and their encoders, cameras, maps, websites, access-control panels and their folders).
 * Each item's flag is read from an EffectivePermissionTree that must be assigned through
 * PermittedTree before any setter runs. Each setter fetches the permission list for its node type
 * and id, then ORs a fixed set of permission codes. A code counts when it resolves to Yes or
 * YesPropagate. UpdateTreeNode walks a WinForms TreeNode hierarchy, picks a setter by the type of
 * each node's Tag, and recurses into container nodes.
 */
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav
{
    public class CoordinatorPermissionControl
    {
        /// <summary>
        /// Null until PermittedTree is assigned, and no method checks it for null, so the tree must
        /// be supplied before UpdateTreeNode or any Set method is called.
        /// </summary>
        private EffectivePermissionTree _effectivePermissionTree;

        public CoordinatorPermissionControl()
        {
        }

        #region Properties
        /// <summary>
        /// Replacing the tree does not recompute flags already written; they only change when the
        /// setters or UpdateTreeNode run again.
        /// </summary>
        public EffectivePermissionTree PermittedTree
        {
            get { return _effectivePermissionTree; }
            set { _effectivePermissionTree = value; }
        }
        #endregion

        /// <summary>
        /// The server is looked up with DirectoryNodeType.Server and a fixed id of 0, not an id
        /// taken from the server object. If no list comes back, HasPermissions keeps its previous
        /// value. The flag spans device, group, map, website and panel codes, so a list holding
        /// only DeleteMap set to Yes still makes server.HasPermissions true.
        /// </summary>
        public void SetServerPermissionsFlag(Common.Server server)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Server, 0);

            if (pl == null)
                return;

            // All 21 lookups are made before the OR below, so every code is fetched even when the
            // first one is already set.
            var renamePerm = pl.GetPermission(PermissionCodeEnum.ModifyDevice);
            var addDevicePerm = pl.GetPermission(PermissionCodeEnum.AddDevice);
            var groupRenamePerm = pl.GetPermission(PermissionCodeEnum.ModifyGroup);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteDevice);
            var groupDeletePerm = pl.GetPermission(PermissionCodeEnum.DeleteGroup);
            var configurePerm = pl.GetPermission(PermissionCodeEnum.ConfigureDevice);
            var upgradePerm = pl.GetPermission(PermissionCodeEnum.UpgradeDevice);
            var resetipdriverPerm = pl.GetPermission(PermissionCodeEnum.ResetIpDriver);
            var refreshPerm = pl.GetPermission(PermissionCodeEnum.RefreshDevice);
            var eventPerm = pl.GetPermission(PermissionCodeEnum.ConfigureEvents);
            var revertToDefaultPerm = pl.GetPermission(PermissionCodeEnum.RevertToFactoryDefault);
            var renewChallengeCodePerm = pl.GetPermission(PermissionCodeEnum.RenewChallengeCode);
            var superDevicePerm = pl.GetPermission(PermissionCodeEnum.ViewAsSuperDevice);
            var modifyMapPerm = pl.GetPermission(PermissionCodeEnum.ModifyMap);
            var deleteMapPerm = pl.GetPermission(PermissionCodeEnum.DeleteMap);
            var modifyWebsitePerm = pl.GetPermission(PermissionCodeEnum.ModifyWebsiteGroup);
            var deleteWebsitePerm = pl.GetPermission(PermissionCodeEnum.DeleteWebsiteGroup);
            var addPanelPerm = pl.GetPermission(PermissionCodeEnum.AddPanel);
            var modifyPanelPerm = pl.GetPermission(PermissionCodeEnum.ModifyPanel);
            var deletePanelPerm = pl.GetPermission(PermissionCodeEnum.DeletePanel);
            var panelInitializationPerm = pl.GetPermission(PermissionCodeEnum.PanelInitialization);

            // The order of the OR terms does not change the result; any single Yes or YesPropagate
            // among the 21 codes makes the flag true.
            server.HasPermissions =
                    IsPermissionSet(renamePerm)
                    || IsPermissionSet(addDevicePerm)
                    || IsPermissionSet(groupRenamePerm)
                    || IsPermissionSet(deletePerm)
                    || IsPermissionSet(groupDeletePerm)
                    || IsPermissionSet(configurePerm)
                    || IsPermissionSet(upgradePerm)
                    || IsPermissionSet(resetipdriverPerm)
                    || IsPermissionSet(refreshPerm)
                    || IsPermissionSet(eventPerm)
                    || IsPermissionSet(revertToDefaultPerm)
                    || IsPermissionSet(renewChallengeCodePerm)
                    || IsPermissionSet(superDevicePerm)
                    || IsPermissionSet(modifyMapPerm)
                    || IsPermissionSet(deleteMapPerm)
                    || IsPermissionSet(modifyWebsitePerm)
                    || IsPermissionSet(deleteWebsitePerm)
                    || IsPermissionSet(modifyPanelPerm)
                    || IsPermissionSet(deletePanelPerm)
                    || IsPermissionSet(addPanelPerm)
                    || IsPermissionSet(panelInitializationPerm);

        }

        /// <summary>
        /// Uses 14 codes. Unlike AreAnyDeviceOrCameraPermissionsSet, it includes AddDevice and
        /// AddSubGroup, so a folder whose only grant is AddDevice is flagged even though a device
        /// with the same list would not be. A missing list leaves the previous flag in place.
        /// </summary>
        public void SetDeviceFolderPermissionsFlag(DeviceFolder deviceFolder)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.DeviceFolder, deviceFolder.Id);

            if (pl == null)
                return;

            var renamePerm = pl.GetPermission(PermissionCodeEnum.ModifyDevice);
            var addDevicePerm = pl.GetPermission(PermissionCodeEnum.AddDevice);
            var groupRenamePerm = pl.GetPermission(PermissionCodeEnum.ModifyGroup);
            var addSubGroupPerm = pl.GetPermission(PermissionCodeEnum.AddSubGroup);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteDevice);
            var groupDeletePerm = pl.GetPermission(PermissionCodeEnum.DeleteGroup);
            var configurePerm = pl.GetPermission(PermissionCodeEnum.ConfigureDevice);
            var upgradePerm = pl.GetPermission(PermissionCodeEnum.UpgradeDevice);
            var resetipdriverPerm = pl.GetPermission(PermissionCodeEnum.ResetIpDriver);
            var refreshPerm = pl.GetPermission(PermissionCodeEnum.RefreshDevice);
            var eventPerm = pl.GetPermission(PermissionCodeEnum.ConfigureEvents);
            var revertToDefaultPerm = pl.GetPermission(PermissionCodeEnum.RevertToFactoryDefault);
            var renewChallengeCodePerm = pl.GetPermission(PermissionCodeEnum.RenewChallengeCode);
            var superDevicePerm = pl.GetPermission(PermissionCodeEnum.ViewAsSuperDevice);
            deviceFolder.HasPermissions =
                IsPermissionSet(renamePerm)
                || IsPermissionSet(addDevicePerm)
                || IsPermissionSet(groupRenamePerm)
                || IsPermissionSet(deletePerm)
                || IsPermissionSet(addSubGroupPerm)
                || IsPermissionSet(groupDeletePerm)
                || IsPermissionSet(configurePerm)
                || IsPermissionSet(upgradePerm)
                || IsPermissionSet(resetipdriverPerm)
                || IsPermissionSet(refreshPerm)
                || IsPermissionSet(eventPerm)
                || IsPermissionSet(revertToDefaultPerm)
                || IsPermissionSet(renewChallengeCodePerm)
                || IsPermissionSet(superDevicePerm);

        }

        /// <summary>
        /// The flag is stored on a DeviceInfo kept in device.Tag rather than on the device itself.
        /// That DeviceInfo is created on demand. If the device's own list is missing, the method
        /// returns before reaching the encoders, so their flags also stay as they were.
        /// </summary>
        public void SetDevicePermissionsFlag(Device device)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Device, device.Id);

            if (pl == null)
                return;

             if (device.Tag == null)
                 device.Tag = new DeviceInfo();

            (device.Tag as DeviceInfo).HasPermissions = AreAnyDeviceOrCameraPermissionsSet(pl);

            foreach (Device encoder in device.Encoders)
            {
                // setting the encoders in device are the encoder's children in the directory tree. The permission fetching process
                // to the effective permission tree does not permission the encoders. So a modify device permission granted to the
                // parent will not cascade down to it's encoders. We need to explicitly request the permission for each encoders
                // and checking to see if the modify device permission is set.
                pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Device, encoder.Id);

                // Unlike the parent, the encoder's list is not checked for null. A missing list
                // reaches AreAnyDeviceOrCameraPermissionsSet, which returns false, so the encoder
                // is explicitly marked as having no permissions rather than being skipped.
                if (encoder.Tag == null)
                    encoder.Tag = new DeviceInfo();

                (encoder.Tag as DeviceInfo).HasPermissions = AreAnyDeviceOrCameraPermissionsSet(pl);
            }
        }

        /// <summary>
        /// There is no null check on the list here because AreAnyDeviceOrCameraPermissionsSet
        /// returns false for null, so a camera with no list is set to false. camera.Tag must
        /// already hold a CameraInfo; unlike SetDevicePermissionsFlag, nothing is created here.
        /// </summary>
        public void SetCameraPermissionsFlag(Camera camera)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Camera, camera.Id);

            (camera.Tag as CameraInfo).HasPermissions = AreAnyDeviceOrCameraPermissionsSet(pl);
        }

        /// <summary>
        /// A map counts as permitted when ModifyMap or DeleteMap is set. A missing list leaves
        /// HasPermissions unchanged.
        /// </summary>
        public void SetMapPermissionsFlag(FenvoBex.TruNav.Common.Map map)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Map, map.Id);

            if (pl == null)
                return;

            var modifyPerm = pl.GetPermission(PermissionCodeEnum.ModifyMap);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteMap);
            map.HasPermissions = IsPermissionSet(modifyPerm)
                                || IsPermissionSet(deletePerm);
        }

        /// <summary>
        /// Uses the same two map codes as a single map, but they are looked up under the MapFolder
        /// node type and the folder's id.
        /// </summary>
        public void SetMapFolderPermissionsFlag(MapFolder mapfolder)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.MapFolder, mapfolder.Id);

            if (pl == null)
                return;

            var modifyPerm = pl.GetPermission(PermissionCodeEnum.ModifyMap);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteMap);
            mapfolder.HasPermissions = IsPermissionSet(modifyPerm) || IsPermissionSet(deletePerm);
        }

        /// <summary>
        /// Uses the website-group modify and delete codes, looked up under the WebsiteFolder node
        /// type. A missing list leaves the flag unchanged.
        /// </summary>
        public void SetWebsiteFolderPermissionsFlag(WebsiteFolder websitefolder)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.WebsiteFolder, websitefolder.Id);

            if (pl == null)
                return;

            var modifyPerm = pl.GetPermission(PermissionCodeEnum.ModifyWebsiteGroup);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteWebsiteGroup);
            websitefolder.HasPermissions = IsPermissionSet(modifyPerm) || IsPermissionSet(deletePerm);
        }

        /// <summary>
        /// Uses the same codes as the website folder, but writes to the singular HasPermission
        /// property of Website.
        /// </summary>
        public void SetWebsitePermissionsFlag(Website website)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.Website, website.Id);

            if (pl == null)
                return;

            var modifyPerm = pl.GetPermission(PermissionCodeEnum.ModifyWebsiteGroup);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteWebsiteGroup);
            website.HasPermission = IsPermissionSet(modifyPerm) || IsPermissionSet(deletePerm);
        }

        /// <summary>
        /// Any of modify, delete or initialization of a panel marks it as permitted.
        /// SetAccessControlPanelFolderPermissionsFlag uses the same three codes for folders, and
        /// UpdateTreeNode also calls this method for a door's panel.
        /// </summary>
        public void SetAccessControlPanelPermissionsFlag(AccessControlPanel panel)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.AccessControlPanel, panel.Id);

            if (pl == null)
                return;

            var modifyPerm = pl.GetPermission(PermissionCodeEnum.ModifyPanel);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeletePanel);
            var panelInitializationPerm = pl.GetPermission(PermissionCodeEnum.PanelInitialization);
            panel.HasPermission = IsPermissionSet(modifyPerm)
                                || IsPermissionSet(deletePerm)
                                || IsPermissionSet(panelInitializationPerm);
        }

        /// <summary>
        /// Uses the same three panel codes as a single panel, applied to the folder's own list. A
        /// missing list leaves HasPermissions unchanged.
        /// </summary>
        public void SetAccessControlPanelFolderPermissionsFlag(AccessControlPanelFolder panelFolder)
        {
            var pl = _effectivePermissionTree.GetDisplayPermissions(DirectoryNodeType.AccessControlPanelFolder, panelFolder.Id);

            if (pl == null)
                return;

            var modifyPerm = pl.GetPermission(PermissionCodeEnum.ModifyPanel);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeletePanel);
            var panelInitializationPerm = pl.GetPermission(PermissionCodeEnum.PanelInitialization);
            panelFolder.HasPermissions = IsPermissionSet(modifyPerm)
                                || IsPermissionSet(deletePerm)
                                || IsPermissionSet(panelInitializationPerm);
        }

        /// <summary>
        /// Shared by devices, encoders and cameras. It checks 12 codes and returns false for a null
        /// list, so callers that skip their own null check get false instead of an unchanged flag.
        /// AddDevice and AddSubGroup are not among the codes, which is where this differs from the
        /// device-folder check.
        /// </summary>
        private bool AreAnyDeviceOrCameraPermissionsSet(PermissionList pl)
        {
            if (pl == null)
                return false;

            var renamePerm = pl.GetPermission(PermissionCodeEnum.ModifyDevice);

            var groupRenamePerm = pl.GetPermission(PermissionCodeEnum.ModifyGroup);
            var deletePerm = pl.GetPermission(PermissionCodeEnum.DeleteDevice);
            var groupDeletePerm = pl.GetPermission(PermissionCodeEnum.DeleteGroup);

            var configurePerm = pl.GetPermission(PermissionCodeEnum.ConfigureDevice);
            var upgradePerm = pl.GetPermission(PermissionCodeEnum.UpgradeDevice);
            var resetipdriverPerm = pl.GetPermission(PermissionCodeEnum.ResetIpDriver);
            var refreshPerm = pl.GetPermission(PermissionCodeEnum.RefreshDevice);
            var eventPerm = pl.GetPermission(PermissionCodeEnum.ConfigureEvents);
            var revertToDefaultPerm = pl.GetPermission(PermissionCodeEnum.RevertToFactoryDefault);
            var renewChallengeCodePerm = pl.GetPermission(PermissionCodeEnum.RenewChallengeCode);

            var superDevicePerm = pl.GetPermission(PermissionCodeEnum.ViewAsSuperDevice);
            return IsPermissionSet(renamePerm)
                   || IsPermissionSet(groupRenamePerm)
                   || IsPermissionSet(deletePerm)
                   || IsPermissionSet(groupDeletePerm)
                   || IsPermissionSet(configurePerm)
                   || IsPermissionSet(upgradePerm)
                   || IsPermissionSet(resetipdriverPerm)
                   || IsPermissionSet(refreshPerm)
                   || IsPermissionSet(eventPerm)
                   || IsPermissionSet(revertToDefaultPerm)
                   || IsPermissionSet(renewChallengeCodePerm)
                   || IsPermissionSet(superDevicePerm);
        }

        /// <summary>
        /// Only the two Yes values count; every other value of AuthorizationCodeEnum is treated as
        /// not set.
        /// </summary>
        private bool IsPermissionSet(AuthorizationCodeEnum code)
        {
            if (code == AuthorizationCodeEnum.Yes || code == AuthorizationCodeEnum.YesPropagate)
                return true;

            return false;
        }

        /// <summary>
        /// Nodes that are null or have a null Tag are ignored. The first matching Tag type in the
        /// chain below wins, and Tags of any other type are ignored along with their whole subtree.
        /// Maps, websites, panels, doors and cameras are handled as leaves. Devices, device
        /// folders, map folders, website folders and panel folders recurse into every child node.
        /// </summary>
        public void UpdateTreeNode(TreeNode node)
        {
            if (node == null)
                return;

            if (node.Tag == null)
                return;

            if (node.Tag is Camera)
            {
                var cam = node.Tag as Camera;

                if (cam == null)
                    return;

                SetCameraPermissionsFlag(cam);
            }
            else if (node.Tag is Device)
            {
                var dev = node.Tag as Device;
                // Encoders are updated through device.Encoders inside the setter. The loop that
                // follows still visits the node's child tree nodes, so a child whose Tag is an
                // encoder Device gets its flag computed a second time.
                SetDevicePermissionsFlag(dev);

                foreach (TreeNode child in node.Nodes)
                {
                    UpdateTreeNode(child);
                }
            }
            else if (node.Tag is DeviceFolder)
            {
                var df = node.Tag as DeviceFolder;
                SetDeviceFolderPermissionsFlag(df);

                foreach (TreeNode child in node.Nodes)
                {
                    UpdateTreeNode(child);
                }
            }
            else if (node.Tag is Common.Server)
            {
                var server = node.Tag as Common.Server;
                SetServerPermissionsFlag(server);

                // The server's direct children are never passed to UpdateTreeNode; only their
                // children are. For example, in Server, then a grouping node, then a DeviceFolder,
                // the DeviceFolder and everything under it are updated while the grouping node is
                // left alone.
                foreach (TreeNode grandChild in node.Nodes)
                    foreach (TreeNode child in grandChild.Nodes)
                        UpdateTreeNode(child);
            }
            else if (node.Tag is FenvoBex.TruNav.Common.Map)
            {
                // Maps are leaves here, so no child nodes are visited.
                var map = node.Tag as FenvoBex.TruNav.Common.Map;
                SetMapPermissionsFlag(map);
            }
            else if (node.Tag is MapFolder)
            {
                var mapfolder = node.Tag as MapFolder;
                SetMapFolderPermissionsFlag(mapfolder);
                foreach (TreeNode child in node.Nodes)
                {
                    UpdateTreeNode(child);
                }
            }
            else if (node.Tag is Website)
            {
                // Website nodes are leaves; only the website's own flag is set.
                var website = node.Tag as Website;
                SetWebsitePermissionsFlag(website);
            }
            else if (node.Tag is WebsiteFolder)
            {
                var websitefolder = node.Tag as WebsiteFolder;
                SetWebsiteFolderPermissionsFlag(websitefolder);

                foreach (TreeNode child in node.Nodes)
                {
                    UpdateTreeNode(child);
                }
            }
            else if (node.Tag is AccessControlPanel)
            {
                // Panel nodes are leaves; their children, such as doors, are not visited from
                // here.
                var panel = node.Tag as AccessControlPanel;
                SetAccessControlPanelPermissionsFlag(panel);
            }
            else if (node.Tag is AccessControlPanelFolder)
            {
                var panelFolder = node.Tag as AccessControlPanelFolder;
                SetAccessControlPanelFolderPermissionsFlag(panelFolder);

                foreach (TreeNode child in node.Nodes)
                {
                    UpdateTreeNode(child);
                }
            }
            else if (node.Tag is AccessControlDoor)
            {
                // A door gets no flag of its own. Instead the flag of the panel it belongs to is
                // recomputed, so a door node can refresh its parent panel's state.
                var door = node.Tag as AccessControlDoor;
                SetAccessControlPanelPermissionsFlag(door.Panel);
            }
        }
    }
}
