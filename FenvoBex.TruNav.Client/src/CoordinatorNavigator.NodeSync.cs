using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region Web Site Folders

        /// <summary>
        /// Lists folders from the store that are not in the tree yet and that the user can see. The
        /// user can see a folder if any website in it is accessible or the user holds view
        /// permission on the folder itself.
        /// </summary>
        private List<WebsiteFolder> GetAddedWebSiteFolders()
        {
            List<WebsiteFolder> tempList = new List<WebsiteFolder>();

            foreach (WebsiteFolder webSiteFolder in Builder.CoordinatorDataStore.WebSiteFolders)
            {
                if (_navigator.ContainsWebsiteFolder(webSiteFolder) == false)
                {
                    bool userHasAccess = IsAnyWebsiteAccessibleToUser(webSiteFolder);
                    bool userHasPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                        DirectoryNodeType.Folder,
                        webSiteFolder.Id,
                        PermissionCodeEnum.AccessView);

                    if (userHasAccess || userHasPermission)
                    {
                        tempList.Add(webSiteFolder);
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Lists folders shown in the tree whose id is no longer in the store. Every such node's
        /// Tag must be a WebsiteFolder, or the cast throws.
        /// </summary>
        private List<WebsiteFolder> GetRemovedWebSiteFolders()
        {
            List<WebsiteFolder> tempList = new List<WebsiteFolder>();

            // start looking for removed website folders
            foreach (TreeNode websiteFolderNode in _navigator.AllNodesWebsiteFolder)
            {
                // get current website folder
                WebsiteFolder currentWebsiteFolder = (WebsiteFolder)websiteFolderNode.Tag;

                // now search for removed website folders
                if (Builder.CoordinatorDataStore.ContainsWebSiteFolder(currentWebsiteFolder.Id) == false)
                {
                    tempList.Add(currentWebsiteFolder);
                }
            }

            return tempList;
        }

        /// <summary>
        /// Lists folders still in the store whose title or placement in the tree differs.
        /// </summary>
        private List<WebsiteFolder> GetUpdatedWebSiteFolders()
        {
            List<WebsiteFolder> tempList = new List<WebsiteFolder>();

            // start looking for updated website folders
            foreach (TreeNode websiteFolderNode in _navigator.AllNodesWebsiteFolder)
            {
                // get current website folder node tag
                WebsiteFolder currentWebsiteFolder = (WebsiteFolder)websiteFolderNode.Tag;

                // find current website folder
                if (Builder.CoordinatorDataStore.ContainsWebSiteFolder(currentWebsiteFolder.Id) == true)
                {
                    // check current website folder for changes
                    if (HasWebSiteFolderAppearanceChange(currentWebsiteFolder, websiteFolderNode))
                    {
                        tempList.Add(currentWebsiteFolder);
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Tells whether a website folder node's title or placement no longer matches the folder. A
        /// top-level folder must sit directly under the websites root, and a nested folder must sit
        /// under a node tagged with its parent's id.
        /// </summary>
        private bool HasWebSiteFolderAppearanceChange(WebsiteFolder webSiteFolder, TreeNode webSiteFolderNode)
        {
            // check if title changed
            if (webSiteFolder.Title != webSiteFolderNode.Text)
            {
                return true;
            }

            // if current website folder has no parent and node has parent
            if (webSiteFolder.Parent == null && webSiteFolderNode.Parent == treeNodeWebsites)
            {
                // no change
                return false;
            }

            // if current website folder has no parent
            if (webSiteFolder.Parent == null)
            {
                return true;
            }

            // at this point we know current website folder has a parent

            // if current website folder node has no parent
            if (!(webSiteFolderNode.Parent.Tag is WebsiteFolder))
            {
                return true;
            }

            // if parent is not same
            if (webSiteFolder.Parent.Id != ((WebsiteFolder)webSiteFolderNode.Parent.Tag).Id)
            {
                return true;
            }

            // website folders are equal, return false
            return false;
        }

        #endregion

        #region Web Sites

        /// <summary>
        /// Brings the website nodes in line with the store. Each list is computed before the tree
        /// is changed, so one step does not affect what the others find.
        /// </summary>
        private void RefreshWebSites()
        {
            List<Website> addedWebSites = GetAddedWebSites();
            List<Website> removedWebSites = GetRemovedWebSites();
            List<Website> updatedWebSites = GetUpdatedWebSites();

            foreach (Website webSite in addedWebSites)
            {
                // The id -1 is passed when there is no parent; the node lookup is expected to map
                // it to the top-level position.
                int parentWebSiteFolderId = webSite.Parent == null ? -1 : webSite.Parent.Id;
                TreeNode parentWebSiteFolderNode = _navigator.WebsiteFolderNodeFind(parentWebSiteFolderId);
                WebsiteAdd(webSite, parentWebSiteFolderNode);
            }

            foreach (Website removedWebSite in removedWebSites)
            {
                WebsiteDelete(removedWebSite);
            }

            foreach (Website webSite in updatedWebSites)
            {
                _navigator.WebsiteUpdate(webSite);
            }
        }

        /// <summary>
        /// Lists websites from the store that the tree lacks and that the user may see. Negative
        /// ids are checked against the general view permission, others against per-site access.
        /// </summary>
        private List<Website> GetAddedWebSites()
        {
            List<Website> tempWebSiteList = new List<Website>();

            // limit check to what the client is capable of viewing
            foreach (Website webSite in Builder.CoordinatorDataStore.WebSites)
            {
                // check navigator for this website
                if (_navigator.ContainsWebSite(webSite) == false)
                {
                    if (webSite.Id < 0)
                    {
                        // check for website user permissions
                        if (UserHasPermission(PermissionCodeEnum.AccessView) == false)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // check website user permissions
                        if (IsWebsiteAccessibleToUser(webSite) == false)
                        {
                            continue;
                        }
                    }

                    // add website
                    tempWebSiteList.Add(webSite);
                }
            }

            return tempWebSiteList;
        }

        private List<Website> GetRemovedWebSites()
        {
            List<Website> tempWebSiteList = new List<Website>();

            // check each website
            foreach (TreeNode webSiteNode in _navigator.AllNodesWebsite)
            {
                Website webSite = (Website)webSiteNode.Tag;

                if (Builder.CoordinatorDataStore.ContainsWebSite(webSite.Id) == false)
                {
                    tempWebSiteList.Add(webSite);
                }
            }

            return tempWebSiteList;
        }

        private List<Website> GetUpdatedWebSites()
        {
            List<Website> tempWebSiteList = new List<Website>();

            foreach (TreeNode webSiteNode in _navigator.AllNodesWebsite)
            {
                Website webSite = (Website)webSiteNode.Tag;

                // if website still exists on server
                if (Builder.CoordinatorDataStore.ContainsWebSite(webSite.Id))
                {
                    if (HasWebSiteAppearanceChange(webSite, webSiteNode))
                    {
                        tempWebSiteList.Add(webSite);
                    }
                }
            }

            return tempWebSiteList;
        }

        /// <summary>
        /// Always returns true, so every website still in the store is updated on each refresh.
        /// </summary>
        private bool HasWebSiteAppearanceChange(Website webSite, TreeNode webSiteNode)
        {
            return true;
        }

        #endregion

        #region Access Control Panel Folders

        /// <summary>
        /// Same add, remove and update pass as for websites, for access control panel folders.
        /// Additions are not filtered by user access.
        /// </summary>
        private void RefreshAccessControlPanelFolders()
        {
            List<AccessControlPanelFolder> addedAccessControlPanelFolders = GetAddedAccessControlPanelFolders();
            List<AccessControlPanelFolder> removedAccessControlPanelFolders = GetRemovedAccessControlPanelFolders();
            List<AccessControlPanelFolder> updatedAccessControlPanelFolders = GetUpdatedAccessControlPanelFolders();

            foreach (AccessControlPanelFolder accessControlPanelFolder in addedAccessControlPanelFolders)
            {
                int parentFolderId = accessControlPanelFolder.Parent == null ? -1 : accessControlPanelFolder.Parent.Id;
                TreeNode parentAccessControlPanelFolderNode = _navigator.AccessControlPanelFolderNodeFind(parentFolderId);
                AccessControlPanelFolderAdd(accessControlPanelFolder, parentAccessControlPanelFolderNode);
            }

            foreach (AccessControlPanelFolder removedAcpFolder in removedAccessControlPanelFolders)
            {
                // Deletion is done only when the node is still found. It may already have gone
                // with an earlier deletion in this pass.
                TreeNode foundAccessControlPanelFolderNode = _navigator.AccessControlPanelFolderNodeFind(removedAcpFolder.Id);

                if (foundAccessControlPanelFolderNode != null)
                {
                    _navigator.AccessControlPanelFolderDelete(removedAcpFolder);
                }
            }

            foreach (AccessControlPanelFolder accessControlPanelFolder in updatedAccessControlPanelFolders)
            {
                _navigator.AccessControlPanelFolderUpdate(accessControlPanelFolder);
            }
        }

        private List<AccessControlPanelFolder> GetAddedAccessControlPanelFolders()
        {
            List<AccessControlPanelFolder> tempList = new List<AccessControlPanelFolder>();

            foreach (AccessControlPanelFolder accessControlPanelFolder in Builder.CoordinatorDataStore.AccessControlPanelFolders)
            {
                if (_navigator.ContainsAccessControlPanelFolder(accessControlPanelFolder) == false)
                {
                    tempList.Add(accessControlPanelFolder);
                }
            }

            return tempList;
        }

        private List<AccessControlPanelFolder> GetRemovedAccessControlPanelFolders()
        {
            List<AccessControlPanelFolder> tempList = new List<AccessControlPanelFolder>();

            // start looking for removed access control panel folders
            foreach (TreeNode accessControlPanelFolderNode in _navigator.AllNodesAccessControlPanelFolder)
            {
                // get current access control panel folder
                AccessControlPanelFolder currentAccessControlPanelFolder = (AccessControlPanelFolder)accessControlPanelFolderNode.Tag;

                // now search for removed access control panel folders
                if (Builder.CoordinatorDataStore.ContainsAccessControlPanelFolder(currentAccessControlPanelFolder.Id) == false)
                {
                    tempList.Add(currentAccessControlPanelFolder);
                }
            }

            return tempList;
        }

        private List<AccessControlPanelFolder> GetUpdatedAccessControlPanelFolders()
        {
            List<AccessControlPanelFolder> tempList = new List<AccessControlPanelFolder>();

            // start looking for updated access control panel folders
            foreach (TreeNode accessControlPanelFolderNode in _navigator.AllNodesAccessControlPanelFolder)
            {
                // get current access control panel folder node tag
                AccessControlPanelFolder currentAccessControlPanelFolder = (AccessControlPanelFolder)accessControlPanelFolderNode.Tag;

                // find current access control panel folder
                if (Builder.CoordinatorDataStore.ContainsAccessControlPanelFolder(currentAccessControlPanelFolder.Id) == true)
                {
                    // check current access control panel folder for changes
                    if (HasAccessControlPanelFolderAppearanceChange(currentAccessControlPanelFolder, accessControlPanelFolderNode))
                    {
                        tempList.Add(currentAccessControlPanelFolder);
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Same checks as for website folders, applied against the access control panels root.
        /// </summary>
        private bool HasAccessControlPanelFolderAppearanceChange(AccessControlPanelFolder acpFolder, TreeNode accessControlPanelFolderNode)
        {
            // check if title changed
            if (acpFolder.Title != accessControlPanelFolderNode.Text)
            {
                return true;
            }

            // if current acp folder has no parent and node has parent
            if (acpFolder.Parent == null && accessControlPanelFolderNode.Parent == treeNodeAccessControlPanels)
            {
                // no change
                return false;
            }

            // if current acp folder has no parent
            if (acpFolder.Parent == null)
            {
                return true;
            }

            // at this point we know current acp folder has a parent

            // if current acp folder node has no parent
            if (!(accessControlPanelFolderNode.Parent.Tag is AccessControlPanelFolder))
            {
                return true;
            }

            // if parent is not same
            if (acpFolder.Parent.Id != ((AccessControlPanelFolder)accessControlPanelFolderNode.Parent.Tag).Id)
            {
                return true;
            }

            // access control panel folders are equal, return false
            return false;
        }

        #endregion

        #region Access Control Panels

        /// <summary>
        /// Syncs panel nodes. Removed panels also drop their stored notifications. Updated panels
        /// have their configuration fetched again before the node is redrawn. Afterwards, map
        /// markers are refreshed and permissions reapplied once for the whole batch.
        /// </summary>
        private void RefreshAccessControlPanels()
        {
            List<AccessControlPanel> addedAccessControlPanels = GetAddedAccessControlPanels();
            List<AccessControlPanel> removedAccessControlPanels = GetRemovedAccessControlPanels();
            List<AccessControlPanel> updatedAccessControlPanels = GetUpdatedAccessControlPanels();

            foreach (AccessControlPanel accessControlPanel in addedAccessControlPanels)
            {
                // Panels hang under their Folder. -1 stands for no folder.
                int parentFolderId = accessControlPanel.Folder == null ? -1 : accessControlPanel.Folder.Id;
                TreeNode parentAccessControlPanelFolderNode = _navigator.AccessControlPanelFolderNodeFind(parentFolderId);
                AccessControlPanelAdd(accessControlPanel, parentAccessControlPanelFolderNode);
            }

            foreach (AccessControlPanel accessControlPanel in removedAccessControlPanels)
            {
                AccessControlPanelDelete(accessControlPanel);
                Builder.CoordinatorDataStore.NotificationsDeleteForDevice(accessControlPanel.Id);
            }

            foreach (AccessControlPanel accessControlPanel in updatedAccessControlPanels)
            {
                Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(accessControlPanel);
                _navigator.AccessControlPanelUpdate(accessControlPanel);
            }

            Builder.CoordinatorViewer.MapRefreshMarkers();
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
        }

        /// <summary>
        /// Fetches the panel's configuration first so the tree and the store both get the refreshed
        /// panel.
        /// </summary>
        public void AccessControlPanelUpdate(AccessControlPanel panel)
        {
            Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(panel);
            _navigator.AccessControlPanelUpdate(panel);
            Builder.CoordinatorDataStore.AccessControlPanelUpdate(panel);
        }

        private List<AccessControlPanel> GetAddedAccessControlPanels()
        {
            List<AccessControlPanel> tempList = new List<AccessControlPanel>();

            foreach (AccessControlPanel acPanel in Builder.CoordinatorDataStore.AccessControlPanels)
            {
                if (_navigator.ContainsAccessControlPanel(acPanel) == false)
                {
                    tempList.Add(acPanel);
                }
            }

            return tempList;
        }

        private List<AccessControlPanel> GetRemovedAccessControlPanels()
        {
            List<AccessControlPanel> tempList = new List<AccessControlPanel>();

            // start looking for removed access control panels
            foreach (TreeNode acpNode in _navigator.AllNodesAccessControlPanel)
            {
                // get current access control panel
                AccessControlPanel currentAcp = (AccessControlPanel)acpNode.Tag;

                // now search for removed access control panel
                if (Builder.CoordinatorDataStore.ContainsAccessControlPanel(currentAcp.Id) == false)
                {
                    tempList.Add(currentAcp);
                }
            }

            return tempList;
        }

        private List<AccessControlPanel> GetUpdatedAccessControlPanels()
        {
            List<AccessControlPanel> tempList = new List<AccessControlPanel>();

            // start looking for updated access control panels
            foreach (TreeNode acpNode in _navigator.AllNodesAccessControlPanel)
            {
                // get current access control panel node tag
                AccessControlPanel currentAccessControlPanel = (AccessControlPanel)acpNode.Tag;

                // find current access control panel
                if (Builder.CoordinatorDataStore.ContainsAccessControlPanel(currentAccessControlPanel.Id) == true)
                {
                    // check current access control panel for changes
                    if (HasAccessControlPanelAppearanceChange(currentAccessControlPanel, acpNode))
                    {
                        tempList.Add(currentAccessControlPanel);
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Always returns true, so every panel still in the store has its configuration fetched
        /// again on each refresh.
        /// </summary>
        private bool HasAccessControlPanelAppearanceChange(AccessControlPanel acPanel, TreeNode acpNode)
        {
            return true;
        }
        #endregion

        #region Logical View Folders

        /// <summary>
        /// Syncs logical view folder nodes with the store.
        /// </summary>
        private void RefreshLogicalViewFolders()
        {
            List<LogicalViewFolder> addedLogicalViewFolders = GetAddedLogicalViewFolders();
            List<LogicalViewFolder> removedLogicalViewFolders = GetRemovedLogicalViewFolders();
            List<LogicalViewFolder> updatedLogicalViewFolders = GetUpdatedLogicalViewFolders();

            foreach (LogicalViewFolder logicalViewFolder in addedLogicalViewFolders)
            {
                // if not in our collection already
                if (_navigator.LogicalViewFolderNodeFind(logicalViewFolder.FolderId) == null)
                {
                    int parentFolderId = logicalViewFolder.Parent == null ? -1 : logicalViewFolder.Parent.FolderId;
                    TreeNode parentLogicalViewFolderNode = _navigator.LogicalViewFolderNodeFind(parentFolderId);
                    LogicalViewFoldersAdd(logicalViewFolder, parentLogicalViewFolderNode);
                }
            }

            foreach (LogicalViewFolder removedLogicalViewFolder in removedLogicalViewFolders)
            {
                _navigator.LogicalViewFolderDelete(removedLogicalViewFolder);
            }

            foreach (LogicalViewFolder logicalViewFolder in updatedLogicalViewFolders)
            {
                _navigator.LogicalViewFolderUpdate(logicalViewFolder);
            }
        }

        private List<LogicalViewFolder> GetAddedLogicalViewFolders()
        {
            List<LogicalViewFolder> tempList = new List<LogicalViewFolder>();

            foreach (LogicalViewFolder logicalViewFolder in Builder.CoordinatorDataStore.LogicalViewFolders)
            {
                if (_navigator.ContainsLogicalViewFolder(logicalViewFolder) == false)
                {
                    tempList.Add(logicalViewFolder);
                }
            }

            return tempList;
        }

        private List<LogicalViewFolder> GetRemovedLogicalViewFolders()
        {
            List<LogicalViewFolder> tempList = new List<LogicalViewFolder>();

            // start looking for removed logical view folders
            foreach (TreeNode viewfolderNode in _navigator.AllNodesLogicalViewFolder)
            {
                // get current logical view folder
                LogicalViewFolder currentLogicalViewFolder = (LogicalViewFolder)viewfolderNode.Tag;

                // now search for removed logical view folders
                if (Builder.CoordinatorDataStore.ContainsLogicalViewFolder(currentLogicalViewFolder.FolderId) == false)
                {
                    tempList.Add(currentLogicalViewFolder);
                }
            }

            return tempList;
        }

        private List<LogicalViewFolder> GetUpdatedLogicalViewFolders()
        {
            List<LogicalViewFolder> tempList = new List<LogicalViewFolder>();

            // start looking for updated logical view folders
            foreach (TreeNode viewfolderNode in _navigator.AllNodesLogicalViewFolder)
            {
                // get current logical view folder
                LogicalViewFolder currentLogicalViewFolder = (LogicalViewFolder)viewfolderNode.Tag;

                // find current logical view folder
                if (Builder.CoordinatorDataStore.ContainsLogicalViewFolder(currentLogicalViewFolder.FolderId) == true)
                {
                    // check current logical view folder for changes
                    if (HasLogicalViewFolderAppearanceChange(currentLogicalViewFolder, viewfolderNode))
                    {
                        tempList.Add(currentLogicalViewFolder);
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Same checks as for website folders, keyed on FolderId and applied against the logical
        /// views root.
        /// </summary>
        private bool HasLogicalViewFolderAppearanceChange(LogicalViewFolder viewfolder, TreeNode node)
        {
            // check if title changed
            if (viewfolder.Title != node.Text)
            {
                return true;
            }

            // if current logical view folder has no parent and node has parent
            if (viewfolder.Parent == null && node.Parent == treeNodeLogicalViews)
            {
                // no change
                return false;
            }

            // if current logical view folder has no parent
            if (viewfolder.Parent == null)
            {
                return true;
            }

            // at this point we know current logical view folder has a parent

            // if current logical view folder node has no parent
            if (!(node.Parent.Tag is LogicalViewFolder))
            {
                return true;
            }

            // if parent is not same
            if (viewfolder.Parent.FolderId != ((LogicalViewFolder)node.Parent.Tag).FolderId)
            {
                return true;
            }

            // logical view folders are equal, return false
            return false;
        }
        #endregion

        #region Logical Views

        /// <summary>
        /// Syncs logical view nodes. The cameras of a removed view are closed in the viewer before
        /// its node is deleted.
        /// </summary>
        private void RefreshLogicalViews()
        {
            List<LogicalView> addedLogicalViews = GetAddedLogicalViews();
            List<LogicalView> removedLogicalViews = GetRemovedLogicalViews();
            List<LogicalView> updatedLogicalViews = GetUpdatedLogicalViews();

            foreach (LogicalView logicalView in addedLogicalViews)
            {
                // The parent is looked up by FolderId. -1 stands for a top-level view.
                int parentFolderId = logicalView.Parent == null ? -1 : logicalView.Parent.FolderId;
                TreeNode parentLogicalViewFolderNode = _navigator.LogicalViewFolderNodeFind(parentFolderId);
                _navigator.LogicalViewAdd(logicalView, parentLogicalViewFolderNode);
            }

            foreach (LogicalView removedLogicalView in removedLogicalViews)
            {
                foreach (Camera camera in removedLogicalView.CameraList)
                {
                    Builder.CoordinatorViewer.CameraClose(camera);
                }

                _navigator.LogicalViewDelete(removedLogicalView);
            }

            foreach (LogicalView logicalView in updatedLogicalViews)
            {
                _navigator.LogicalViewUpdate(logicalView);
            }
        }

        private List<LogicalView> GetAddedLogicalViews()
        {
            List<LogicalView> tempList = new List<LogicalView>();

            foreach (LogicalView logicalView in Builder.CoordinatorDataStore.LogicalViews)
            {
                if (_navigator.ContainsLogicalView(logicalView) == false)
                {
                    tempList.Add(logicalView);
                }
            }

            return tempList;
        }

        private List<LogicalView> GetRemovedLogicalViews()
        {
            List<LogicalView> tempList = new List<LogicalView>();

            // start looking for removed logical view
            foreach (TreeNode logicalViewNode in _navigator.AllNodesLogicalView)
            {
                // get current logical view
                LogicalView currentLogicalView = (LogicalView)logicalViewNode.Tag;

                // now search for removed logical views
                if (Builder.CoordinatorDataStore.ContainsLogicalView(currentLogicalView.Id) == false)
                {
                    tempList.Add(currentLogicalView);
                }
            }

            return tempList;
        }

        private List<LogicalView> GetUpdatedLogicalViews()
        {
            List<LogicalView> tempList = new List<LogicalView>();

            // start looking for updated logical views
            foreach (TreeNode logicalViewNode in _navigator.AllNodesLogicalView)
            {
                // get current logical view node tag
                LogicalView currentLogicalView = (LogicalView)logicalViewNode.Tag;

                // find current logical view
                if (Builder.CoordinatorDataStore.ContainsLogicalView(currentLogicalView.Id) == true)
                {
                    // check current logical view for changes
                    if (HasLogicalViewAppearanceChange(logicalViewNode))
                    {
                        tempList.Add(currentLogicalView);
                    }
                }
            }

            return tempList;
        }

        /// <summary>
        /// Compares the stored logical view, not the node's tag, with the node. A change is
        /// reported for a different title or parent, or a different camera set. The lookup assumes
        /// the view exists in the store, which the caller checks first.
        /// </summary>
        private bool HasLogicalViewAppearanceChange(TreeNode node)
        {
            // look up logical view on server; user may not have permission on client to view it
            LogicalView serverLogicalView = Builder.CoordinatorDataStore.LogicalViewGet(((LogicalView)node.Tag).Id);

            // check if title changed
            if (serverLogicalView.Title != node.Text)
            {
                return true;
            }

            // if current logical view has no parent and node is not under the root logical views node
            if (serverLogicalView.Parent == null && node.Parent != treeNodeLogicalViews)
            {
                return true;
            }

            // if current logical view has no parent
            if (serverLogicalView.Parent == null)
            {
                return true;
            }

            // at this point we know current logical view has a parent

            // if current logical view node has no parent
            if (!(node.Parent.Tag is LogicalViewFolder))
            {
                return true;
            }

            // if parent is not same
            if (serverLogicalView.Parent.FolderId != ((LogicalViewFolder)node.Parent.Tag).FolderId)
            {
                return true;
            }

            // if cameras count changed
            if (serverLogicalView.CameraList.Count != node.Nodes.Count)
            {
                return true;
            }

            // check if cameras array changed
            bool diffFound = false;

            // check server logical view camera references
            foreach (Camera serverCamera in serverLogicalView.CameraList)
            {
                Boolean foundNodeCamera = false;

                // check current node camera references
                foreach (TreeNode childNode in node.Nodes)
                {
                    // if camera object exists on this node
                    if (serverCamera.Title == childNode.Text)
                    {
                        // if camera point exists on this node
                        if (serverCamera.Id == ((Camera)(childNode.Tag)).Id)
                        {
                            foundNodeCamera = true;
                            break;
                        }
                    }
                }

                // if mismatch found
                if (foundNodeCamera == false)
                {
                    diffFound = true;
                    break;
                }
            }

            return diffFound;
        }
        #endregion

        #region Dashboard Functions

        #region Setup Helper Routines (called from outside the class on setup)

        /// <summary>
        /// Called after logging into the system.
        /// LicenseChanged callback for situations where interactive users are logged in and license becomes invalid after login.
        /// </summary>
        public void CoordinatorDataStore_LicenseChanged()
        {
            Builder.CoordinatorDataStore.LicenseInitialize();

            License license = Builder.CoordinatorLicensingUi.License;

            // check the current license mode
            bool activeLicense = license.IsPermanent || license.IsEvaluating || license.IsLicenseRegion == false;

            // refresh based on license state
            WebSiteRefreshLicenseStatus(activeLicense);
            AccessPanelRefreshLicenseStatus(activeLicense);
            LogicalViewRefreshLicenseStatus(activeLicense);
            Builder.CoordinatorMain.UpdateLicenseFeature();

            if (Builder.CoordinatorSettings.Machine.IsStandaloneMode == false)
            {
                Builder.StatusBar.ServerOnline = Builder.CoordinatorDataStore.IsServerPresent;
            }
        }

        /// <summary>
        /// Called after logging into the system.
        /// Called when activity is purged from the log for cleanup.
        /// </summary>
        public void CoordinatorDataStore_LastActivityNotificationPurge()
        {
            // Only the whole-day part of the configured lifespan is passed on. A lifespan of 2
            // days 12 hours purges with 2.
            int days = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan.Days;
            Builder.CoordinatorDataStore.NotificationsDeleteForPurge(days);
        }

        /// <summary>
        /// Called after logging into the system.
        /// Serves as the LastActivityNotification callback for groups modified, deleted.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedGroup()
        {
            Builder.CoordinatorMain.RefreshGroups();
        }

        #endregion

        #endregion

        #region Map Events

        /// <summary>
        /// Adds a new map folder under parentNode, selects it and opens its label for editing so
        /// the user can name it at once. The folder is stored first, so the tree node is tagged
        /// with a stored folder.
        /// </summary>
        public void Navigator_MapsAddFolder(TreeNode parentNode)
        {
            // add folder to datastore
            MapFolder mapFolder = MapFolderAdd(parentNode);

            // add folder to tree
            TreeNode folderNode = _navigator.MapFolderAdd(parentNode, mapFolder);

            // expand parent node
            parentNode.Expand();

            // select newly added node
            _navigator.SelectedNode = folderNode;

            // begin editing for user to name new folder
            _navigator.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Creates and stores a map folder under parentNode. The Maps root node gets a null parent,
        /// meaning a top-level folder. For any other node, a Tag that is not a MapFolder also gives
        /// a null parent.
        /// </summary>
        private MapFolder MapFolderAdd(TreeNode parentNode)
        {
            MapFolder parentMapFolder = (parentNode == treeNodeMaps) ? null : parentNode.Tag as MapFolder;

            MapFolder mapFolder = new MapFolder();
            mapFolder.Parent = parentMapFolder;
            mapFolder.Title = GetNextAvailableFolderTitle();

            Builder.CoordinatorDataStore.MapFolderAdd(mapFolder);
            // Permissions are reapplied after the folder is stored, so the new folder is covered
            // before its node appears in the tree.
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

            return mapFolder;
        }

        /// <summary>
        /// Returns the first unused default title, made of the localized folder word, a space and a
        /// number from 1 to 9999. For example, if the titles numbered 1 and 2 exist but 3 does not,
        /// the one numbered 3 is returned. Gaps are filled, so after folder 2 is deleted the next
        /// new folder reuses 2.
        /// </summary>
        private string GetNextAvailableFolderTitle()
        {
            const int MaxFolders = 10000;

            // The upper bound stops the search after 9999 tries instead of looping without end.
            for (int folderNum = 1; folderNum < MaxFolders; folderNum++)
            {
                string folderTitle = CoordinatorText.GetText(TextId.Folder) + " " + folderNum.ToString();

                if (Builder.CoordinatorDataStore.MapFolderTitleExists(folderTitle) == false)
                {
                    return folderTitle;
                }
            }

            // This is reached only when all 9999 numbered titles are taken.
            throw new Exception("No more default folder titles available");
        }

        private void MapFolderAddWithMaps(MapFolder mapFolder)
        {
            // add to tree with maps
            MapFoldersAdd(mapFolder, treeNodeMaps);
        }

        /// <summary>
        /// Adds the child folders of parentNode's folder. A null node means the top level: a null
        /// parent folder is passed to the store, and the nodes go under the Maps root.
        /// </summary>
        protected void MapFoldersAdd(TreeNode parentNode)
        {
            MapFolder parentMapFolder = parentNode == null ? null : parentNode.Tag as MapFolder;

            // if parent node was null, or isn't assigned
            if (parentNode == null)
            {
                // set maps node to parent
                parentNode = _navigator.TreeNodeMaps;
            }

            // add folders
            foreach (MapFolder childMapFolder in Builder.CoordinatorDataStore.MapFolderGetChildren(parentMapFolder))
            {
                MapFoldersAdd(childMapFolder, parentNode);
            }
        }

        /// <summary>
        /// Adds the folder's node with its maps and then its subfolders, recursively. A folder the
        /// user can neither see a map in nor view is skipped together with everything below it.
        /// </summary>
        private void MapFoldersAdd(MapFolder mapFolder, TreeNode parentNode)
        {
            if ((IsAnyMapAccessibleToUser(mapFolder) == false) &&
                (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.MapView) == false))
            {
                return;
            }

            // add child folder
            TreeNode childNode = _navigator.MapFolderAdd(parentNode, mapFolder);

            // add maps in this folder
            MapsAdd(childNode);

            // add child folders
            MapFoldersAdd(childNode);
        }

        /// <summary>
        /// Adds only this folder's node, with no maps or subfolders, under the same visibility rule
        /// as MapFoldersAdd.
        /// </summary>
        private void MapFolderAdd(MapFolder mapFolder, TreeNode parentNode)
        {
            if ((IsAnyMapAccessibleToUser(mapFolder) == false) &&
                (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.MapView) == false))
            {
                return;
            }

            // add child folder
            _navigator.MapFolderAdd(parentNode, mapFolder);
        }

        /// <summary>
        /// Like Navigator_MapsAddFolder but without starting the label edit; the new folder keeps
        /// its default title.
        /// </summary>
        public void Navigator_MapFolderAddFolder(TreeNode parentNode)
        {
            // add folder to data store
            MapFolder mapFolder = MapFolderAdd(parentNode);

            // add folder to tree
            TreeNode folderNode = _navigator.MapFolderAdd(parentNode, mapFolder);

            // expand parent node
            parentNode.Expand();

            // select newly added node
            _navigator.SelectedNode = folderNode;
        }

        public void Navigator_MapFolderAddMap(TreeNode parentNode)
        {
            // add map to parent node
            MapAdd(parentNode);
        }

        /// <summary>
        /// Deletes one map folder after the user confirms. The folder's maps and those of its
        /// subfolders are closed first, then the folder is removed from the data store and then
        /// from the tree.
        /// </summary>
        public void Navigator_MapFolderDeleteFolder(TreeNode node)
        {
            // get caption
            string caption = CoordinatorText.GetText(TextId.DeleteFolder);

            // prompt user to confirm delete; folders will recursively delete children
            if (MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DeleteConfirmFolder)), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // get map folder
            MapFolder folder = node.Tag as MapFolder;

            // close any maps in folder (this includes children)
            MapFolderCloseMaps(folder);

            // delete map folder
            Builder.CoordinatorDataStore.MapFolderDelete(folder);

            // delete map folder node
            _navigator.MapFolderDelete(node);
        }

        /// <summary>
        /// Deletes several selected folders after one confirmation, in the same order as the single
        /// delete: close maps, delete from the store, remove the node.
        /// </summary>
        public void Navigator_MapFolderDeleteFolders(List<TreeNode> nodes)
        {
            // get caption
            string caption = CoordinatorText.GetText(TextId.DeleteFolder);

            // delete all selected folders
            if (MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DeleteConfirmFolders)), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // The loop runs over a copy, so it is not disturbed if the nodes list changes while
            // nodes are removed from the tree.
            foreach (TreeNode node in nodes.ToArray())
            {
                // get map folder
                MapFolder folder = node.Tag as MapFolder;

                // close any maps in folder
                MapFolderCloseMaps(folder);

                // delete map folder
                Builder.CoordinatorDataStore.MapFolderDelete(folder);

                // delete map folder node
                _navigator.MapFolderDelete(node);
            }
        }

        /// <summary>
        /// Recursively closes every map in mapFolder and in all of its subfolders. Submaps are
        /// removed before each map is closed in the viewer.
        /// </summary>
        private void MapFolderCloseMaps(MapFolder mapFolder)
        {
            // close maps in this folder
            foreach (Map viewMap in Builder.CoordinatorDataStore.MapsGetInFolder(mapFolder))
            {
                // remove submap maps
                MapDeleteSubMap(viewMap);

                // close map in viewer
                Builder.CoordinatorViewer.MapClose(viewMap);
            }

            // close child map folder
            foreach (MapFolder childMapFolder in Builder.CoordinatorDataStore.MapFolderGetChildren(mapFolder))
            {
                MapFolderCloseMaps(childMapFolder);
            }
        }

        #endregion
    }
}
