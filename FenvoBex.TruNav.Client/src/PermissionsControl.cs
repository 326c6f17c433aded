/*
 * Builds the permission tree from a data store and reports each item as it is added. Populate
 * clears the navigator and adds a new server node, then the devices, maps, websites and access
 * control panel branches in that order. Each branch is filled by a recursive method that adds a
 * folder, then its subfolders depth first, then the items the store lists in that folder. Each
 * Loaded event fires right after its node is added, so subscribers see items in tree order,
 * parents before children.
 */
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using Map = FenvoBex.TruNav.Common.Map;

namespace FenvoBex.TruNav.Client
{
    using Server = FenvoBex.TruNav.Common.Server;
    /// <summary>
    /// The permission editors' navigator: the server, devices, maps, websites and access control
    /// panels as a tree whose icons show where permissions are set. Each item loaded into the
    /// tree is reported, so the editor can read its permissions.
    /// </summary>
    public partial class PermissionsControl : UserControl
    {
        public delegate void ServerHandler(Server server);
        public delegate void DeviceFolderHandler(DeviceFolder deviceFolder);
        public delegate void DeviceHandler(Device device);
        public delegate void CameraHandler(Camera camera);
        public delegate void MapFolderHandler(MapFolder mapFolder);
        public delegate void MapHandler(Map map);
        public delegate void WebsiteFolderHandler(WebsiteFolder websiteFolder);
        public delegate void WebsiteHandler(Website website);
        public delegate void AccessControlPanelFolderHandler(AccessControlPanelFolder panelFolder);
        public delegate void AccessControlPanelHandler(AccessControlPanel panel);

        public event ServerHandler ServerLoaded;
        public event DeviceFolderHandler DeviceFolderLoaded;
        public event DeviceHandler DeviceLoaded;
        public event CameraHandler CameraLoaded;
        public event MapFolderHandler MapFolderLoaded;
        public event MapHandler MapLoaded;
        public event WebsiteFolderHandler WebsiteFolderLoaded;
        public event WebsiteHandler WebsiteLoaded;
        public event AccessControlPanelFolderHandler AccessControlPanelFolderLoaded;
        public event AccessControlPanelHandler AccessControlPanelLoaded;

        /// <summary>
        /// Populate sets this field and the recursive Add methods read children from it, so those
        /// methods must not run before Populate.
        /// </summary>
        private CoordinatorDataStore _dataStore;

        public PermissionsControl()
        {
            InitializeComponent();
        }

        public NavigatorPermissions NavigatorPermissions
        {
            get { return navigatorPermissions; }
        }

        public void ShowBreadCrumbs()
        {
            navigatorPermissions.ShowBreadCrumbs();
        }

        /// <summary>
        /// Fills the tree anew from the data store, folders before their contents.
        /// </summary>
        public void Populate(CoordinatorDataStore dataStore)
        {
            _dataStore = dataStore;
            navigatorPermissions.Clear();
            // A fresh Server object stands for the server node on each Populate, so ServerLoaded
            // hands subscribers a new instance every time.
            var server = new Server();
            navigatorPermissions.AddServerNode(server);
            if (ServerLoaded != null) ServerLoaded(server);

            var devicesNode = navigatorPermissions.DevicesNodeAdd();
            foreach (var folder in dataStore.DeviceFolderGetTopLevel())
            {
                AddDeviceFolder(devicesNode, folder);
            }
            // Devices outside any folder (folder null) are added after the top-level folders,
            // directly under the devices node.
            AddDevices(devicesNode, dataStore.DevicesGetInFolder(null));

            var mapsNode = navigatorPermissions.MapsNodeAdd();
            foreach (var folder in dataStore.MapFolderGetTopLevel())
            {
                AddMapFolder(mapsNode, folder);
            }

            var websitesNode = navigatorPermissions.WebsitesNodeAdd();
            foreach (var folder in dataStore.WebSiteFolderGetTopLevel())
            {
                AddWebsiteFolder(websitesNode, folder);
            }

            var panelsNode = navigatorPermissions.AccessControlPanelsNodeAdd();
            foreach (var folder in dataStore.AccessControlPanelFolderGetTopLevel())
            {
                AddAccessControlPanelFolder(panelsNode, folder);
            }

            ShowBreadCrumbs();
        }

