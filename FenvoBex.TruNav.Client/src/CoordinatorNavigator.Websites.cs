/*
 * Handles the website branch of the navigator tree and exports the whole directory tree to a file.
 * Handlers named Navigator_... take user actions such as delete, add, configure, rename, move and
 * double-click. They confirm with a dialog where needed, then keep three places in step: the
 * viewer tiles through Builder.CoordinatorViewer, the stored records through
 * Builder.CoordinatorDataStore, and the tree itself through _navigator. Loading the tree walks
 * folders from the data store recursively and adds a folder only when the user may reach something
 * in it. Export writes either CSV through AddressBookExport or one flat XML document, where every
 * exported item is a direct child of the root element and nesting is kept only in ParentId
 * attributes, with -1 for top level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using FenvoBex.Hal;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using FenvoBex.TruNav.Common;
using System.Data;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region Delete / Modify Folder Methods

        /// <summary>
        /// Asks for confirmation, then removes one website folder together with the viewer tiles
        /// and map entries of every website beneath it. Any answer other than Yes leaves everything
        /// unchanged.
        /// </summary>
        public void Navigator_WebsiteFolderDeleteFolder(TreeNode node)
        {
            string caption = CoordinatorText.GetText(TextId.DeleteWebsiteFolderCaption);
            DialogResult dialogResult = MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DeleteWebsiteFolderMessage)), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult != DialogResult.Yes) return;
            WebsiteFolderDelete(node);
        }

        public void Navigator_WebsiteFolderDeleteFolders(List<TreeNode> nodes)
        {
            string caption = CoordinatorText.GetText(TextId.DeleteWebsiteFolderCaption);
            DialogResult dialogResult = MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DeleteMultipleWebsiteFoldersMessage)), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (dialogResult != DialogResult.Yes) return;

            // Looping over an array copy keeps the loop valid even if a deletion changes the list
            // that was passed in.
            foreach (var node in nodes.ToArray())
            {
                WebsiteFolderDelete(node);
            }
        }

        /// <summary>
        /// The close step runs first, while the folder's contents are still in the data store,
        /// because it finds the websites and subfolders by querying the store. The store record is
        /// removed next, and the tree node last.
        /// </summary>
        private void WebsiteFolderDelete(TreeNode node)
        {
            var webFolder = node.Tag as WebsiteFolder;

            WebsiteFolderCloseWebsite(webFolder);

            Builder.CoordinatorDataStore.WebSiteFolderDelete(webFolder);
            _navigator.WebsiteFolderDelete(node);
        }

        /// <summary>
        /// Confirms, removes the website everywhere through WebsiteDelete, and then writes an audit
        /// entry named after the node's text. The audit entry is written only after a Yes answer.
        /// </summary>
        public void Navigator_WebsiteDeleteWebsite(TreeNode node)
        {
            string message = CoordinatorText.GetText(TextId.DeleteWebsiteMessage);
            string caption = CoordinatorText.GetText(TextId.QuestionDialogTitle);
            DialogResult dialogResult = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if(dialogResult != DialogResult.Yes) return;
            WebsiteDelete(node.Tag as Website);
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AuditNavigatorWebsite, node.Text, "WebSite " + node.Text + " deleted.");

            #endregion

        }

        public void Navigator_WebsitesAddWebsite(TreeNode treeNode)
        {
            AddWebsite(treeNode);
        }

        public void Navigator_WebsiteConfigureWebsite(TreeNode treeNode)
        {
            WebsiteConfigure(treeNode);
        }

        /// <summary>
        /// Renames a folder. NodeTextEdited returns the accepted title, capped at 50 characters. If
        /// that title matches the old one ignoring case, nothing is saved and the old title is
        /// returned. For example, editing "Cams" to "cams" returns "Cams", because the comparison
        /// is InvariantCultureIgnoreCase.
        /// </summary>
        public string Navigator_WebsiteFolderTitleEdited(TreeNode treeNode, string newTitle)
        {
            var webFolder = treeNode.Tag as WebsiteFolder;
            // A node whose Tag is not a WebsiteFolder yields an empty string and changes nothing.
            if (webFolder == null) return string.Empty;
            var oldFolderTitle = webFolder.Title;
            webFolder.Title = NodeTextEdited(treeNode, oldFolderTitle, newTitle, 50);
            if (oldFolderTitle.Equals(webFolder.Title, StringComparison.InvariantCultureIgnoreCase)) return oldFolderTitle;

            // If the store rejects the name as a duplicate, the in-memory title reverts and the
            // user is told. The return value below is then the old title.
            try
            {
                Builder.CoordinatorDataStore.WebSiteFolderUpdate(webFolder);
            }
            catch (DuplicateTitleException)
            {
                webFolder.Title = oldFolderTitle;
                var caption = CoordinatorText.GetText(TextId.NewTitle);
                MessageBox.Show(CoordinatorText.GetText(TextId.DuplicateTitleRename), caption);
            }

            return webFolder.Title;
        }

        public string Navigator_WebsiteTitleEdited(TreeNode treeNode, string newTitle)
        {
            // Unlike the folder rename, this saves the result to the store even when the title
            // comes back unchanged.
            var website = treeNode.Tag as Common.Website;
            // NodeTextEdited refuses a blank title or one with a comma and shortens a long one, as
            // for the folders.
            website.Title = NodeTextEdited(treeNode, website.Title, newTitle, 50);
            Builder.CoordinatorDataStore.WebSiteUpdate(website);
            return website.Title;
        }

        /// <summary>
        /// The node argument is not read; only the folder object passed in is written to the store.
        /// </summary>
        public void Navigator_WebsiteFolderMoved(TreeNode node, WebsiteFolder websiteFolder)
        {
            Builder.CoordinatorDataStore.WebSiteFolderUpdate(websiteFolder);
        }

        public void Navigator_WebsiteMoved(TreeNode node, Common.Website website)
        {
            Builder.CoordinatorDataStore.WebSiteUpdate(website);
        }

        /// <summary>
        /// Removes a website in this order: the viewer tile, its map entries, the store record, and
        /// finally the tree node. It shows no prompt itself; Navigator_WebsiteDeleteWebsite asks
        /// before calling it.
        /// </summary>
        public void WebsiteDelete(Common.Website website)
        {
            Builder.CoordinatorViewer.WebsiteClose(website);
            MapDeleteWebsite(website);
            Builder.CoordinatorDataStore.WebSiteDelete(website);

            _navigator.WebsiteDelete(website);
        }

        /// <summary>
        /// Walks depth first. For each folder it closes the websites directly inside it and then
        /// recurses into the child folders, without touching folder records. For example, folder A
        /// holding site s1 and child folder B holding s2 closes s1 first, then s2.
        /// </summary>
        private void WebsiteFolderCloseWebsite(WebsiteFolder websiteFolder)
        {
            foreach (var website in Builder.CoordinatorDataStore.WebSitesGetInFolder(websiteFolder))
            {
                MapDeleteWebsite(website);
                Builder.CoordinatorViewer.WebsiteClose(website);
            }

            foreach (var childFolder in Builder.CoordinatorDataStore.WebSiteFolderGetChildren(websiteFolder))
            {
                WebsiteFolderCloseWebsite(childFolder);
            }
        }

        /// <summary>
        /// Adds a top-level website without a dialog. A null Parent stores it at the root of the
        /// websites, and the null parent node is passed straight to the navigator's add.
        /// </summary>
        private void AddWebsiteFromDiscovery(string title, string url)
        {
            var webSite = new Common.Website();

            webSite.Parent = null;
            webSite.Url = url;
            webSite.Title = title;
            // The tree node is added before WebSiteAdd stores the record. So WebsiteAdd sees
            // whatever Id a new Website object starts with, and that Id decides which permission
            // check it applies.
            WebsiteAdd(webSite, null);
            treeNodeWebsites.Expand();

            #region Database
            Builder.CoordinatorDataStore.WebSiteAdd(webSite);
            // Permissions are reapplied only after the store add, so the new record exists when
            // they run.
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            #endregion

            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AuditNavigatorWebsite, webSite.Title, "WebSite " + webSite.Title + " added.");
        }

        /// <summary>
        /// Shows an empty configure dialog. On OK, it copies the entered URL and title into a new
        /// Website under the clicked node, then follows the same tree, store, permission and audit
        /// sequence as the discovery path.
        /// </summary>
        private void AddWebsite(TreeNode parentNode)
        {
            var formWebSite = new FormWebsiteConfigure();

            if (formWebSite.ShowDialog(Builder.FormMain) != DialogResult.OK) return;

            var webSite = new Common.Website();
            // A click on the root websites node gives a top-level site. A node whose Tag is not a
            // folder also yields null through the as cast, so that site is treated as top level
            // too.
            webSite.Parent = (parentNode == treeNodeWebsites) ? null : parentNode.Tag as WebsiteFolder;
            webSite.Url = formWebSite.Website.Url;
            webSite.Title = formWebSite.Website.Title;

            WebsiteAdd(webSite, parentNode);
            parentNode.Expand();

            #region Database
            Builder.CoordinatorDataStore.WebSiteAdd(webSite);
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            #endregion

            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AuditNavigatorWebsite, webSite.Title, "WebSite " + webSite.Title + " added.");
        }

        /// <summary>
        /// Decides whether a node is added at all. A negative Id is checked against the
        /// ModifyWebsite permission; any other Id is checked per site with
        /// IsWebsiteAccessibleToUser. When refused, it returns null and adds nothing; the callers
        /// here ignore the returned node.
        /// </summary>
        private TreeNode WebsiteAdd(Common.Website webSite, TreeNode parentNode)
        {
            if (webSite.Id < 0)
            {
                if (!UserHasPermission(PermissionCodeEnum.ModifyWebsite)) return null;
            }
            else if (!IsWebsiteAccessibleToUser(webSite)) return null;

            return WebsiteAddDo(webSite, parentNode);
        }

        private TreeNode WebsiteAddDo(Common.Website webSite, TreeNode parentNode)
        {
            return _navigator.WebsiteAdd(parentNode, webSite);
        }

        /// <summary>
        /// Edits an existing website in place. The form is seeded with the node's website, and on
        /// OK the form's result updates the tree node first and then the store. Permissions are
        /// then reapplied and an audit entry is written.
        /// </summary>
        private void WebsiteConfigure(TreeNode parentNode)
        {
            var website = parentNode.Tag as Common.Website;
            // Nodes that do not carry a Website are ignored before any dialog is shown.
            if (website == null) return;
            var formWebSite = new FormWebsiteConfigure(website);

            if (formWebSite.ShowDialog(Builder.FormMain) != DialogResult.OK) return;

            _navigator.WebsiteUpdate(formWebSite.Website);
            Builder.CoordinatorDataStore.WebSiteUpdate(formWebSite.Website);
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AuditNavigatorWebsite, website.Title, "WebSite " + website.Title + " configured.");
        }

        /// <summary>
        /// Loads the child folders of the folder held by parentNode. The folder is read before
        /// parentNode is replaced, so a null argument loads the top-level folders and attaches them
        /// under the root websites node.
        /// </summary>
        private void WebsiteFoldersAdd(TreeNode parentNode)
        {
            WebsiteFolder folder = parentNode == null ? null : parentNode.Tag as WebsiteFolder;

            if (parentNode == null) parentNode = _navigator.TreeNodeWebsites;

            foreach (WebsiteFolder webFolder in Builder.CoordinatorDataStore.WebSiteFolderGetChildren(folder))
            {
                WebsiteFoldersAdd(webFolder, parentNode);
            }
        }

        /// <summary>
        /// A folder is shown if the user can reach any website in it or holds ModifyWebsite on the
        /// folder itself. Otherwise the folder and all its descendants are skipped, because the
        /// recursion only continues through the node added here.
        /// </summary>
        private void WebsiteFoldersAdd(WebsiteFolder websiteFolder, TreeNode parentNode)
        {
            if (!(IsAnyWebsiteAccessibleToUser(websiteFolder) || Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.WebFolder, websiteFolder.Id, PermissionCodeEnum.ModifyWebsite)))
            {
                return;
            }

            // Once the folder node exists, its websites are loaded first, then its subfolders,
            // through the two overloads, which call each other recursively.
            var webFolderNode = _navigator.WebsiteFolderAdd(parentNode, websiteFolder);

            // get all the websites in the folder
            WebsitesAdd(webFolderNode);

            // get all the child website folders
            WebsiteFoldersAdd(webFolderNode);
        }

        /// <summary>
        /// Attaches an existing folder, with its websites and permitted subfolders, directly under
        /// the root websites node.
        /// </summary>
        private void WebsiteFolderAddWithWebsites(WebsiteFolder webFolder)
        {
            WebsiteFoldersAdd(webFolder, treeNodeWebsites);
        }

        /// <summary>
        /// The additions are wrapped in BeginUpdate and EndUpdate, so the tree repaints once rather
        /// than once per website.
        /// </summary>
        private void WebsitesAdd(TreeNode parentNode)
        {
            _navigator.TreeView.BeginUpdate();

            WebsiteFolder parentWebFolder = null;
            // Both a null node and the root websites node mean top level, which is passed to the
            // store as a null folder.
            if (parentNode != null && parentNode != _navigator.TreeNodeWebsites)
                parentWebFolder = parentNode.Tag as WebsiteFolder;

            foreach (var webSite in Builder.CoordinatorDataStore.WebSitesGetInFolder(parentWebFolder))
            {
                WebsiteAdd(webSite, parentNode);
            }

            _navigator.TreeView.EndUpdate();
        }

        /// <summary>
        /// Creates and stores a new folder with the next free default title and returns it. No tree
        /// node is added here.
        /// </summary>
        private Common.WebsiteFolder WebsiteFolderAdd(TreeNode parentNode)
        {
            WebsiteFolder parent = parentNode == treeNodeMaps ? null : parentNode.Tag as WebsiteFolder;
            var webFolder = new Common.WebsiteFolder();
            webFolder.Parent = parent;

            webFolder.Title = GetNextAvailableWebSiteFolderTitle();
            Builder.CoordinatorDataStore.WebSiteFolderAdd(webFolder);
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            return webFolder;
        }

        /// <summary>
        /// Tries the default title followed by 1, 2 and so on up to 9999, and returns the first one
        /// the store does not report as taken. For example, if "&lt;default&gt; 1" and
        /// "&lt;default&gt; 2" exist, it returns "&lt;default&gt; 3". If all 9999 are taken, it
        /// throws.
        /// </summary>
        private string GetNextAvailableWebSiteFolderTitle()
        {
            for (int folderIndex = 1; folderIndex < 10000; folderIndex++)
            {
                string title = CoordinatorText.GetText(TextId.DefaultWebsiteFolderTitle) + " " + folderIndex.ToString();

                if (!Builder.CoordinatorDataStore.WebSiteFolderTitleExists(title)) return title;
            }

            throw new Exception("No more default folder titles available");
        }

        #region Methods

        /// <summary>
        /// Opens a website in the viewer. If the viewer reports limited memory, only a message is
        /// shown. Otherwise the viewer moves to the next available tab and adds the website there,
        /// and then the website's tree node is updated.
        /// </summary>
        public void Navigator_WebsiteDoubleClicked(TreeNode node, Common.Website website)
        {
            if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.NoMoreTilesMessage));
                return;
            }

            Builder.CoordinatorViewer.SwitchToNextAvailableTab();
            Builder.CoordinatorViewer.WebsiteAdd(website);

            Builder.CoordinatorNavigator.WebsiteUpdate(website);
        }

        public void WebsiteUpdate(Common.Website webiste)
        {
            _navigator.WebsiteUpdate(webiste);
        }

        /// <summary>
        /// Mirrors the viewer's selection into the tree. Selected websites that have no node under
        /// treeNodeWebsites are left out.
        /// </summary>
        public void CoordinatorViewer_WebsiteSelectionChanged()
        {
            List<WebsiteControl> websiteControls = Builder.CoordinatorViewer.WebsitesSelected;
            var websiteNodes = new List<TreeNode>();

            foreach (WebsiteControl websiteControl in websiteControls)
            {
                TreeNode webNode = _navigator.WebsiteNodeFind(treeNodeWebsites, websiteControl.Website);
                if (webNode != null) websiteNodes.Add(webNode);
            }

            // SelectionFromViewer is raised only around the assignment and lowered straight after
            // it, so it is set only while the selection is being set from here.
            _navigator.SelectionFromViewer = true;
            _navigator.SelectedNodes = websiteNodes;
            _navigator.SelectionFromViewer = false;
            Builder.CoordinatorController.UpdateControls();
        }

        /// <summary>
        /// Reloads a website in every tile that shows it. Tiles are matched by Id, so a different
        /// object with the same Id still matches. Each matching tile is cleared,
        /// Program.CleanMemory runs, and the website is added back into that same tile.
        /// </summary>
        public void WebsiteUpdateViewer(Common.Website website)
        {
            
            foreach (WebsiteControl viewControl in Builder.CoordinatorViewer.Websites)
            {
                if (viewControl.Website.Id == website.Id)
                {
                    var tile = viewControl.Parent as Tile;

                    tile.Clear();
                    Program.CleanMemory();

                    Builder.CoordinatorViewer.WebsiteAdd(website, tile);
                            
                }
            }           

        }

        #endregion

        /// <summary>
        /// Passes the expand flag straight to the navigator's license refresh.
        /// </summary>
        public void WebSiteRefreshLicenseStatus(bool expand)
        {
            _navigator.WebSiteLicenseRefresh(expand);
        }

        /// <summary>
        /// Exports the directory to a file chosen by the user. Cancelling the dialog does nothing.
        /// </summary>
        public void ServerSettings_ExportNavigatorNodes()
        {
            var saveFileDlg = new SaveFileDialog();
            saveFileDlg.Title = CoordinatorText.GetText(TextId.ExportTitle);

            saveFileDlg.Filter = CoordinatorText.GetText(TextId.ExportTypeCsvAndXml);
            saveFileDlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDlg.RestoreDirectory = true;

            if (saveFileDlg.ShowDialog(Builder.FormMain) != DialogResult.OK) return;

            UseWaitCursor = true;
            Builder.FormMain.ShowStatusMessage(Common.CoordinatorText.GetText(Common.TextId.ExportTitle));

            // The extension check is exact and case sensitive. "nodes.csv" takes the CSV branch,
            // but "nodes.CSV" or any other name goes to the XML branch.
            if (Path.GetExtension(saveFileDlg.FileName) == ".csv")
            {
                var exportCsv = new AddressBookExport(saveFileDlg.FileName);
                exportCsv.ExportToFile();
            }
            else
            {
                // Every export walker starts from its root, a null folder, in this order: devices,
                // maps, websites, access control panels, logical views. Folder and item elements
                // appear in walk order.
                var xmlDoc = new XmlDocument();
                var rootElement = xmlDoc.CreateElement("root");
                xmlDoc.AppendChild(rootElement);

                XmlExportDeviceFolderWithChildren(xmlDoc, null);
                XmlExportMapFolderWithChildren(xmlDoc, null);
                XmlExportWebsiteFolderWithChildren(xmlDoc, null);
                XmlExportAccessControlPanelFolderWithChildren(xmlDoc, null);
                XmlExportLogicalViewFolderWithChildren(xmlDoc, null);

                xmlDoc.Save(saveFileDlg.FileName);
            }

            UseWaitCursor = false;
            Builder.FormMain.ShowStatusMessage(string.Empty);
        }

        /// <summary>
        /// All five export walkers share one pattern. A null folder is the root, and no element is
        /// written for it. A real folder must pass the permission check, or its whole subtree is
        /// skipped. Each item is then checked on its own and skipped if refused, and finally the
        /// walker recurses into the child folders.
        /// </summary>
        protected void XmlExportDeviceFolderWithChildren(XmlDocument xmlDoc, DeviceFolder deviceFolder)
        {
            if (deviceFolder != null)
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.DeviceFolder, deviceFolder.Id, PermissionCodeEnum.ModifyDevicesAndCameras)) return;
                XmlExportNodeFolder(xmlDoc, DirectoryNodeType.DeviceFolder, deviceFolder.Id);
            }

            // export devices and cameras
            foreach (Device device in Builder.CoordinatorDataStore.DeviceGetChildren(deviceFolder))
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ModifyDevicesAndCameras)) continue;
                XmlExportDeviceNode(xmlDoc, device);
            }

            // get the child directories
            foreach (DeviceFolder childDeviceFolder in Builder.CoordinatorDataStore.DeviceFolderGetChildren(deviceFolder))
            {
                XmlExportDeviceFolderWithChildren(xmlDoc, childDeviceFolder);
            }
        }

        /// <summary>
        /// Writes one Device element. The password is stored as Base64 of its UTF-16 bytes
        /// (Encoding.Unicode).
        /// </summary>
        protected void XmlExportDeviceNode(XmlDocument xmlDoc, Device device)
        {
            XmlElement deviceElement = xmlDoc.CreateElement("Device");
            deviceElement.SetAttribute("Id", device.Id.ToString());
            deviceElement.SetAttribute("ParentId", device.ParentFolderId.ToString());
            deviceElement.SetAttribute("Title", device.Title);
            deviceElement.SetAttribute("Model", device.Type.ToString());
            deviceElement.SetAttribute("Address", device.Address);
            deviceElement.SetAttribute("Port", device.Port.ToString());
            deviceElement.SetAttribute("StreamProtocol", device.StreamingProtocol.ToString());
            deviceElement.SetAttribute("UserName", device.UserName);
            deviceElement.SetAttribute("Password", Convert.ToBase64String(Encoding.Unicode.GetBytes(device.Password)));
            // This attribute holds XML markup as text, so XmlDocument escapes it when saving, as
            // with any attribute value.
            deviceElement.SetAttribute("CameraIdList", CameraIdListXml(device));

            xmlDoc.DocumentElement.AppendChild(deviceElement);
        }

        /// <summary>
        /// Builds a Cameras string with one Camera entry, giving id and slot, for each camera:
        /// first the device's own cameras, then those of its panoramic cameras, then those of its
        /// encoders. A device with none gives "&lt;Cameras&gt;&lt;/Cameras&gt;".
        /// </summary>
        protected string CameraIdListXml(Device device)
        {
            var strCameraDetails = new StringBuilder();
            strCameraDetails.Append("<Cameras>");
            foreach (Camera camera in device.Cameras)
            {
                strCameraDetails.AppendFormat("<Camera id=\"{0}\" slot=\"{1}\"></Camera>", camera.Id, camera.Slot);
            }

            foreach (var pan in device.PanoramicCameras)
            {
                foreach (Camera camera in pan.Cameras)
                {
                    strCameraDetails.AppendFormat("<Camera id=\"{0}\" slot=\"{1}\"></Camera>", camera.Id, camera.Slot);
                }                
            }

            foreach (var encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    strCameraDetails.AppendFormat("<Camera id=\"{0}\" slot=\"{1}\"></Camera>", camera.Id, camera.Slot);
                }                
            }

            strCameraDetails.Append("</Cameras>");
            return strCameraDetails.ToString();
        }

        /// <summary>
        /// Copies the image into a new Bitmap and lets the Bitmap TypeConverter turn it into a byte
        /// array, which is then encoded as Base64 for the XML attribute.
        /// </summary>
        public string ImageToBase64String(System.Drawing.Image mapImage)
        {
            var bitMap = new System.Drawing.Bitmap(mapImage);
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(System.Drawing.Bitmap));
            return Convert.ToBase64String((byte[])converter.ConvertTo(bitMap, typeof(byte[])));
        }

        protected void XmlExportMapFolderWithChildren(XmlDocument xmlDoc, MapFolder mapFolder)
        {
            if (mapFolder != null)
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.ModifyMap)) return;
                XmlExportNodeFolder(xmlDoc, DirectoryNodeType.MapFolder, mapFolder.Id);

            }
            // export maps
            foreach (Common.Map map in Builder.CoordinatorDataStore.MapsGetInFolder(mapFolder))
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Map, map.Id, PermissionCodeEnum.ModifyMap)) continue;

                XmlExportMapNode(xmlDoc, map);
            }

            // get the child directories
            foreach (MapFolder childMapFolder in Builder.CoordinatorDataStore.MapFolderGetChildren(mapFolder))
            {
                XmlExportMapFolderWithChildren(xmlDoc, childMapFolder);
            }
            
        }

        /// <summary>
        /// A map without a parent gets ParentId -1. The marker XML is stored as plain attribute
        /// text.
        /// </summary>
        protected void XmlExportMapNode(XmlDocument xmlDoc, Common.Map map)
        {
            int parentId = map.Parent == null ? -1 : map.Parent.Id;
            XmlElement mapElement = xmlDoc.CreateElement("Map");
            mapElement.SetAttribute("Id", map.Id.ToString());
            mapElement.SetAttribute("ParentId", parentId.ToString());
            mapElement.SetAttribute("Title", map.Title);
            mapElement.SetAttribute("Image", ImageToBase64String(map.Image));
            mapElement.SetAttribute("MarkerXml", map.MarkersXml);
            xmlDoc.DocumentElement.AppendChild(mapElement);
        }

        /// <summary>
        /// Follows the same shared walker pattern, using the ModifyWebsite permission for both
        /// folders and websites.
        /// </summary>
        protected void XmlExportWebsiteFolderWithChildren(XmlDocument xmlDoc, WebsiteFolder webFolder)
        {
            if (webFolder != null)
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.WebFolder, webFolder.Id, PermissionCodeEnum.ModifyWebsite)) return;

                XmlExportNodeFolder(xmlDoc, DirectoryNodeType.WebFolder, webFolder.Id);
            }

            // export websites
            foreach (Common.Website website in Builder.CoordinatorDataStore.WebSitesGetInFolder(webFolder))
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Website, website.Id, PermissionCodeEnum.ModifyWebsite)) continue;
                XmlExportWebsiteNode(xmlDoc, website);
            }

            // get the child directories
            foreach (WebsiteFolder childWebFolder in Builder.CoordinatorDataStore.WebSiteFolderGetChildren(webFolder))
            {
                XmlExportWebsiteFolderWithChildren(xmlDoc, childWebFolder);
            }
            
        }

        /// <summary>
        /// The element name comes from the enum member's name, so it is "Website". A website
        /// without a parent gets ParentId -1.
        /// </summary>
        private void XmlExportWebsiteNode(XmlDocument xmlDoc, Common.Website web)
        {
            int parentId = web.Parent == null ? -1 : web.Parent.Id;
            XmlElement webElement = xmlDoc.CreateElement(DirectoryNodeType.Website.ToString());
            webElement.SetAttribute("Id", web.Id.ToString());
            webElement.SetAttribute("ParentId", parentId.ToString());
            webElement.SetAttribute("Title", web.Title);
            webElement.SetAttribute("Url", web.Url);
            xmlDoc.DocumentElement.AppendChild(webElement);
        }

        /// <summary>
        /// Follows the same walker pattern, using the AccessControlModifiy permission.
        /// </summary>
        protected void XmlExportAccessControlPanelFolderWithChildren(XmlDocument xmlDoc, AccessControlPanelFolder acpFolder)
        {
            if (acpFolder != null)
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanelFolder, acpFolder.Id, PermissionCodeEnum.AccessControlModifiy)) 
                    return;
                XmlExportNodeFolder(xmlDoc, DirectoryNodeType.AccessControlPanelFolder, acpFolder.Id);
            }
            // export panels
            foreach (Common.AccessControlPanel acp in Builder.CoordinatorDataStore.AccessControlPanelsGetInFolder(acpFolder))
            {
                if (!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanel, acp.Id, PermissionCodeEnum.AccessControlModifiy)) continue;
                XmlExportAccessControlPanelNode(xmlDoc, acp);
            }

            // get the child directories
            foreach (var acpChildFolder in Builder.CoordinatorDataStore.AccessControlPanelFolderGetChildren(acpFolder))
            {
                XmlExportAccessControlPanelFolderWithChildren(xmlDoc, acpChildFolder);
            }
        }

        /// <summary>
        /// The parent comes from the panel's Folder property rather than Parent. The password uses
        /// the same UTF-16 Base64 encoding as devices.
        /// </summary>
        private void XmlExportAccessControlPanelNode(XmlDocument xmlDoc, Common.AccessControlPanel panel)
        {
            int parentId = panel.Folder == null ? -1 : panel.Folder.Id;
            XmlElement panelElement = xmlDoc.CreateElement(DirectoryNodeType.AccessControlPanel.ToString());
            panelElement.SetAttribute("Id", panel.Id.ToString());
            panelElement.SetAttribute("ParentId", parentId.ToString());            
            panelElement.SetAttribute("Title", panel.Title);
            panelElement.SetAttribute("Model", panel.Type.ToString());
            panelElement.SetAttribute("Address", panel.Address);
            panelElement.SetAttribute("Port", panel.Port.ToString());
            panelElement.SetAttribute("MacAddress", panel.MacAddress.ToString());
            panelElement.SetAttribute("UserName", panel.UserName);
            panelElement.SetAttribute("Password", Convert.ToBase64String(Encoding.Unicode.GetBytes(panel.Password)));
            
            xmlDoc.DocumentElement.AppendChild(panelElement);
        }

        /// <summary>
        /// Unlike the other four walkers, this one checks no permissions. Folders are identified by
        /// FolderId rather than Id.
        /// </summary>
        protected void XmlExportLogicalViewFolderWithChildren(XmlDocument xmlDoc, LogicalViewFolder viewFolder)
        {
            if (viewFolder != null)
            {
                XmlExportNodeFolder(xmlDoc, DirectoryNodeType.LogicalViewFolder, viewFolder.FolderId);
            }
            // export Logical Views
            foreach (LogicalView view in Builder.CoordinatorDataStore.LogicalViewsGetInFolder(viewFolder))
            {
                XmlExportLogicalViewNode(xmlDoc, view);
            }

            // get the child directories
            foreach (LogicalViewFolder childViewFolder in Builder.CoordinatorDataStore.LogicalViewFolderGetChildrenFolders(viewFolder))
            {
                XmlExportLogicalViewFolderWithChildren(xmlDoc, childViewFolder);
            }
        }

        /// <summary>
        /// Writes one LogicalView element. The camera list is stored as the XML text returned by
        /// CameraListToXml.
        /// </summary>
        private void XmlExportLogicalViewNode(XmlDocument xmlDoc, LogicalView view)
        {
            int parentId = view.Parent == null ? -1 : view.Parent.FolderId;
            XmlElement panelElement = xmlDoc.CreateElement(DirectoryNodeType.LogicalView.ToString());
            panelElement.SetAttribute("Id", view.Id.ToString());
            panelElement.SetAttribute("ParentId", parentId.ToString());
            panelElement.SetAttribute("Title", view.Title);
            panelElement.SetAttribute("CameraIdsXml", view.CameraListToXml());
            
            xmlDoc.DocumentElement.AppendChild(panelElement);
        }

        /// <summary>
        /// Writes one folder element. The folder's title and parent are looked up in the
        /// navigator's tree rather than in the store. If no folder with that id is found, nothing
        /// is written.
        /// </summary>
        protected void XmlExportNodeFolder(XmlDocument xmlDoc, DirectoryNodeType nodeType, int folderId)
        {
            string title = string.Empty;
            int parentId = -1;

            switch (nodeType)
            {
                case DirectoryNodeType.DeviceFolder:
                    DeviceFolder deviceFolder = _navigator.DeviceFolderFind(folderId);
                    if (deviceFolder == null) return;
                    parentId = deviceFolder.Parent == null ? -1 : deviceFolder.Parent.Id;
                    // Formatting with "{0}" turns a null title into an empty string. The same is
                    // done in each case below.
                    title = string.Format("{0}", deviceFolder.Title);
                    break;

                case DirectoryNodeType.MapFolder:
                    TreeNode mapFolderNode = _navigator.MapFolderNodeFind(folderId);
                    if (mapFolderNode == null) return;
                    MapFolder mapFolder = mapFolderNode.Tag as MapFolder;
                    parentId = mapFolder.Parent == null ? -1 : mapFolder.Parent.Id;
                    title = string.Format("{0}", mapFolder.Title);
                    break;

                case DirectoryNodeType.WebFolder:
                    TreeNode webFolderNode = _navigator.WebsiteFolderNodeFind(folderId);
                    if (webFolderNode == null) return;
                    WebsiteFolder webFolder = webFolderNode.Tag as WebsiteFolder;
                    parentId = webFolder.Parent == null ? -1 : webFolder.Parent.Id;
                    title = string.Format("{0}", webFolder.Title);
                    break;

                case DirectoryNodeType.AccessControlPanelFolder:
                    var acpFolderNode = _navigator.AccessControlPanelFolderNodeFind(folderId);
                    if (acpFolderNode == null) return;
                    var acpFolder = acpFolderNode.Tag as AccessControlPanelFolder;
                    parentId = acpFolder.Parent == null ? -1 : acpFolder.Parent.Id;
                    title = string.Format("{0}", acpFolder.Title);
                    break;

                case DirectoryNodeType.LogicalViewFolder:
                    var viewFolderNode = _navigator.LogicalViewFolderNodeFind(folderId);
                    if (viewFolderNode == null) return;
                    var viewFolder = viewFolderNode.Tag as LogicalViewFolder;
                    parentId = viewFolder.Parent == null ? -1 : viewFolder.Parent.FolderId;
                    title = string.Format("{0}", viewFolder.Title);
                    break;
            }

            // The element name is the enum member's name; for example, DirectoryNodeType.WebFolder
            // gives a WebFolder element. A node type outside the five cases still gets an element,
            // with an empty title and ParentId -1.
            XmlElement folderElement = xmlDoc.CreateElement(nodeType.ToString());
            folderElement.SetAttribute("Id", folderId.ToString());
            folderElement.SetAttribute("ParentId", parentId.ToString());
            folderElement.SetAttribute("Title", title);
            xmlDoc.DocumentElement.AppendChild(folderElement);
        }
    }
}
