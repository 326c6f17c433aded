using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Panels for navigating among topics or pages.
    /// </summary>
    public partial class Navigator : UserControl
    {
        public string WebsiteToolTip()
        {
            var lic = Builder.CoordinatorLicensingUi.License;

            // Outside a license region, the default tooltip is shown whatever the license state,
            // and this is checked before the null case.
            if (lic != null && !lic.IsLicenseRegion) 
                return CoordinatorText.GetText(TextId.websiteLicDefaultTooltip);

            if (lic == null)
            {
                return CoordinatorText.GetText(TextId.pageMenuNoLicense);
            }
            

            if (lic.IsEvaluating)
            {
                return Builder.CoordinatorLicensingUi.ExpirationWarningMessage;
            }

            if (lic.IsExpired | lic.IsInvalid | lic.IsLocked | lic.IsTampered)
            {
                // The message is filled with the total number of evaluation days.
                string message = string.Format(CoordinatorText.GetText(TextId.warningNoLicense), Builder.CoordinatorLicensingUi.License.DaysTotalInEvaluationPeriod);
                return message;
            }

            if (!lic.IsPermanent)
            {
                return CoordinatorText.GetText(TextId.licenseInformation);
            }

            return CoordinatorText.GetText(TextId.websiteLicDefaultTooltip);
        }

        private int WebsiteImageIndex()
        {
            var lic = Builder.CoordinatorLicensingUi.License;

            // Keep these branches aligned with WebsiteToolTip, so that icon and tooltip describe
            // the same license state.
            if (lic != null && !lic.IsLicenseRegion) 
                return 51;

            if (lic == null)
                return ImageIndex.WindowInformation;

            if (lic.IsEvaluating)
                return ImageIndex.WindowInformation;

            // Any of the four failure flags shows the error icon. All other states, including
            // non-permanent licenses, fall through to the default icon.
            if (lic.IsExpired || lic.IsInvalid | lic.IsLocked | lic.IsTampered)
                return ImageIndex.WebsiteError;

            return 51;
        }

        public void WebSiteLicenseRefresh(bool expand)
        {
            if (treeNodeWebsites==null) return;

            // The selected and normal images are set to the same index, so the root icon does not
            // change on selection.
            var image = WebsiteImageIndex();
            treeNodeWebsites.SelectedImageIndex = image;
            treeNodeWebsites.ImageIndex = image;
            treeNodeWebsites.ToolTipText = WebsiteToolTip();
            if (expand)
                treeNodeWebsites.Expand();
            else
                treeNodeWebsites.Collapse();
        }


        /// <summary>
        /// Add the given website to the parentNode.  If the parent node is null, add
        /// it to the root of the navigator treeview
        /// </summary>
        /// <param name="parrentNode">parentNode node for new website node</param>
        /// <param name="website">Website to add as a nodex</param>
        /// <returns>Returns the new website node</returns>
        public TreeNode WebsiteAdd(TreeNode parrentNode, Website website)
        {
            // The title doubles as the node name, so the website can be looked up by key. The URL
            // goes into the tooltip, and the sorted insert reads it back from there.
            TreeNode websiteNode = new TreeNode(website.Title, ImageIndex.Website, ImageIndex.Website);
            websiteNode.Name = website.Title;
            websiteNode.Tag = website;
			websiteNode.ToolTipText = website.Url;
            // The special icon is set only on ImageIndex. SelectedImageIndex stays at the website
            // icon, so the icon changes while the node is selected.
            if (website.Url.ToLower().Contains("lorreria.com"))
            {
                websiteNode.ImageIndex = ImageIndex.LorreriaWebsite;
            }
            
            if (parrentNode == null) parrentNode = TreeNodeWebsites;
            int insertIndex = WebsiteGetIndexOf(parrentNode, website);
            if (insertIndex < 0)
                parrentNode.Nodes.Add(websiteNode);
            else
            {
                // The index comes from the current children, so it is normally in range. Adding
                // instead of inserting keeps an index equal to Count from failing.
                if (insertIndex < parrentNode.Nodes.Count)
                    parrentNode.Nodes.Insert(insertIndex, websiteNode);
                else
                    parrentNode.Nodes.Add(websiteNode);
            }
            return websiteNode;
        }
        /// <summary>
        /// Update the website from the navigator
        /// </summary>
        /// <param name="website">NavigatorWebsiteEntity of type Website</param>
        public void WebsiteUpdate(Website website)
        {
            if (treeView.IsDisposed) return;

            if(website == null) return;
            // Without either the top-level modify or reorder permission on this website, the tree
            // is left as it is, including not adding a missing node.
            if (!HasPermissionOnWebSite(website)) return;
            TreeNode websiteNode = WebsiteNodeFind(treeNodeWebsites, website);
            // The lookup runs before this check, but a website with id -1 is never added, moved or
            // refreshed in the tree.
            if (website.Id == -1) return;
            
            if (websiteNode == null)
                WebsiteAdd((website.Parent == null) ? treeNodeWebsites : WebsiteFolderNodeFind(website.Parent.Id), website);
            else
            {
                // Opened websites show the viewer icon, but a matching URL below overrides it in
                // both image slots.
                int icon = Builder.CoordinatorViewer.IsWebsiteOpened(website) ? ImageIndex.Viewer : ImageIndex.Website;
                if (websiteNode.Text != website.Title)
                    websiteNode.Text = website.Title;

                if (website.Url.ToLower().Contains("lorreria.com")) {
                    icon = ImageIndex.LorreriaWebsite;
                }
                

                websiteNode.ImageIndex = icon;
                websiteNode.SelectedImageIndex = icon;
                websiteNode.ToolTipText = website.Url;
                websiteNode.Tag = website;

            }
            
            // nothing happened to parents
            if (!WebSiteParentChanged(website, websiteNode)) return;
            // Reached only for an existing node whose parent differs, so websiteNode is non-null
            // here. The node is detached first so it can be re-inserted in sorted order under the
            // new parent, and so its own index cannot affect the search.
            websiteNode.Parent.Nodes.Remove(websiteNode);
            var parentNode = (website.Parent == null)? treeNodeWebsites: WebsiteFolderNodeFind(website.Parent.Id);
            int insertIndex = WebsiteGetIndexOf(parentNode, website);
            if (insertIndex < 0)
                parentNode.Nodes.Add(websiteNode);
            else
                parentNode.Nodes.Insert(insertIndex, websiteNode);
            
        }

        /// <summary>
        /// Parent changed since last update so the navigator needs to update.
        /// </summary>
        /// <param name="webSite">current website</param>
        /// <param name="webSiteNode">navigator node(orgNode) of current website</param>
        /// <returns>Returns true if the parent of the website has changed</returns>
        private bool WebSiteParentChanged(Website webSite, TreeNode webSiteNode)
        {
            if (webSiteNode == null) return false;
            // A website without a parent belongs directly under the websites root, so being there
            // is no change.
            if (webSite.Parent == null && webSiteNode.Parent == treeNodeWebsites) return false;
            // A parent node without a tag is treated as a change. Otherwise the ids of the
            // website's parent folder and of the node's folder tag are compared, so differing
            // object instances with the same id count as unchanged.
            return (webSite.Parent == null ||
                    webSiteNode.Parent.Tag == null          || 
                    !(webSite.Parent.Id == (webSiteNode.Parent.Tag as WebsiteFolder).Id));
        }

        /// <summary>
        /// Does the current user have permission for this website node
        /// </summary>
        private bool HasPermissionOnWebSite(Website website)
        {
            bool hasPriV1 = Builder.CoordinatorPermissions.CurrentUserPermissions
                .IsUserAuthorized(DirectoryNodeType.WebSite, website.Id,
                                  PermissionCodeEnum.WebSiteModifyTopLevel);

            bool hasPriV2 = Builder.CoordinatorPermissions.CurrentUserPermissions
                .IsUserAuthorized(DirectoryNodeType.WebSite, website.Id,
                                  PermissionCodeEnum.WebSiteReorder);

            return hasPriV1 || hasPriV2;
        }

        /// <summary>
        /// Delete a website node from the tree of websites.
        /// </summary>
        /// <param name="nodeWebsite">webSiteNode to delete</param>
        public void WebsiteDelete(TreeNode nodeWebsite)
        {
            if (nodeWebsite == null)
                return;

            if (!IsWebsiteNode(nodeWebsite))
                return;

            // A node without a parent, such as a root, is never removed here.
            if (nodeWebsite.Parent == null)
                return;

            nodeWebsite.Parent.Nodes.Remove(nodeWebsite);
        }

        /// <summary>
        /// Delete a website node from the tree of websites.
        /// </summary>
        /// <param name="website">website to delete </param>
        public void WebsiteDelete(Website website)
        {
            TreeNode webSiteNode = WebsiteNodeFind(treeNodeWebsites, website);
            WebsiteDelete(webSiteNode);
        }
        /// <summary>
        /// Try to find the website in the navigator.
        /// </summary>
        public TreeNode WebsiteNodeFind(TreeNode parentNode, Website website)
        {
            if (parentNode == null)
                return null;
            // The search is breadth-first per level. Direct children are checked before descending
            // into folders, and only folder-tagged nodes are searched recursively.
            foreach (TreeNode websiteNode in parentNode.Nodes)
            {
                Website websiteFromNode = websiteNode.Tag as Website;
                if (websiteFromNode != null)
                { // is a website
                    if (website.Id == websiteFromNode.Id)
                    { // found so return it
                        return websiteNode;
                    }
                }
            }
            // Was not found at this level so drill to next level
            foreach (TreeNode websiteFolderNode in parentNode.Nodes)
            {
                if (websiteFolderNode.Tag is WebsiteFolder)
                { // is a folder so make recursive call
                    TreeNode node = WebsiteNodeFind(websiteFolderNode, website);
                    if (node != null)
                    {// found so return it
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find the index in the parent node at which the website is to be inserted
        /// </summary>
        /// <param name="parrentNode">WebsitFolder parent node</param>
        /// <param name="website">website</param>
        /// <returns>Index to insert the website at, or -1</returns>
        private int WebsiteGetIndexOf(TreeNode parrentNode, Website website)
        {
            if (website == null)
                return -1;

            foreach (TreeNode websiteNode in parrentNode.Nodes)
            {
                // Sort key is the URL held in each child's tooltip, compared case-insensitively.
                // The first child whose URL is equal or greater gives the slot, so new entries go
                // before an equal one. Example: inserting "b.org" among "a.org", "c.org" returns
                // 1.
                if (string.Compare(website.Url, websiteNode.ToolTipText, true)<=0) 
                    return websiteNode.Index;
            }
            return -1; // did not find a match
        }
        /// <summary>
        /// Determines wether a website node exists in the tree.
        /// </summary>
        /// <param name="webSite">webSite node to search for in the tree.</param>
        /// <returns>a boolean stating true when website node exists in the tree</returns>
        public bool ContainsWebSite(Website webSite)
        {
            foreach (TreeNode webSiteNode in AllNodesWebsite)
            {
                // Relies on every node in AllNodesWebsite carrying a Website tag, because the cast
                // result is used without a null check.
                if (webSite.Id == (webSiteNode.Tag as Website).Id)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Find the given website in the tree
        /// </summary>
        /// <param name="webId">website to look for in tree</param>
        /// <param name="node">current node check</param>
        /// <returns>Returns the node with the given website</returns>
        private TreeNode WebSiteNodeFind(int webId, TreeNode node)
        {
            // Negative ids return nothing, so the unsaved id -1 never matches a node.
            if (webId < 0)
                return null;
            if (node == null) return null;
            Website websiteFromNode = node.Tag as Website;
            if (websiteFromNode != null)
            { // is a website
                if (websiteFromNode.Id == webId)
                { // found so return it
                    return node;
                }
            }
            // was not found at this level so drill to next level
            foreach (TreeNode childNode in node.Nodes)
            {
                TreeNode foundNode = WebSiteNodeFind(webId, childNode);
                if (foundNode != null)
                {// found so return it
                    return foundNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Find a webite node in the tree with the given website ID
        /// </summary>
        /// <param name="webId">website id to look for in tree</param>
        /// <returns>Returns the website in the tree with the given ID</returns>
        public Website WebsiteFind(int webId)
        {
            TreeNode webNode = WebSiteNodeFind(webId, treeNodeWebsites);
            if (webNode == null)
                return null;

            return webNode.Tag as Website;
        }

        #region Events

        public event NodeHandler WebsitesAddWebsite;
        private void FireWebsitesAddWebsite(TreeNode node)
        {
            if (WebsitesAddWebsite == null) return;
            WebsitesAddWebsite(node);
        }

        public event NodeHandler WebsiteRemove;
        private void FireWebsiteRemove(TreeNode node)
        {
            if (WebsiteRemove == null) return;
            WebsiteRemove(node);
        }

        public event NodeHandler WebsiteConfigure;
        private void FireWebsiteConfigure(TreeNode node)
        {
            if (WebsiteConfigure == null) return;
            WebsiteConfigure(node);
        }

        public event NodeWebsiteHandler WebsiteDoubleClicked;
        private void FireWebsiteDoubleClicked(TreeNode node, Website website)
        {
            if (WebsiteDoubleClicked == null) return;
            WebsiteDoubleClicked(node, website);
        }

        public event RenameWebsiteHandler WebsiteTitleEdited;
        private string FireWebsiteTitleEdited(TreeNode node, string newTitle)
        {
            // With no subscriber, the typed title is kept.
            if (WebsiteTitleEdited == null) return newTitle;
            return WebsiteTitleEdited(node, newTitle);
        }

        public event NodeWebsiteHandler WebsiteMoved;
        private void FireWebsiteMoved(TreeNode node, Website website)
        {
            if (WebsiteMoved == null) return;
            WebsiteMoved(node, website);
        }

        public event NodeWebsiteHandler WebsiteNodeSelected;
        private void FireWebsiteSelected(TreeNode node, Website website)
        {
            if (WebsiteNodeSelected == null) return;
            WebsiteNodeSelected(node, website);
        }


        /// <summary>
        /// Event to ask category if rearranging of  categories is allowed.
        /// Returns true if if rearranging operation is allowed and false not allowed.
        /// </summary>
        public event BoolNodeWebsiteHandler WebsiteRearrangingAllowed;
        private bool FireWebsiteRearrangingAllowed(TreeNode node, Website website)
        {
            // Without a subscriber, rearranging is denied by default.
            if (WebsiteRearrangingAllowed == null) return false;
            return WebsiteRearrangingAllowed(node, website);
        }

        #endregion Events

        #region Events.serve

        private void toolStripMenuItemAddWebsite_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
                return;

            FireWebsitesAddWebsite(treeView.SelectedNode);
        }

        private void toolStripMenuItemWebsitesAddFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
                return;
            FireWebsiteFolderAddFolder(treeView.SelectedNode);
        }

        private void toolStripMenuItemWebsiteFolderDeleteFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;
            FireWebsiteFolderRemove(treeView.SelectedNode);
        }

        private void websiteFoldersToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            // Bulk delete acts on the multi-selection, while the single-item handlers act on
            // treeView.SelectedNode.
            if(SelectedNodes.Count == 0) return;

            FireWebsiteFoldersRemove(SelectedNodes);
        }

        private void toolStripMenuItemDeleteWebsite_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
                return;

            FireWebsiteRemove(treeView.SelectedNode);
        }

        private void toolStripMenuItemConfigureWebsite_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;

            FireWebsiteConfigure(treeView.SelectedNode);
        }

        private void toolStripMenuItemWebsiteFolderRenameFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;

            WebsiteFolder folder = treeView.SelectedNode.Tag as WebsiteFolder;
            if(folder == null) return;
            // The handler gets the folder's current title. Its return value is discarded, and
            // inline editing starts only if the tree allows label editing.
            FireWebsiteFolderTitleEdited(treeView.SelectedNode, folder.Title);

            if (!treeView.LabelEdit) return;
            treeView.SelectedNode.BeginEdit();
        }

        private void ToolStripMenuItemDeleteWebsites_Click(object sender, EventArgs e)
        {
            string caption = CoordinatorText.GetText(TextId.tvDeleteWebSiteCaption);
            string message = CoordinatorText.GetText(TextId.areuSurePrompt);
            // Anything other than an explicit Yes, including closing the dialog, cancels the whole
            // deletion.
            if (DialogResult.Yes !=
                MessageBox.Show(
                    message,
                    caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;

            // Iterates over a copy, because deleting removes nodes and may change SelectedNodes
            // during the loop.
            foreach (var node in SelectedNodes.ToArray())
            {
                // Null entries and non-website nodes are skipped.
                if(node == null || !(node.Tag is Website))continue;
                Builder.CoordinatorNavigator.WebsiteDelete(node.Tag as Website);
            }
        }
        #endregion Events

        #region WebsiteFolder
        /// <summary>
        /// Add a new website folder into the tree.  
        /// If parentNode is null, the website folder added to root(TreeNodeWebsites)
        /// </summary>
        /// <param name="parentNode">parentNode of websiteFolder</param>
        /// <param name="websiteFolder">websiteFolder to add</param>
        /// <returns>TreeNode of websiteFolder</returns>
        public TreeNode WebsiteFolderAdd(TreeNode parentNode, WebsiteFolder websiteFolder)
        {
            if (parentNode == null)
                parentNode = treeNodeWebsites;
            TreeNode folderNode = new TreeNode(websiteFolder.Title, ImageIndex.Folder, ImageIndex.Folder);
            folderNode.Tag = websiteFolder;
            int insertIndex = GetIndexOf(parentNode, websiteFolder);
            if (insertIndex < 0)
                parentNode.Nodes.Add(folderNode);
            else
                parentNode.Nodes.Insert(insertIndex, folderNode);

            return folderNode;
        }
        /// <summary>
        /// Deletes a websiteFolder node 
        /// </summary>
        /// <param name="folder">websiteFolder to delete from the tree</param>
        public void WebsiteFolderDelete(WebsiteFolder folder)
        {
            if (folder == null) return;
            TreeNode webSiteFolderNode = WebsiteFolderNodeFind(folder.Id);
            if(webSiteFolderNode==null) return;
            if (!IsWebsiteFolderNode(webSiteFolderNode))
                return;

            // A folder node without a parent is left in place.
            if (webSiteFolderNode.Parent == null)
                return;
            webSiteFolderNode.Parent.Nodes.Remove(webSiteFolderNode);
        }
        /// <summary>
        /// Deletes a websiteFolder node 
        /// </summary>
        /// <param name="node">webSiteFolder node to delete from the tree</param>
        public void WebsiteFolderDelete(TreeNode node)
        {
            if (node == null)
                return;

            if (!IsWebsiteFolderNode(node))
                return;

            if (node.Parent == null)
                return;

            node.Parent.Nodes.Remove(node);
        }

        /// <summary>
        /// Find a TreeNode with the specified webSiteFolderId or null
        /// if not found
        /// </summary>
        /// <param name="webSiteFolderId">id of the website folder to look for</param>
        public TreeNode WebsiteFolderNodeFind(int webSiteFolderId)
        {
            return WebsiteFolderNodeFind(webSiteFolderId, treeNodeWebsites);
        }
        /// <summary>
        /// Find a website folder in the tree of websites
        /// </summary>
        /// <param name="webSiteFolderId">id of the website folder to look for</param>
        /// <param name="node">current node check</param>
        /// <returns>The website folder node or null if not found.</returns>
        private TreeNode WebsiteFolderNodeFind(int webSiteFolderId, TreeNode node)
        {
            if (node == null)
                return null;

            WebsiteFolder websiteFolderFromNode = node.Tag as WebsiteFolder;
            if (websiteFolderFromNode != null)
            {  // found so return it
                if (websiteFolderFromNode.Id == webSiteFolderId)
                    return node;
            }
            
            // was not found at this level so drill to next level
            foreach (TreeNode childNode in node.Nodes)
            {
                TreeNode foundNode = WebsiteFolderNodeFind(webSiteFolderId, childNode);
                if (foundNode != null)
                    return foundNode;  // found so return it
            }
            return null;
        }
        /// <summary>
        /// Find a websiteFolderNode in the navigator and updates it.
        /// Nothing is done if the node is not in the tree.
        /// </summary>
        /// <param name="folder">NavigatorWebsiteFolderEntity of type WebsiteFolder</param>
        public void WebsiteFolderUpdate(WebsiteFolder folder)
        {
            if (folder == null) return;
            TreeNode folderNode = WebsiteFolderNodeFind(folder.Id);
            if (folderNode == null) return;           
            
            const int icon = ImageIndex.Folder;
            folderNode.Text = folder.Title;
            folderNode.ImageIndex = icon;
            folderNode.SelectedImageIndex = icon;

            if (folder.Parent == null && folderNode.Parent == treeNodeWebsites)
            {
                return;
            }

            // Compares object references, not ids. A parent folder that is equal by id but is a
            // different instance still causes the node to be detached and re-inserted.
            if (folder.Parent != null && folder.Parent == (folderNode.Parent.Tag as WebsiteFolder))
            {
                return;
            }

            var parentNode = (folder.Parent == null) ? treeNodeWebsites : WebsiteFolderNodeFind(folder.Parent.Id);
            if (parentNode == null) return;
            // Moving a folder uses the same detach-then-reinsert order as websites, which keeps
            // folders ahead of websites under the new parent.
            folderNode.Parent.Nodes.Remove(folderNode);
            int insertIndex = GetIndexOf(parentNode, folder);
            if (insertIndex < 0)
                parentNode.Nodes.Add(folderNode);
            else
                parentNode.Nodes.Insert(insertIndex, folderNode);
        }

        /// <summary>
        /// Determines wether the navigator contains a given webSiteFolder
        /// </summary>
        /// <param name="webSiteFolder">webSiteFolder to check wheter it is contained in the nagivator</param>
        public bool ContainsWebsiteFolder(WebsiteFolder webSiteFolder)
        {
            foreach (TreeNode node in AllNodesWebsiteFolder)
            {
                WebsiteFolder folder = node.Tag as WebsiteFolder;
                if (folder != null && folder.Id == webSiteFolder.Id)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Find the index in the given parent node for the given websiteFolder. 
        /// Folders are placed before websites.
        /// </summary>
        /// <param name="parentNode">parent node that the folder belongs to</param>
        /// <param name="websiteFolder">Website folder that we want to see where it should be added</param>
        private int GetIndexOf(TreeNode parentNode, WebsiteFolder websiteFolder)
        {
            if(parentNode == null)
                return -1;

            if(parentNode.Nodes.Count == 0)
                return -1;

            foreach(TreeNode websiteFolderNode in parentNode.Nodes)
            {
                if(IsWebsiteNode(websiteFolderNode))
                    return websiteFolderNode.Index;

                WebsiteFolder folder = websiteFolderNode.Tag as WebsiteFolder;
                if(folder == null)
                    return websiteFolderNode.Index;

                // A folder with the same id is already present, so it is inserted at that
                // position.
                if(websiteFolder.Id == folder.Id )
                    return websiteFolderNode.Index;
            }

            return -1;
        }

        /// <summary>
        /// Expand the node or not
        /// </summary>
        /// <param name="doExpand">whether or not expand the node</param>
        public void WebsiteFolderExpandNode(bool doExpand)
        {
            if (treeNodeWebsites == null) return;
            
            // Only expands. A false value leaves the current state as it is and never collapses.
            if (doExpand)
                treeNodeWebsites.Expand();
        }

        #endregion WebsiteFolder

        #region Events
        /// <summary>
        /// Event for adding new website folder
        /// </summary>
        public event NodeHandler WebsiteFolderAddFolder;
        private void FireWebsiteFolderAddFolder(TreeNode node)
        {
            if (WebsiteFolderAddFolder == null) return;
            WebsiteFolderAddFolder(node);
        }
        /// <summary>
        /// Event to delete a website folder.
        /// </summary>
        public event NodeHandler WebsiteFolderRemove;
        private void FireWebsiteFolderRemove(TreeNode node)
        {
            if (WebsiteFolderRemove == null) return;
            WebsiteFolderRemove(node);
        }

        /// <summary>
        /// Event to delete one or many website folders.
        /// </summary>
        public event NodesHandler WebsiteFoldersRemove;
        private void FireWebsiteFoldersRemove(List<TreeNode> nodes)
        {
            if (WebsiteFoldersRemove == null) return;
            WebsiteFoldersRemove(nodes);
        }
        /// <summary>
        /// Event to rename a website folder title
        /// </summary>
        public event RenameWebsiteFolderHandler WebsiteFolderTitleEdited;
        private string FireWebsiteFolderTitleEdited(TreeNode parentNode, string newTitle)
        {
            // With no subscriber, the result is an empty string instead of a new title.
            if (WebsiteFolderTitleEdited == null) return string.Empty;
            return WebsiteFolderTitleEdited(parentNode, newTitle);
        }
        /// <summary>
        /// Event when a website folder is selected
        /// </summary>
        public event NodeWebsiteFolderStringHandler WebsiteFolderNodeSelected;
        private void FireWebsiteFolderNodeSelected(TreeNode node, WebsiteFolder folder)
        {
            if (WebsiteFolderNodeSelected == null) return;
            WebsiteFolderNodeSelected(node, folder);
        }
        /// <summary>
        /// Event when a website fodler is moved
        /// </summary>
        public event NodeWebsiteFolderHandler WebsiteFolderMoved;
        private void FireWebsiteFolderMoved(TreeNode node, WebsiteFolder websiteFolder)
        {
            if (WebsiteFolderMoved == null) return;
            WebsiteFolderMoved(node, websiteFolder);
        }        
        /// <summary>
        /// Event to return the TreeNode that was selected
        /// </summary>
        public event NodeHandler TreeNodeWebsiteSelected;
        private void FireTreeNodeWebsiteSelected(TreeNode node)
        {
            if (TreeNodeWebsiteSelected == null) return;
            TreeNodeWebsiteSelected(node);
        }
        /// <summary>
        /// Event for checking if rearranging is allowed
        /// </summary>
        public event BoolNodeWebsiteFolderHandler WebsiteFolderRearrangingAllowed;
        private bool FireWebsiteFolderRearrangingAllowed(TreeNode node, WebsiteFolder websiteFolder)
        {
            // Without a subscriber, folder rearranging is denied by default.
            if (WebsiteFolderRearrangingAllowed == null) return false;
            return WebsiteFolderRearrangingAllowed(node, websiteFolder);
        }

        #endregion Events
    }
	
}