        private void AddDeviceFolder(TreeNode parentNode, DeviceFolder folder)
        {
            // The folder's node becomes the parent of its subfolders and devices, so nesting in
            // the tree follows the store's folder structure.
            var node = navigatorPermissions.DeviceFolderAdd(parentNode, folder);
            if (DeviceFolderLoaded != null) DeviceFolderLoaded(folder);
            // Subfolders are added before the folder's own devices. For example, folder A holding
            // subfolder B and device d gives DeviceFolderLoaded(A), then DeviceFolderLoaded(B) and
            // B's devices, then DeviceLoaded(d).
            foreach (var child in _dataStore.DeviceFolderGetChildren(folder))
            {
                AddDeviceFolder(node, child);
            }
            AddDevices(node, _dataStore.DevicesGetInFolder(folder));
        }

        private void AddDevices(TreeNode parentNode, System.Collections.Generic.List<Device> devices)
        {
            foreach (var device in devices)
            {
                // Each device's cameras become children of its node right after DeviceLoaded, so a
                // camera's event always follows its device's.
                var node = navigatorPermissions.DeviceAdd(parentNode, device);
                if (DeviceLoaded != null) DeviceLoaded(device);
                foreach (var camera in device.Cameras)
                {
                    navigatorPermissions.CameraAdd(node, camera);
                    if (CameraLoaded != null) CameraLoaded(camera);
                }
            }
        }

        /// <summary>
        /// Same shape as AddDeviceFolder: the node, its event, subfolders depth first, then the
        /// maps in this folder.
        /// </summary>
        private void AddMapFolder(TreeNode parentNode, MapFolder folder)
        {
            var node = navigatorPermissions.MapFolderAdd(parentNode, folder);
            if (MapFolderLoaded != null) MapFolderLoaded(folder);
            foreach (var child in _dataStore.MapFolderGetChildren(folder))
            {
                AddMapFolder(node, child);
            }
            foreach (var map in _dataStore.MapsGetInFolder(folder))
            {
                navigatorPermissions.MapAdd(node, map);
                if (MapLoaded != null) MapLoaded(map);
            }
        }

        /// <summary>
        /// Same recursion for website folders and the websites in each.
        /// </summary>
        private void AddWebsiteFolder(TreeNode parentNode, WebsiteFolder folder)
        {
            var node = navigatorPermissions.WebsiteFolderAdd(parentNode, folder);
            if (WebsiteFolderLoaded != null) WebsiteFolderLoaded(folder);
            foreach (var child in _dataStore.WebSiteFolderGetChildren(folder))
            {
                AddWebsiteFolder(node, child);
            }
            foreach (var website in _dataStore.WebSitesGetInFolder(folder))
            {
                navigatorPermissions.WebsiteAdd(node, website);
                if (WebsiteLoaded != null) WebsiteLoaded(website);
            }
        }

        /// <summary>
        /// Same recursion for access control panel folders and the panels in each.
        /// </summary>
        private void AddAccessControlPanelFolder(TreeNode parentNode, AccessControlPanelFolder folder)
        {
            var node = navigatorPermissions.AccessControlPanelFolderAdd(parentNode, folder);
            if (AccessControlPanelFolderLoaded != null) AccessControlPanelFolderLoaded(folder);
            foreach (var child in _dataStore.AccessControlPanelFolderGetChildren(folder))
            {
                AddAccessControlPanelFolder(node, child);
            }
            foreach (var panel in _dataStore.AccessControlPanelsGetInFolder(folder))
            {
                navigatorPermissions.AccessControlPanelAdd(node, panel);
                if (AccessControlPanelLoaded != null) AccessControlPanelLoaded(panel);
            }
        }
    }
}
