/*
 * Decides what the signed-in user may see and do in the navigator tree, and runs the
 * user-management actions behind it. Nearly every check is one call to
 * CurrentUserPermissions.IsUserAuthorized with a node type, an id (0 for the whole tree) and a
 * permission code. The "any accessible" methods walk folders through the data store and stop at
 * the first match. User actions change a User object, save it through CoordinatorDataStore, then
 * update the tree through _navigator, sharing treeNodeUsers and _showDeactivatedUsers with
 * AddUsers. Navigator_BeforeShowContextMenu sends a right-clicked node to a Configure*Menu method
 * that sets menu items and returns whether the menu may open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using TextId = FenvoBex.TruNav.Common.TextId;
using DirectoryNodeType = FenvoBex.TruNav.Common.DirectoryNodeType;
using PermissionCodeEnum = FenvoBex.TruNav.Common.PermissionCodeEnum;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client {

	public partial class CoordinatorNavigator
	{
		#region public methods

        #region user permissions
        /// <summary>
        /// FolderRoot with id 0 asks whether the permission is granted for the whole tree rather
        /// than for one folder or item, so this is the tree-wide form of every other check here.
        /// </summary>
        public bool UserHasPermission( PermissionCodeEnum permissionCode ) {
		    return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, permissionCode ); 
        } 
        
        /// <summary>
        /// Depth-first search: the websites directly in this folder are tested first, then each
        /// child folder, both by recursion and by the folder's own permission. It returns at the
        /// first match, so a folder with no websites and no subfolders gives false.
        /// </summary>
        public bool IsAnyWebsiteAccessibleToUser( WebsiteFolder websiteFolder ) {
		    // use websiteFolder == null for root node 
		    foreach( Website web in Builder.CoordinatorDataStore.WebSitesGetInFolder( websiteFolder ) ) {
		        if( IsWebsiteAccessibleToUser( web ) ) {
                    return true;
                }
            }
            // look for sub folders != null
            foreach( WebsiteFolder  subFolder in Builder.CoordinatorDataStore.WebSiteFolderGetChildren( websiteFolder ) ) {
                if( IsAnyWebsiteAccessibleToUser( subFolder ) ) { 
                    return true;
                }
                if( IsAnyWebsiteFolderAccessibleToUser( subFolder ) ) {
                    return true;
                }
            }
            return false; 
        }

        /// <summary>
        /// A null folder stands for the root and gives false here; tree-wide rights are found by
        /// IsWebsiteAccessibleToUser, which checks FolderRoot for every website it is given.
        /// </summary>
        public bool IsAnyWebsiteFolderAccessibleToUser( WebsiteFolder websiteFolder ) {
            if( websiteFolder == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                    DirectoryNodeType.FolderWebsite, websiteFolder.Id, PermissionCodeEnum.ManageWebsites );	     
        }

        /// <summary>
        /// Tree-wide ManageWebsites or ViewWebsites grants every website. Otherwise the same two
        /// codes are checked against this website's id, so web must not be null once the tree-wide
        /// checks fail, because web.Id is read.
        /// </summary>
        public bool IsWebsiteAccessibleToUser( Website web ) {
            // check if user has root permission
            bool foundIt = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                    DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageWebsites );	     
            bool hasPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ViewWebsites ); 
            // On two bools `|` gives the same result as `||`; both values were already computed
            // above, so nothing is skipped or repeated.
            if( foundIt | hasPermission ){
                return true; 
            }
            foundIt = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.WebSite, web.Id, PermissionCodeEnum.ManageWebsites );    
            hasPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.WebSite, web.Id, PermissionCodeEnum.ViewWebsites ); 
            return ( foundIt | hasPermission ); 
        }

	    /// <summary>
	    /// Same depth-first search as for websites, over control panels and their folders; null
	    /// stands for the root folder, and the first accessible panel or manageable subfolder ends
	    /// the search with true.
	    /// </summary>
	    public bool IsAnyControlPanelAccessibleToUser( AccessControlPanelFolder panelFolder ) {
		    // use panelFolder == null for root node 
		    foreach( AccessControlPanel panel in Builder.CoordinatorDataStore.AccessControlPanelsGetInFolder( panelFolder ) ) {
		        if( IsControlPanelAccessibleToUser( panel ) ) {
                    return true;
                }
            }
            // look for sub folders != null
            foreach( AccessControlPanelFolder  subFolder in Builder.CoordinatorDataStore.AccessControlPanelFolderGetChildren( panelFolder ) ) {
                if( IsAnyControlPanelAccessibleToUser( subFolder ) ) { 
                    return true;
                }
                // A subfolder counts when the user holds ManageAccessControlPanels on the folder
                // itself, even if no panel inside it passes.
                if( IsAnyAccessControlPanelAccessibleToUser( subFolder ) ) {
                    return true;
                }
            }
            return false; 
        }

        /// <summary>
        /// A null folder gives false; tree-wide rights are found per panel by
        /// IsControlPanelAccessibleToUser.
        /// </summary>
        public bool IsAnyAccessControlPanelAccessibleToUser( AccessControlPanelFolder panelFolder ) {
            if( panelFolder == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                    DirectoryNodeType.FolderAccessControlPanel, panelFolder.Id, PermissionCodeEnum.ManageAccessControlPanels ); 	     
        }

        /// <summary>
        /// Grants access in three ways: tree-wide Manage or View rights on control panels, the same
        /// codes on this panel's id, or UserHasAccessToAccessPanel.
        /// </summary>
        public bool IsControlPanelAccessibleToUser( AccessControlPanel panel ) {
            // check if user has root permission
            bool foundIt = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                    DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageAccessControlPanels );	     
            bool hasPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ViewAccessControlPanels ); 
            // `|` binds tighter than `||`, so this reads (foundIt | hasPermission) ||
            // UserHasAccessToAccessPanel(panel); the helper is called only when neither tree-wide
            // code is held.
            if( foundIt | hasPermission || UserHasAccessToAccessPanel( panel ) ){
                return true; 
            }
            foundIt = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.AccessControlPanel, panel.Id, PermissionCodeEnum.ManageAccessControlPanels );    
            hasPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.AccessControlPanel, panel.Id, PermissionCodeEnum.ViewAccessControlPanels ); 
            // When neither per-panel code is held, UserHasAccessToAccessPanel alone decides the
            // result.
            return ( foundIt | hasPermission || UserHasAccessToAccessPanel( panel ) ); 
        }

        /// <summary>
        /// A null folder means adding at the root, so tree-wide ManageAccessControlPanels is
        /// needed; otherwise the target folder's id is checked for that code.
        /// </summary>
        private bool IsUserAuthorizedToAddControlPanel( AccessControlPanelFolder panelFolder ){
            if( panelFolder == null ){
                return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                    DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageAccessControlPanels ); 	     
            }else{
                return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                    DirectoryNodeType.FolderAccessControlPanel, panelFolder.Id, PermissionCodeEnum.ManageAccessControlPanels ); 	     
            }
        }
        #endregion

        #region rearranging Methods
        #region sites/folders

        /// <summary>
        /// The node argument is not read; only ManageWebsites on the website's own id decides, and
        /// a null website gives false.
        /// </summary>
        public bool Navigator_IsWebsiteRearrangingAllowed( TreeNode node, Website website ) {
            if( website == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.WebSite, website.Id, PermissionCodeEnum.ManageWebsites );	     
        }
        
        /// <summary>
        /// Same rule for website folders: ManageWebsites on the folder's own id, false for null.
        /// </summary>
        public bool Navigator_IsWebsiteFolderRearrangingAllowed( TreeNode node, WebsiteFolder websiteFolder ) {
            if( websiteFolder == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderWebsite, websiteFolder.Id, PermissionCodeEnum.ManageWebsites );	     
        }                
        #endregion

        #region control panel/folders

        /// <summary>
        /// The node argument is not read; ManageAccessControlPanels on the panel's own id decides,
        /// and a null panel gives false.
        /// </summary>
        public bool Navigator_IsAccessControlPanelRearrangingAllowed( TreeNode node, AccessControlPanel panel ) {
            if( panel == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.AccessControlPanel, panel.Id, PermissionCodeEnum.ManageAccessControlPanels );	     
        }
        
        /// <summary>
        /// ManageAccessControlPanels on the folder's own id decides; a null folder gives false.
        /// </summary>
        public bool Navigator_IsAccessControlPanelFolderRearrangingAllowed( TreeNode node, AccessControlPanelFolder panelFolder ) {
            if( panelFolder == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderAccessControlPanel, panelFolder.Id, PermissionCodeEnum.ManageAccessControlPanels );	     
        }                
        #endregion
        #endregion

        #region user access

        /// <summary>
        /// Views in this folder are tested first, then each child folder by recursion only. When
        /// nothing below matches, the result falls back to tree-wide ViewEquipment, so a user with
        /// that code gets true even for an empty folder.
        /// </summary>
        public bool IsAnyLogicalViewAccessibleToUser( LogicalViewFolder viewFolder ) {
		    // use viewFolder == null for root node 
		    foreach( LogicalView view in Builder.CoordinatorDataStore.LogicalViewsGetInFolder( viewFolder ) ) {
		        if( IsLogicalViewAccessibleToUser( view ) ) {
                    return true;
                }
            }
            // look for sub folders != null
            foreach( LogicalViewFolder  subFolder in Builder.CoordinatorDataStore.LogicalViewFolderGetChildrenFolders( viewFolder ) ) {
                if( IsAnyLogicalViewAccessibleToUser( subFolder ) ) { 
                    return true;
                }
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ViewEquipment );	     
        }

        /// <summary>
        /// Tree-wide RecorderAdd or ViewQCReview grants every view. Otherwise the view is
        /// accessible when at least one camera in its CameraList is, so an empty CameraList gives
        /// false.
        /// </summary>
        public bool IsLogicalViewAccessibleToUser( LogicalView view ) {
            // check if user has root permission
            bool foundIt = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.RecorderAdd );    
            bool hasPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ViewQCReview ); 
            if( foundIt | hasPermission ){
                return true; 
            }
            // check each camera in the display list
            foreach( Camera camera in view.CameraList ){
                // The first accessible camera ends the loop with true.
                if( this.UserHasAccessToCamera( camera ) ) {
                    return true;
                }
            }
            return false; 
        }

        #endregion

        #region rearranging Methods
        #region logical views/folders

        /// <summary>
        /// Rearranging logical views ignores the item's id and uses tree-wide codes: ViewEquipment
        /// for folders here, RecorderAdd for views below; a null item gives false.
        /// </summary>
        public bool Navigator_IsLogicalViewFolderRearrangingAllowed( TreeNode node, LogicalViewFolder viewFolder ) {
            if( viewFolder == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ViewEquipment );	     
        }

        /// <summary>
        /// The view's id is not used; any non-null view is allowed when the user holds RecorderAdd
        /// across the whole tree.
        /// </summary>
        public bool Navigator_IsLogicalViewRearrangingAllowed( TreeNode node, LogicalView view ) {
            if( view == null ){
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.RecorderAdd );	     
        }
        #endregion
        #endregion


        /// <summary>
        /// AddUsers runs with the state of the "include deactivated" menu item. It can return
        /// before treeNodeUsers exists when the user lacks ManageUsersAndPermission, which is why
        /// the null check comes before expanding.
        /// </summary>
        public void PopulateUsers() {
            AddUsers( _navigator.toolStripMenuItemUsersIncludeDeactivatedUsers.Checked );
			if (treeNodeUsers==null) {
				return;
			}
            treeNodeUsers.ExpandAll();
        }

        public String GenerateServerDownloadUrl() {
            String serverComputerName = Builder.CoordinatorSettings.Machine.WebServerName;
            int serverPort = Builder.CoordinatorSettings.Machine.WebServerPort;
            String httpReference = String.Format( "http://{0}:{1}/Web%20Server/ClientDownload.htm", serverComputerName, serverPort );
            httpReference = String.Format( CoordinatorText.GetText( TextId.InstructionDownloadClientFormatString ), httpReference );
            return httpReference;
        }
        #endregion

        #region private methods
        /// <summary>
        /// The flag is stored before the permission check, so Navigator_UserDeactivate sees the
        /// last requested setting even when nothing is listed. Without ManageUsersAndPermission no
        /// nodes are added.
        /// </summary>
        protected void AddUsers( Boolean showDeactivatedUsers ) {
            _showDeactivatedUsers = showDeactivatedUsers;
            if( !Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageUsersAndPermission ) ) {
                return;
            }
            if( treeNodeUsers == null ) {
                // The header node is created only once; later calls reuse it and only add user
                // nodes under it.
                treeNodeUsers = _navigator.AddUsersNode();                      // add the users header
            }
            foreach( User user in Builder.CoordinatorDataStore.Users.Values ) {      // each user
                // show regardless of whether they are deactivated or not, if allowed, otherwise only if they are active
                if( user.IsActive || showDeactivatedUsers ){
                    TreeNode userNode = _navigator.AddUserNode( user );
                    // ConfigureUserMenu reads the User back from Tag, so a node without it gets no
                    // menu.
                    userNode.Tag = user;                                            // tree node to user object
                }
            }
        }

        /// <summary>
        /// The node argument is not read; the whole users list is rebuilt with the new setting.
        /// </summary>
        public void Navigator_UsersIncludeDeactivatedUsers( TreeNode node, Boolean showDeactivatedUsers ) {
            RefreshUsers( showDeactivatedUsers );
        }

        public void RefreshUsers( Boolean showDeactivatedUsers ) {
            // BeginUpdate and EndUpdate enclose the clear and refill so the tree redraws once.
            // treeNodeUsers must already exist here, because its Nodes collection is read
            // directly.
            _navigator.BeginUpdate();
            treeNodeUsers.Nodes.Clear();
            // The children of both treeNodeUsers and _navigator.TreeNodeUsers are cleared before
            // AddUsers adds the user nodes again.
            _navigator.TreeNodeUsers.Nodes.Clear();
			AddUsers( showDeactivatedUsers );
			_navigator.EndUpdate();
        }

        public void Navigator_UserDeactivate( TreeNode node, User user ) {
            // A null user or any answer other than Yes leaves everything unchanged.
            if( user == null ) {
                return;
            }
            DialogResult result = MessageBox.Show( CoordinatorText.GetText( TextId.ConfirmUserDeactivate ),CoordinatorText.GetText( TextId.Confirmation ),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question );
            if( result != DialogResult.Yes ) {
                return;
            }
            user.IsActive = false;
            // The status is saved before the tree changes. The node is then updated in place when
            // deactivated users are shown, or removed from the tree when they are hidden.
            Builder.CoordinatorDataStore.UserUpdateStatus( user );
            if( _showDeactivatedUsers ){
                _navigator.UpdateUser(user);
            }else{
                _navigator.DeleteUser(node);
            }
        }

        /// <summary>
        /// Every user except the current one gets IsForceLoggedOut set and saved with its own
        /// UserUpdateStatus call. The current user's record is not touched.
        /// </summary>
        public void Navigator_ForceLogoutAllUsers() {
            // send messages to all except current user
            foreach( User user in Builder.CoordinatorDataStore.Users.Values ){
                if( user.Id != Builder.CoordinatorDataStore.CurrentUser.Id ){
                    user.IsForceLoggedOut = true; 
                    Builder.CoordinatorDataStore.UserUpdateStatus( user );
                }
            }
        }

        /// <summary>
        /// Order: dialog, store add, audit entry, optional activation email, then the tree node.
        /// Cancelling the dialog stops before anything is stored.
        /// </summary>
        public void Navigator_UserAdd( TreeNode node ) {
            FormUserAdd form = new FormUserAdd();
            form.IsSmtpConfigured = IsSmtpConfigured;
            DialogResult res = form.ShowDialog( Builder.FormMain );
            if( res != DialogResult.OK ) return;
            User user = form.User;
            Builder.CoordinatorDataStore.UserAdd( user );
            string historyEntry = CoordinatorText.GetText( TextId.UserAuditHistoryHeading );
            // The audit text holds the user name and the local time from DateTime.Now, formatted
            // with the current culture.
            Builder.CoordinatorDataStore.AuditHistoryAdd( AuditEvents.UserAdd, historyEntry, 
                string.Format( "User  {0} created at timestamp {1}", user.Name, DateTime.Now ) );
            // The email is sent only when an SMTP address is set. A send failure is shown in a
            // message box inside SendActivationEmail, and the node is still added.
            if( IsSmtpConfigured ){
                SendActivationEmail( user );
            }
            TreeNode userNode = _navigator.AddUserNode( user );
            userNode.Tag = user;                                                // tree node to user object
            // The node passed in is expanded so the new user's node is visible under it.
            node.Expand();
        }

        public void Navigator_UserDelete( TreeNode node, User user ) {
            // The confirmation comes first. For an admin user the method then returns without
            // deleting, so answering Yes has no effect.
            DialogResult result = MessageBox.Show( CoordinatorText.GetText( TextId.ConfirmUserDelete ),CoordinatorText.GetText( TextId.ConfirmUserDeleteTitle ),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question );
            if( result != DialogResult.Yes ) {
                return;
            }
            if( user.IsAdmin ) {
                return;
            }
            Builder.CoordinatorDataStore.UserDelete( user );
            _navigator.DeleteUser( node );
            // After the node is removed, the selection moves to the users header node.
            this.SelectUsersNode();
        }

        /// <summary>
        /// Sets a new password for the user. It is temporary: the user replaces it at the next login.
        /// </summary>
        public void Navigator_UserDoubleClicked( TreeNode node, User user ) {
            // A null user or a cancelled dialog leaves the password unchanged.
            if( user == null ) {
                return;
            }
            FormChangePassword form = new FormChangePassword( user.Name );
            if( form.ShowDialog( Builder.FormMain ) != DialogResult.OK ) {
                return;
            }
            // The new password is set on the object before UserReset is called with that object.
            user.Password = form.Password;
            Builder.CoordinatorDataStore.UserReset( user );
        }

        /// <summary>
        /// Renames the user in the store; an empty name, or one another user has, keeps the old name.
        /// </summary>
        public string Navigator_UserNameEdited( User user, string newName ) {
            // newName must not be null, since Trim is called on it. Trimming comes first, so " Ann
            // " is compared and stored as "Ann".
            newName = newName.Trim();
            // Empty, unchanged or already-used names return the current name, which the caller can
            // show again in place of the edited text.
            if( newName.Length == 0 || newName == user.Name || Builder.CoordinatorDataStore.UserNameExists( newName ) ) {
                return user.Name;
            }
            Builder.CoordinatorDataStore.UserRename( user, newName );
            Builder.CoordinatorDataStore.UserUpdate( user );
            // Returns the name now on the object, set by UserRename, so the caller shows the
            // stored value.
            return user.Name;
        }

        /// <summary>
        /// The old selection is cleared, the selected list is replaced by the users header alone,
        /// and then the navigator is asked to select that header.
        /// </summary>
        private void SelectUsersNode(){
            _navigator.ClearSelectedNodes();
            List<TreeNode> newList = new List<TreeNode>();
            newList.Add( treeNodeUsers );
            _navigator.SelectedNodes = newList;
            _navigator.SelectUsersNode( treeNodeUsers );
        }

        /// <summary>
        /// Builds the new-user email from localized texts and sends it through CoordinatorEmail.
        /// Any exception, including one from building the URL or formatting, is shown in a message
        /// box and not passed on.
        /// </summary>
        private void SendActivationEmail( User user ){
            try{
                String downloadUrl = GenerateServerDownloadUrl();
                string emailHeader = CoordinatorText.GetText( TextId.NewUserNotificationEmailHeader );
                string emailSubject = CoordinatorText.GetText( TextId.NewUserNotificationEmailSubject );
                string emailTo = user.Email;
                string emailName = user.FirstName+" "+user.LastName;
                string emailBody = CoordinatorText.GetText( TextId.NewUserNotificationEmailBody );
                // In standalone mode the download address is replaced by an empty string, so {0}
                // in the message body is filled with nothing.
                if( Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode ){
                    downloadUrl = string.Empty;
                }
                // Format arguments fill the localized body in order: {0} download address, {1}
                // login name, {2} password.
                string emailBodyEllipse = String.Format( CoordinatorText.GetText( TextId.NewUserNotificationMessageBody ), 
                    downloadUrl, user.Name, user.Password );

                Builder.CoordinatorEmail.SendMessage( CoordinatorText.GetText( TextId.Common_TruNavEmailAddress ), emailHeader, 
                    emailTo, emailName, emailSubject, emailBody + Environment.NewLine + emailBodyEllipse );
            }catch( Exception ex ){
                MessageBox.Show( ex.Message, CoordinatorText.GetText( TextId.EmailSendError), 
                    MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private Boolean IsSmtpConfigured {
            get {
                // True when the SMTP address has at least one character; SmtpAddress must not be
                // null, since Length is read.
                return Builder.CoordinatorDataStore.Settings.Server.Business.SmtpAddress.Length > 0;
            }
        }


        /// <summary>
        /// Is Pro Licensed from FenvoBex.TruNav.Common.License.
        /// NOTE: This should be used in future so that any consuming objects/modules are innocent.
        /// 
        /// </summary>
        /// <returns>true if licensed</returns>
        public bool IsLicensed() {
            #region Check Common.Generic.License instance (new method)
            // Licensing Expiration - Coordinator must provide license prompt for evaluating operation
            License license = Builder.CoordinatorLicensingUi.License;
            //PreProduction Builds or debug builds, dont craps out if invalid (tampered or locked)
            if (!license.IsLicenseRegion) {
                System.Diagnostics.Debug.WriteLine("litechecker skipped");
                return true;
            }
            // For these two cases, stay darn silent. Coordinator can carry on!
            if (license.IsPermanent && license.IsFeatureProEnabled) {
                return true;
            }
            // Evaluation also counts as licensed, but only with the Pro feature enabled.
            if (license.IsEvaluating && license.IsFeatureProEnabled) {
                return true;
            }
            // This branch and the final line both return false, so only the region skip and the
            // two Pro-enabled cases above return true.
            if (license.IsExpired || license.IsInvalid || license.IsLocked || license.IsTampered) {
                return false;
            }

            return false; // default
			#endregion Use Generic.License
        }

		// return true if allowed
		public Boolean Navigator_BeforeShowContextMenu( TreeNode node ) {
            // Item and folder nodes are tested before the multi-selection check, so their menus
            // can still open when several nodes are selected. The first test that matches decides
            // which Configure method runs.
            if( _navigator.IsDeviceNode( node ) ) {
                return ConfigureDeviceMenu( node );
            }
            if( _navigator.IsDeviceFolderNode( node ) ) {
                return ConfigureDeviceFolderMenu( node );
            }
            if( _navigator.IsMapNode( node ) ) {
                return ConfigureMapMenu( node );
            }
            if( _navigator.IsMapFolderNode( node ) ) {
                return ConfigureMapFolderMenu( node );
            }
            if( _navigator.IsWebsiteNode( node ) ) {
                return ConfigureWebsiteMenu( node );
            }
            if( _navigator.IsWebsiteFolderNode( node ) ) {
                return ConfigureWebsiteFolderMenu( node );
            }
			if (_navigator.IsAccessControlPanelNode(node)) {
				return ConfigureAccessControlPanelMenu(node);
			}
			if (_navigator.IsAccessControlPanelFolderNode(node)) {
				return ConfigureAccessControlPanelFolderMenu(node);
			}
			if( _navigator.IsLogicalViewFolderNode( node ) ) {
                return ConfigureLogicalViewFolderMenu( node );
            }
            if( _navigator.IsLogicalViewNode( node ) ) {
                return ConfigureLogicalViewsMenu( node );
            }

            // the remaining nodes are not configured when several are selected
            if( _navigator.SelectedNodes.Count > 1 ) {
                return false;
            }


			// determined by the type of node clicked (right click)

            if( _navigator.IsGroupsNode( node ) ) {
                return ConfigureGroupsMenu( node );
            }
            if( _navigator.IsGroupNode( node ) ) {
                return ConfigureGroupMenu( node );
            }
            if( _navigator.IsUsersNode( node ) ) {       // this is the users root node
                return ConfigureUsersMenu( node );
            }
            if( _navigator.IsUserNode( node ) ) {        // this is a users node
                return ConfigureUserMenu( node );
            }

            if( _navigator.IsDevicesNode( node ) ) {
                return ConfigureDevicesMenu( node );
            }
            if( _navigator.IsEncoderNode( node ) ) {
                return ConfigureEncoderMenu( node );
            }
            if( _navigator.IsPanoramicCameraNode( node ) ) {
                return ConfigureCameraPanoramicMenu( node );
            }
            if( _navigator.IsCameraViewNode( node ) ) {
                return ConfigureCameraViewMenu( node );
            }
			if (_navigator.IsDeviceNode(node)) {
				return ConfigureDeviceMenu(node);
			}
			if (_navigator.IsCameraNode(node)) {
				return ConfigureCameraMenu(node);
			}
            if( _navigator.IsMapsNode( node ) ) {
                return ConfigureMapsMenu( node );
            }
            if( _navigator.IsWebSitesNode( node ) ) {
                return ConfigureWebsitesMenu( node );
            }
			if (_navigator.IsAccessControlPanelsNode(node)) {
				return ConfigureAccessControlPanelsMenu(node);
			}
			if (_navigator.IsAccessControlDoorNode(node)) {
				return ConfigureAccessControlDoorMenu(node);
			}
			if( _navigator.IsLogicalViewsNode( node ) ) {
                return ConfigureLogicalViewTreeNodeMenu( node );
            }
            if( _navigator.IsLogicalViewNode( node ) ) {
                return ConfigureLogicalViewMenu( node );
            }
            if( _navigator.IsLogicalViewFolderNode( node ) ) {
                return ConfigureLogicalViewFolderMenu( node );
            }

			return false;
        }

        /// <summary>
        /// The Groups header and a single group both need tree-wide ManageUsersAndPermission;
        /// nothing in the menu is changed.
        /// </summary>
        private bool ConfigureGroupsMenu( TreeNode node ) {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageUsersAndPermission ); 
		}

        private bool ConfigureGroupMenu( TreeNode node ) {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageUsersAndPermission ); 
		}        

		/// <summary>
		/// The "log out everyone" item is shown only to users who can manage users, and the same
		/// flag decides whether the menu opens at all.
		/// </summary>
		private Boolean ConfigureUsersMenu(TreeNode node) {	// this is the users root node
		    Boolean userCanManageUsers = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageUsersAndPermission );
			_navigator.toolStripMenuItemUsersLogoutEverone.Visible = userCanManageUsers;
            return userCanManageUsers;
		}

		private Boolean ConfigureUserMenu(TreeNode node) {
            // this is a users node
            User user = node.Tag as User;
            if( user == null ) {
                return false;
            }
            // Deactivate is enabled only for a non-admin, active user other than the logged-in
            // one. Delete drops the active condition. Example: right-clicking your own node leaves
            // both items disabled.
            _navigator.toolStripMenuItemUserDeactivate.Enabled  = !user.IsAdmin && user.IsActive && (Builder.CoordinatorLogin.User.Id != user.Id);
            _navigator.toolStripMenuItemUserDelete.Enabled = !user.IsAdmin && (Builder.CoordinatorLogin.User.Id != user.Id);
            // The menu opens only with tree-wide ManageUsersAndPermission, whatever the two items
            // above were set to.
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageUsersAndPermission );
        }

		/// <summary>
		/// Each item is gated by its own tree-wide code and, for adding, by the server being
		/// online. The return value follows RecorderAdd alone, so the menu still opens when the
		/// server is offline, with the add items disabled.
		/// </summary>
		private bool ConfigureDevicesMenu(TreeNode node) {
            // this is the devices root node
            bool canScanForDevices = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ManageEquipment ); 
			_navigator.toolStripMenuItemDevicesShowDiagnostics.Enabled = canScanForDevices;
            bool canAddFolder = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.ViewEquipment );
			canAddFolder = canAddFolder && !Builder.CoordinatorDataStore.IsServerOffline;
			_navigator.toolStripMenuItemDevicesAddFolder.Enabled = canAddFolder;
            bool canAddDevice = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderRoot, 0, PermissionCodeEnum.RecorderAdd );
            _navigator.toolStripMenuItemDevicesAddDevice.Enabled = canAddDevice && !Builder.CoordinatorDataStore.IsServerOffline;
			_navigator.toolStripMenuItemDevicesTasks.Enabled = _navigator.toolStripMenuItemDevicesAddDevice.Enabled;
			// ShowDiagnostics is set a second time, to the add-device value, so its final state
			// follows RecorderAdd and the server being online rather than ManageEquipment.
			_navigator.toolStripMenuItemDevicesShowDiagnostics.Enabled = _navigator.toolStripMenuItemDevicesAddDevice.Enabled;
            return canAddDevice;
        }

        // Device Folders
        private Boolean ConfigureDeviceFolderMenu( TreeNode node ) {
            // Only nodes tagged with a DeviceFolder get a menu. The four edit items are enabled
            // together by RecorderAdd on this folder while the server is online.
            DeviceFolder deviceFolder = node.Tag as DeviceFolder;
            if( deviceFolder == null ) {
                return false;
            }
            bool canModifyFolder = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderDevice, deviceFolder.Id, PermissionCodeEnum.RecorderAdd );
            canModifyFolder = canModifyFolder && !Builder.CoordinatorDataStore.IsServerOffline;
			_navigator.toolStripMenuItemDeviceFolderAddDevice.Enabled = canModifyFolder;
			_navigator.toolStripMenuItemDeviceFolderAddFolder.Enabled = canModifyFolder;
			_navigator.toolStripMenuItemDeviceFolderDeleteFolder.Enabled = canModifyFolder;
			_navigator.toolStripMenuItemRenameFolder.Enabled = canModifyFolder;
			
            // Whether the menu opens depends on ViewEquipment for this folder, not on the edit
            // rights above.
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.FolderDevice, deviceFolder.Id, PermissionCodeEnum.ViewEquipment );
        }

		/// <summary>
		/// RecorderAdd on the device's id sets the manage rights passed on, and the connection
		/// state picks the online or offline layout. Both layouts return true, so any node tagged
		/// with a Device gets a menu.
		/// </summary>
		private Boolean ConfigureDeviceMenu(TreeNode node) {
		    Device device = node.Tag as Device;
			if( device == null ) {
				return false;
			}
		    Boolean userCanManageDevice = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.Device, device.Id, PermissionCodeEnum.RecorderAdd );
            if( device.IsConnected ) {
		        return ConfigureDeviceOnlineMenu( userCanManageDevice, device );
            }
		    return ConfigureDeviceOfflineMenu( userCanManageDevice, device );
		}
		
        /// <summary>
        /// Encoders whose parent device can be configured only through its web page get no menu.
        /// Otherwise RecorderAdd, checked with the Device node type and the encoder's id, sets the
        /// section and decides whether the menu opens.
        /// </summary>
        private Boolean ConfigureEncoderMenu( TreeNode node ) {
            Encoder encoder = node.Tag as Encoder;
            if( encoder == null ) {
                return false;
            }
            if( encoder.ParentDevice.Capabilities.ConfigurationByWebPageOnly ) {
                return false;
            }
            Boolean userCanManageDevice = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.Device, encoder.Id, PermissionCodeEnum.RecorderAdd );
            ConfigureEncoderMenuSection( userCanManageDevice, encoder );
            return userCanManageDevice;
        }

        /// <summary>
        /// Each section is set from its own permission, while the diagnostics section depends on
        /// the license check instead of a permission. It always returns true, so the menu opens and
        /// only item states vary.
        /// </summary>
        private bool ConfigureDeviceOnlineMenu( bool userCanManageDevice, Device device ) {
            Boolean userCanExportVideo = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.Device, device.Id, PermissionCodeEnum.BackupExport );
            Boolean userCanFindVideos = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
                DirectoryNodeType.Device, device.Id, PermissionCodeEnum.FindVideo );
            Boolean licensed = Builder.CoordinatorNavigator.IsLicensed(); // IsLicensed License Check

            Boolean userCanTriggerOutputs = Builder.CoordinatorPermissions.CanUserTriggerDeviceOutput(device.Id);
            ConfigureDeviceMenuExportVideoSection( userCanExportVideo, device );
            ConfigureDeviceMenuDiagnosticsSection( licensed, device );
            ConfigureDeviceMenuSearchSection( userCanFindVideos, device );
            ConfigureDeviceMenuIpCameraSection( userCanManageDevice, device );
            ConfigureDeviceMenuConfigureSection( userCanManageDevice, device );
            ConfigureDeviceMenuDeleteSection( userCanManageDevice, device );
            ConfigureDeviceMenuPropertiesSection( userCanManageDevice, device );
            ConfigureDeviceMenuTriggerOutputsSection( userCanTriggerOutputs );
            return true;
		}

		/// <summary>
		/// Connect and its separator follow ViewQCReview on the device. Delete and rename are shown
		/// to users with manage rights but enabled only while the server is online, so offline they
		/// appear greyed out.
		/// </summary>
		private Boolean ConfigureDeviceOfflineMenu( bool userCanManageDevice, Device device ) {
            Boolean userCanConnectDevice = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized( 
				DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ViewQCReview );
			_navigator.toolStripMenuItemDeviceOfflineConnect.Visible = userCanConnectDevice;
			_navigator.toolStripSeparator1DeviceOffline1.Visible = userCanConnectDevice;
			_navigator.toolStripMenuItemDeviceOfflineDeleteDevice.Visible = userCanManageDevice;
		    _navigator.toolStripMenuItemDeviceOfflineDeleteDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
			_navigator.toolStripMenuItemDeviceOfflineRenameDevice.Visible = userCanManageDevice;
		    _navigator.toolStripMenuItemDeviceOfflineRenameDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
			_navigator.toolStripSeparator2DeviceOffline1.Visible = userCanManageDevice;
			return true;
		}
		
        /// <summary>
        /// One flag sets the trigger-outputs item in each of the three device menus, so they are
        /// shown or hidden together; always returns true.
        /// </summary>
        private bool ConfigureDeviceMenuTriggerOutputsSection(bool userCanTriggerOutputs) {
            _navigator.toolStripMenuItemOnlieDvrTriggerOutputs.Visible = userCanTriggerOutputs;
            _navigator.toolStripMenuItemDeviceOnlineHybridTriggerOutputs.Visible = userCanTriggerOutputs;
            _navigator.toolStripMenuItemDeviceOnlineNvrTriggerOutputs.Visible = userCanTriggerOutputs;
            return true;
        }

		#endregion
    }
}
