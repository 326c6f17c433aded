/*
 * Keeps users, permissions, lease transfer requests, web site folders and web sites in step
 * between the local typed DataStore tables and the DataAdapter, which reads and writes the central
 * database. Most changes lock DataStore, call the adapter first, and only then change local rows
 * and call AcceptChanges, so an adapter failure leaves the local copy as it was. Folders and sites
 * are also held as object lists (_webSiteFolders, _webSites), built lazily from the table rows.
 * The refresh methods clear a table, fill it again through the adapter, and then match the cached
 * objects to the rows by Id. Parent folders are always rebuilt from rows by WebSiteFolderGet, so a
 * Parent is a separate object from the cached folder with the same Id, and all parent matching is
 * done by Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        #region Nested Types

        private struct UserInfo
        {
            public Int32 Id;
            public String Username;
        }

        #endregion

        #region User Management

        /// <summary>
        /// Admin users are never deleted and the call returns without error. The user is dropped
        /// from every group and then from the Users cache before the central delete. The local row goes
        /// last, so a failure in the adapter leaves the local row in place.
        /// </summary>
        public void UserDelete(User user)
        {
            // C# locks are reentrant, so helpers called below that lock DataStore again on this
            // thread do not block.
            lock (DataStore)
            {
                if (user.IsAdmin) { return; }

                DataStore.UserRow userRow = UserRowGet(user);
                // This check runs before anything is changed, so an unknown user leaves the groups
                // and the cache untouched.
                if (userRow == null) { throw new Exception("User not found"); }

                foreach (Group g in Groups)
                {
                    // The match is by Id, so a different User instance that has the same Id is
                    // still found.
                    User u = g.Users.Find(u2 => u2.Id == user.Id);

                    if (u != null)
                    {
                        g.Users.Remove(u);
                        // The group's in-memory member list and its membership record are both
                        // cleared for each group that holds the user.
                        UserGroupMemberDelete(g, user);
                    }
                }

                // The cache entry goes only after the groups, which are rebuilt from it above.
                if (UserNameExists(user.Name))
                {
                    // Users is keyed by the lower-cased name, so the key is lowered to match;
                    // "Alice" is removed under "alice".
                    Users.Remove(user.Name.ToLower());
                }

                DataAdapter.UserDelete(user.Id);

                //remove from the local datastore
                DataStore.User.RemoveUserRow(userRow);
            }
        }

        /// <summary>
        /// Returns null when the user has no local row; otherwise it returns a new DataSet built
        /// while the lock is held.
        /// </summary>
        public DataSet GetUserPermissions(User user)
        {
            lock (DataStore)
            {
                return DoGetUserPermissions(user);
            }
        }

        /// <summary>
        /// Builds a detached four-table snapshot of one user: the user row, their group
        /// memberships, their right directories, and the permission rows of each of those
        /// directories. Clone copies only the schema and ImportRow copies each matched row, so
        /// changes to the result never reach DataStore. The caller must hold the DataStore lock.
        /// </summary>
        private DataSet DoGetUserPermissions(User user)
        {
            DataSet userDataSet = new DataSet();

            // Add User Table
            DataStore.UserDataTable user_userDataTable = (DataStore.UserDataTable)this.DataStore.User.Clone ();

            // The filter is built as text, e.g. user 42 gives "UserId=42".
            DataRow[] dataRows = DataStore.User.Select("UserId=" + user.Id);

            if (dataRows == null)
            {
                return null;
            }

            // With no user row the whole result is null, not an empty DataSet, so callers must
            // check for null.
            if (dataRows.Length == 0)
            {
                return null;
            }
            foreach (DataRow dr in dataRows)
            {
                user_userDataTable.ImportRow (dr);
            }

            // Add User Group Member Table
            DataStore.UserGroupMemberDataTable userGroupMember_userGroupMemberDataTable = (DataStore.UserGroupMemberDataTable)this.DataStore.UserGroupMember.Clone();

            // Memberships and rights are optional; a user with none still gets these tables, just
            // with no rows.
            DataRow[] dataRows2 = this.DataStore.UserGroupMember.Select("UserId=" + user.Id);

            if (dataRows2 != null && dataRows2.Length > 0)
            {
                foreach (DataRow dr in dataRows2)
                {
                    userGroupMember_userGroupMemberDataTable.ImportRow(dr);
                }
            }

            //UserRight - Tables
            DataStore.UserRightDirectoryDataTable userRightDirectory_userRightDirectoryDataTable = (DataStore.UserRightDirectoryDataTable)this.DataStore.UserRightDirectory.Clone();
            DataStore.UserRightPermissionDataTable userRightPermission_userRightPermissionDataTable = (DataStore.UserRightPermissionDataTable)this.DataStore.UserRightPermission.Clone();

            DataRow[] dataRows3 = this.DataStore.UserRightDirectory.Select("UserId=" + user.Id);

            if (dataRows3 != null && dataRows3.Length > 0)
            {
                foreach (DataRow dataRow3 in dataRows3)
                {
                    userRightDirectory_userRightDirectoryDataTable.ImportRow(dataRow3);

                    // Permissions are fetched per directory row, so a user with directories 3 and
                    // 5 gets the permission rows whose UserRightDirectoryId is 3 or 5.
                    DataRow[] dataRows4 = this.DataStore.UserRightPermission.Select("UserRightDirectoryId=" + dataRow3["UserRightDirectoryId"]);

                    if (dataRows4 != null && dataRows4.Length > 0)
                    {
                        foreach (DataRow dr in dataRows4)
                        {
                            userRightPermission_userRightPermissionDataTable.ImportRow(dr);
                        }
                    }
                }
            }

            //add tables to user dataset 
            userDataSet.Tables.Add(user_userDataTable);
            // The tables are added in the order User, UserGroupMember, UserRightDirectory,
            // UserRightPermission. Cloned tables belong to no DataSet, so Add accepts them.
            userDataSet.Tables.Add(userGroupMember_userGroupMemberDataTable);
            userDataSet.Tables.Add(userRightDirectory_userRightDirectoryDataTable);
            userDataSet.Tables.Add(userRightPermission_userRightPermissionDataTable);

            return userDataSet;
        }

        #endregion

        #region LeaseTransferRequest Management

        /// <summary>
        /// Clears and reloads the table from the central database on every call, so earlier rows
        /// are thrown away. When currentUserOnly is true, only the requests whose RequestUserId
        /// equals userId are kept.
        /// </summary>
        public List<LeaseTransferRequest> LeaseTransferRequestGet (int userId, Guid clientId, bool currentUserOnly)
		{
			// This method does not lock DataStore.
			List<LeaseTransferRequest> leaseTransferRequests = new List<LeaseTransferRequest>();

			// Clearing first keeps rows from an earlier call from being listed twice, since the
			// adapter fills this same table.
			DataStore.LeaseTransferRequest.Clear ();

			DataAdapter.LeaseTransferRequestGet (userId, clientId);

			foreach (DataStore.LeaseTransferRequestRow ltrRow in DataStore.LeaseTransferRequest.Rows)
			{
				// Each row becomes an object before the filter, so rows that are filtered out are
				// still converted.
				LeaseTransferRequest ltr = LeaseTransferRequestGet (ltrRow);
				if (currentUserOnly)
				{
                    // The id is read through the untyped indexer and Convert.ToInt32, then
                    // compared with the caller's userId.
                    if (Convert.ToInt32(ltrRow["RequestUserId"]) == userId)
                    {
                        leaseTransferRequests.Add(ltr);
                    }
				}
				else
				{
					leaseTransferRequests.Add(ltr);
				}
			}

			return leaseTransferRequests;
		}

        /// <summary>
        /// Maps one row to a LeaseTransferRequest. The byte columns are turned back into a bool and
        /// into the LeaseTransferAcceptResult enum, and the device is looked up by its id.
        /// </summary>
        private LeaseTransferRequest LeaseTransferRequestGet(DataStore.LeaseTransferRequestRow row)
        {
            return new LeaseTransferRequest()
            {
                Id = row.LeaseTransferRequestId,
                LeaseDevice = LeaseDeviceGet(row.LeaseDeviceId),
                ForceTransfer = Convert.ToBoolean(row.ForceTransfer),
                UserId = row.RequestUserId,
                UserName = row._RlmUserName,
                MessageRequest = row.RequestMessage,
                TransferAccepted = (LeaseTransferAcceptResult)row.TransferAccepted,
                MessageResponse = row.ResponseMessage,
                TransferRequestTime = row._RlmDateTime
            };
        }

        /// <summary>
        /// Builds a new row, sends it to the adapter for the central insert, then accepts pending
        /// changes on the local table, all under the DataStore lock.
        /// </summary>
        public void LeaseTransferRequestAdd(LeaseDevice leaseDevice, Int32 requestUserId, Boolean forceTransfer, String messageRequest, LeaseTransferAcceptResult transferAccepted, String messageResponse)
        {
            lock (DataStore)
            {
                DataStore.LeaseTransferRequestRow row = LeaseTransferRequestRowCreate(leaseDevice, requestUserId, forceTransfer, messageRequest, transferAccepted, messageResponse);

                DataAdapter.LeaseTransferRequestAdd(row);
                DataStore.LeaseTransferRequest.AcceptChanges();
            }
        }

        /// <summary>
        /// NewLeaseTransferRequestRow gives a row that is not yet in the table. Booleans are stored
        /// as bytes (true is 1, false is 0), the enum is cast to a byte, _Active is always 1, and
        /// the time is local time.
        /// </summary>
        private DataStore.LeaseTransferRequestRow LeaseTransferRequestRowCreate(LeaseDevice leaseDevice, Int32 requestUserId, Boolean forceTransfer, String messageRequest, LeaseTransferAcceptResult transferAccepted, String messageResponse)
        {
            DataStore.LeaseTransferRequestRow row = DataStore.LeaseTransferRequest.NewLeaseTransferRequestRow();
            row._RlmUserName = this.UserName;
            row.LeaseDeviceId = leaseDevice.Id;
            row.ForceTransfer = Convert.ToByte (forceTransfer);
            row.RequestUserId = requestUserId;
            row.RequestMessage = messageRequest;
            // The cast keeps only the low byte, so the enum's values must lie in 0 to 255 to
            // round-trip.
            row.TransferAccepted = (Byte)transferAccepted;
            row.ResponseMessage = messageResponse;
            row._Active = Convert.ToByte(true);
            row._RlmDateTime = DateTime.Now;

            return row;
        }

        /// <summary>
        /// Only the central row is deleted; the local table keeps it until the next
        /// LeaseTransferRequestGet clears and reloads.
        /// </summary>
        public void LeaseTransferRequestDelete(Int32 leaseTransferRequestId)
        {
            DataAdapter.LeaseTransferRequestDelete (leaseTransferRequestId);
        }

        #endregion

        #region WebSiteFolders 

        /// <summary>
        /// Built on first read from the rows already in DataStore.WebSiteFolder, then reused on
        /// every later read. Callers get the live list, so any Add or Remove on it changes the
        /// cache itself.
        /// </summary>
        public List<WebsiteFolder> WebSiteFolders
        {
            get
            {
                if (_webSiteFolders != null)
                {
                    return _webSiteFolders;
                }

                _webSiteFolders = new List<WebsiteFolder>();

                lock (DataStore)
                {
                    foreach (DataStore.WebSiteFolderRow webSiteFolderRow in DataStore.WebSiteFolder.Rows)
                    {
                        // WebSiteFolderCreate resolves the parent through WebSiteFolderGet, so
                        // each Parent here is a new object, not the cached folder with that Id.
                        WebsiteFolder ws = WebSiteFolderCreate(webSiteFolderRow);
                        _webSiteFolders.Add(ws);
                    }
                }
                    
                return _webSiteFolders;
            }
        }

        /// <summary>
        /// Replaces the folder table with fresh rows from the adapter, then matches the cache to
        /// them. Existing folders get a new Title and Parent, new Ids are appended, and cached
        /// folders whose rows are gone are removed.
        /// </summary>
        public void WebSiteFoldersRefresh()
        {
            lock (DataStore)
            {
                DataStore.WebSiteFolder.Clear();

                #region Web Site Folders

                DataAdapter.WebSiteFoldersPopulate();

                foreach (DataStore.WebSiteFolderRow webSiteFolderRow in DataStore.WebSiteFolder.Rows)
                {
                    // If the cache was still null, reading it here builds it from the new rows, so
                    // every row is then found as already present.
                    if (ContainsWebSiteFolder(webSiteFolderRow.WebSiteFolderId))
                    {
                        WebsiteFolder currentFolder = GetWebSiteFolder(webSiteFolderRow.WebSiteFolderId);
                        currentFolder.Title = webSiteFolderRow.Title;
                        // A null ParentFolderId makes the folder top-level; a parent id with no
                        // row also gives null.
                        currentFolder.Parent = webSiteFolderRow.IsParentFolderIdNull() ? null : WebSiteFolderGet(webSiteFolderRow.ParentFolderId);
                    }
                    else
                    {
                        WebsiteFolder newFolder = WebSiteFolderGet(webSiteFolderRow.WebSiteFolderId);
                        WebSiteFolders.Add(newFolder);
                    }
                }

                // The property returns the cached list itself, so the helpers below work on the
                // cache directly.
                List<WebsiteFolder> newWsFolders = WebSiteFolders;

                RemoveDeletedWebSiteFolders(newWsFolders);
                UpdateWebSiteFolders(newWsFolders);

                #endregion

            }
        }

        private void RemoveDeletedWebSiteFolders(List<WebsiteFolder> newFolders)
        {
            // The copy lets the loop remove from the cached list, which is usually this same list;
            // removing during a foreach over the list itself would throw
            // InvalidOperationException.
            WebsiteFolder[] currentFolders = newFolders.ToArray();
            foreach (WebsiteFolder currentFolder in currentFolders)
            {
                if (!WebSiteFolderTableContains(currentFolder.Id))
                {
                    WebSiteFolders.Remove(currentFolder);
                }
            }
        }

        /// <summary>
        /// True when the local table, not the cache, has a row with this Id.
        /// </summary>
        private Boolean WebSiteFolderTableContains(Int32 webSiteFolderId)
        {
            return WebSiteFolderGetRow(webSiteFolderId) != null;
        }

        private void UpdateWebSiteFolders(List<WebsiteFolder> newFolders)
        {
            foreach (WebsiteFolder ws in newFolders)
            {
                UpdateWebSiteFolder(ws);
            }
        }

        /// <summary>
        /// Copies Title and Parent onto the first cached folder with the same Id, and does nothing
        /// when no cached folder has that Id.
        /// </summary>
        private void UpdateWebSiteFolder(WebsiteFolder newFolder)
        {
            WebsiteFolder oldFolder = GetWebSiteFolder(newFolder.Id);

            if (oldFolder == null)
            {
                return;
            }

            oldFolder.Title = newFolder.Title;
            oldFolder.Parent = newFolder.Parent;
        }

        /// <summary>
        /// Linear scan by Id that returns the first match, or null. Reading WebSiteFolders builds
        /// the cache if needed.
        /// </summary>
        private WebsiteFolder GetWebSiteFolder(Int32 webSiteFolderId)
        {
            foreach (WebsiteFolder webSite in this.WebSiteFolders)
            {
                if (webSite.Id == webSiteFolderId)
                {
                    return webSite;
                }
            }

            return null;
        }


        /// <summary>
        /// A null row gives null. The parent chain is built by following ParentFolderId upward, one
        /// row at a time, until a row with no parent or a missing row is reached.
        /// </summary>
        public WebsiteFolder WebSiteFolderCreate (DataStore.WebSiteFolderRow row)
        {
            if (row == null)
            {
                return null;
            }
            return new WebsiteFolder()
            {
                Id = row.WebSiteFolderId,
                Parent = (row.IsParentFolderIdNull() ? null : WebSiteFolderGet (row.ParentFolderId)),
                Title = row.Title
            };
        }

        /// <summary>
        /// Gets the web site folders that have the given parent.  If parent is null, the top-level website folders are returned.
        /// </summary>
        /// <param name="parentWebSiteFolder"></param>
        /// <returns></returns>
        public List<WebsiteFolder> WebSiteFolderGetChildren (WebsiteFolder parentWebSiteFolder)
        {
            // Passing null asks for top-level folders rather than throwing.
            if (parentWebSiteFolder == null)
            {
                return WebSiteFolderGetTopLevel();
            }

            List<WebsiteFolder> webSiteFolderChildren = new List<WebsiteFolder>();
            foreach (WebsiteFolder ws in this.WebSiteFolders)
            {
                // The check is by Id because Parent objects are never the cached instances.
                if (ws.Parent != null && ws.Parent.Id == parentWebSiteFolder.Id)
                {
                    webSiteFolderChildren.Add(ws);
                }
            }
            return webSiteFolderChildren;
        }

        /// <summary>
        /// Gets the web site folders that have no parent folder.
        /// </summary>
        /// <returns></returns>
        public List<WebsiteFolder> WebSiteFolderGetTopLevel ()
        {
            List<WebsiteFolder> webSiteFoldersTopLevel = new List<WebsiteFolder>();
            foreach (WebsiteFolder ws in this.WebSiteFolders)
            {
                // This includes folders whose parent id pointed to a missing row, since their
                // Parent resolved to null.
                if (ws.Parent == null)
                {
                    webSiteFoldersTopLevel.Add(ws);
                }
            }
            return webSiteFoldersTopLevel;
        }

        /// <summary>
        /// Builds a new WebsiteFolder from the local table on each call, so two calls with the same
        /// id give two separate objects. It returns null when there is no row.
        /// </summary>
        public WebsiteFolder WebSiteFolderGet(Int32 webSiteFolderId)
        {
            DataStore.WebSiteFolderRow row = WebSiteFolderGetRow(webSiteFolderId);
            if (row == null)
            {
                return null;
            }
            else
            {
                return new WebsiteFolder()
                {
                    Id = row.WebSiteFolderId,
                    Parent = (row.IsParentFolderIdNull() ? null : WebSiteFolderGet(row.ParentFolderId)) ,
                    Title = row.Title
                };

            }
        }

        /// <summary>
        /// The filter is built as text, e.g. "WebSiteFolderId=12"; the first matching row is
        /// returned.
        /// </summary>
        public DataStore.WebSiteFolderRow WebSiteFolderGetRow(Int32 webSiteFolderId)
        {
            lock (DataStore)
            {
                DataRow[] dataRows = DataStore.WebSiteFolder.Select("WebSiteFolderId=" + webSiteFolderId);

                if (dataRows == null)
                {
                    return null;
                }

                if (dataRows.Length == 0)
                {
                    return null;
                }

                return dataRows[0] as DataStore.WebSiteFolderRow;
            }
        }

        /// <summary>
        /// No parent leaves ParentFolderId unset, so the row is stored as a top-level folder.
        /// </summary>
        public void WebSiteFolderAdd(WebsiteFolder webSiteFolder)
        {
            lock (DataStore)
            {
                DataStore.WebSiteFolderRow row = DataStore.WebSiteFolder.NewWebSiteFolderRow();
                row.Title = webSiteFolder.Title;
                if (webSiteFolder.Parent != null)
                {
                    row.ParentFolderId = webSiteFolder.Parent.Id;
                }
                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = this.UserName;

                // The adapter returns the new id. It runs before anything local changes, so if it
                // throws, neither the table nor the cache gets the folder.
                webSiteFolder.Id = DataAdapter.WebSiteFolderAdd(row);

                DataStore.WebSiteFolder.AddWebSiteFolderRow(row);
                DataStore.WebSiteFolder.AcceptChanges();
                WebSiteFolders.Add(webSiteFolder);
            }
        }

        /// <summary>
        /// Only the table row is changed here; the cached WebsiteFolder objects are not touched by
        /// this method. It throws when the folder has no local row.
        /// </summary>
        public void WebSiteFolderUpdate(WebsiteFolder websiteFolder)
        {
            lock (DataStore)
            {
                DataStore.WebSiteFolderRow row = WebSiteFolderGetRow(websiteFolder.Id);

                if (row == null)
                {
                    throw new Exception("WebSiteFolder not found");
                }

                if (websiteFolder.Parent == null)
                {
                    row.SetParentFolderIdNull();
                }
                else
                {
                    row.ParentFolderId = websiteFolder.Parent.Id;
                }
                row.Title = websiteFolder.Title;

                row._RlmUserName = this.UserName;
                DataAdapter.WebSiteFolderUpdate(row);
                DataStore.WebSiteFolder.AcceptChanges();
            }
        }

        /// <summary>
        /// Deletes a web site folder and all of the subfolders and web sites it contains.
        /// </summary>
        /// <param name="webSiteFolder"></param>
        public void WebSiteFolderDelete(WebsiteFolder webSiteFolder)
        {
            // The missing-row check comes first, so an unknown folder throws before any of its
            // contents are deleted.
            DataStore.WebSiteFolderRow row = WebSiteFolderGetRow(webSiteFolder.Id);
            if (row == null) { throw new Exception("WebSiteFolder not found"); }

            // WebSitesGetInFolder returns a new list, so WebSiteDelete can remove entries from
            // WebSites while this loop runs.
            foreach(Website ws in WebSitesGetInFolder (webSiteFolder))
            {
                WebSiteDelete (ws);
            }

            // Deletion is depth-first: each child folder empties and deletes its own sites and
            // subfolders before this folder's central delete. The children list is a new list, so
            // the recursive removals do not disturb it.
            foreach (WebsiteFolder childFolder in this.WebSiteFolderGetChildren(webSiteFolder))
            {
                WebSiteFolderDelete(childFolder);
            }

            lock (DataStore)
            {
                DataAdapter.WebSiteFolderDelete(webSiteFolder.Id);
                DataStore.WebSiteFolder.RemoveWebSiteFolderRow(row);
                // List.Remove matches by Equals, so the cache entry goes only if it equals the
                // object passed in; children found through WebSiteFolderGetChildren are the cached
                // objects themselves.
                WebSiteFolders.Remove(webSiteFolder);
                DataStore.WebSiteFolder.AcceptChanges();
            }
        }

        public Boolean ContainsWebSiteFolder(Int32 folderId)
        {
            foreach (WebsiteFolder folder in this.WebSiteFolders)
            {
                if (folder.Id == folderId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns at once when no user is signed in.
        /// </summary>
        public void WebSiteFoldersAndWebSitesRefresh()
        {
            if (this.CurrentUser == null)
            {
                return;
            }
            // refresh web site folders and web sites and update local tables
            DataAdapter.WebSiteFoldersPopulate();
            // Folders are refreshed before sites, because WebSitesRefresh resolves each site's
            // Parent through the folder table.
            this.WebSiteFoldersRefresh();
            this.WebSitesRefresh();
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison across all folders, whatever their parent.
        /// </summary>
        public Boolean WebSiteFolderTitleExists(String title)
        {
            foreach (WebsiteFolder folder in this.WebSiteFolders)
            {
                if (folder.Title == title)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Website Methods
        /// <summary>
        /// On failure the cache is reset to null, so the next read rebuilds it from the table. The
        /// error is then rethrown, wrapped with the original as its inner exception.
        /// </summary>
        public List<Website> WebSites
        {
            get
            {

               try
                {
                    return WebSitesDoGet();
                }
                catch (Exception ex)
                {
                    _webSites = null;

                    throw new Exception(String.Format("Couldn't retrieve WebSites from database. Details: {0}", ex.Message), ex);
                }                
            }
        }

        /// <summary>
        /// Builds the site cache once, under the lock, from the rows already in DataStore.WebSite.
        /// Later calls return the same list.
        /// </summary>
        public List<Website> WebSitesDoGet()
        {
            lock (DataStore)
            {

                if (_webSites != null)
                {
                    return _webSites;
                }

                _webSites = new List<Website>();

                foreach (DataStore.WebSiteRow webSiteRow in DataStore.WebSite.Rows)
                {
                    Website ws = WebSiteCreate(webSiteRow);
                    this._webSites.Add(ws);
                }

                return _webSites;
            }
        }

        /// <summary>
        /// Same pattern as WebSiteFoldersRefresh: clear the table, fill it again through the
        /// adapter, update cached sites that are found, and append new ones.
        /// </summary>
        public void WebSitesRefresh()
        {
            lock (DataStore)
            {
                DataStore.WebSite.Clear();

                DataAdapter.WebSitesPopulate();

                foreach (DataStore.WebSiteRow webSiteRow in DataStore.WebSite.Rows)
                {
                    if (this.ContainsWebSite(webSiteRow.WebSiteId))
                    {
                        Website currentSite = GetWebSite(webSiteRow.WebSiteId);
                        currentSite.Title = webSiteRow.Title;
                        // A WebSiteFolderId of -1 finds no folder row, so the site becomes
                        // unfiled.
                        currentSite.Parent = WebSiteFolderGet (webSiteRow.WebSiteFolderId);
                        currentSite.Url = webSiteRow.Url;
                        continue;
                    }

                    Website newSite = WebSiteGet(webSiteRow.WebSiteId);
                    WebSites.Add(newSite);
                }
            }

            // The removal and update steps below run after the lock is released; each table lookup
            // inside them takes the lock on its own.
            List<Website> newWebSites = WebSites;

            RemoveDeletedWebSites(newWebSites);
            UpdateWebSites(newWebSites);
        }

        private void RemoveDeletedWebSites(List<Website> newWebSites)
        {
            // A snapshot, because the loop removes items from the same cached list.
            Website[] currentSites = newWebSites.ToArray();

            foreach (Website currentSite in currentSites)
            {
                if (WebSiteTableContains(currentSite.Id) == false)
                {
                    WebSites.Remove(currentSite);
                }
            }
        }

        private Boolean WebSiteTableContains(Int32 webSiteId)
        {
            return GetWebSiteRow(webSiteId) != null;
        }

        private void UpdateWebSites(List<Website> newWebSites)
        {
            foreach (Website ws in newWebSites)
            {
                UpdateWebSite(ws);
            }
        }

        /// <summary>
        /// Copies Title, Parent and Url onto the first cached site with the same Id, and does
        /// nothing when there is none.
        /// </summary>
        private void UpdateWebSite(Website newWebSite)
        {
            Website oldWebSite = GetWebSite(newWebSite.Id);

            if (oldWebSite == null)
            {
                return;
            }

            oldWebSite.Title = newWebSite.Title;
            oldWebSite.Parent = newWebSite.Parent;
            oldWebSite.Url = newWebSite.Url;
        }

        private Website GetWebSite(Int32 webSiteId)
        {
            foreach (Website webSite in this.WebSites)
            {
                if (webSite.Id == webSiteId)
                {
                    return webSite;
                }
            }

            return null;
        }

        /// <summary>
        /// Fills the local folder and site tables through the adapter, folders first. The cached
        /// object lists are not rebuilt here.
        /// </summary>
        public void WebSitesPopulate()
        {
            DataAdapter.WebSiteFoldersPopulate();
            DataAdapter.WebSitesPopulate();
        }

        /// <summary>
        /// A null row gives null. A WebSiteFolderId of -1 means no folder; any other id with no
        /// folder row also yields a null Parent.
        /// </summary>
        public Website WebSiteCreate(DataStore.WebSiteRow row)
        {
            if (row == null)
            {
                return null;
            }

            return new Website()
            {
                Id = row.WebSiteId,
                Parent = (row.WebSiteFolderId == -1 ? null : WebSiteFolderGet(row.WebSiteFolderId)),
                Title = row.Title,
                Url = row.Url
            };
        }

        /// <summary>
        /// Gets the web sites that are in the given folder.  If the folder is null, the web sites that are not in a folder are returned.
        /// </summary>
        /// <param name="parentFolder"></param>
        /// <returns></returns>
        public List<Website> WebSitesGetInFolder (WebsiteFolder parentFolder)
        {
            lock (DataStore)
            {
                List<Website> folderWebSites = new List<Website>();
                foreach (Website ws in this.WebSites)
                {
                    // When both are null, the site is unfiled and the caller asked for unfiled
                    // sites.
                    if (ws.Parent == null && parentFolder == null)
                    {
                        folderWebSites.Add(ws);
                    }
                    else if (ws.Parent != null && parentFolder != null && ws.Parent.Id == parentFolder.Id)
                    {
                        folderWebSites.Add(ws);
                    }
                }
                return folderWebSites;
            }
        }

        /// <summary>
        /// GetWebSiteRow makes a new row only when no local row has this Id. A site whose Id
        /// already has a row gets that row, which AddWebSiteRow then rejects, so callers pass sites
        /// not yet stored, as WebSiteUpdate does with negative Ids.
        /// </summary>
        public void WebSiteAdd (Website webSite)
        {
            lock (DataStore)
            {
                DataStore.WebSiteRow row = GetWebSiteRow(webSite);

                // The new id comes from the adapter and is set on the object before the row is
                // added locally and the site appended to the cache.
                webSite.Id = DataAdapter.WebSiteAdd(row);

                DataStore.WebSite.AddWebSiteRow(row);
                DataStore.WebSite.AcceptChanges();
                WebSites.Add(webSite);
            }
        }

        public void WebSiteUpdate (Website webSite)
        {
            // A negative Id marks a site that has not been stored yet, so it is inserted instead
            // of updated.
            if (webSite.Id < 0)
            { 
                // add the web site to the database and local table
                WebSiteAdd (webSite);
                return;
            }

            lock (DataStore)
            {
                // GetWebSiteRow edits the local row in place before the adapter sends it. The
                // cached Website objects are left as they are.
                DataStore.WebSiteRow row = GetWebSiteRow(webSite);
                
                DataAdapter.WebSiteUpdate(row);
            }
        }

        /// <summary>
        /// Errors are logged and passed on, so callers such as WebSiteFolderDelete stop there. The
        /// database delete runs first, so a failure there leaves the local table as it was.
        /// </summary>
        public void WebSiteDelete(Website webSite)
        {
            lock (DataStore)
            {
                try
                {

                    // is it a local site? if so, no need to delete it
                    if (webSite.Id < 0)
                    {
                        return;
                    }

                    // get the row by id
                    DataStore.WebSiteRow row = GetWebSiteRow(webSite.Id);

                    if (row == null)
                    {
                        // A site with no local row returns without error and is not removed from
                        // the cache.
                        return;
                    }

                    // remove it from the database
                    DataAdapter.WebSiteDelete(webSite.Id);

                    // remove it from the local table
                    DataStore.WebSite.Rows.Remove(row);

                    // remove it from the in-memory collection
                    WebSites.Remove(webSite);

                    // save changes to local data store
                    DataStore.WebSite.AcceptChanges();
                    
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError(string.Format ("Error deleting web site ({0})", webSite.Title), ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// -1 is the no-site value and returns null without a query. Other ids build a filter such
        /// as "WebSiteId=5", and the first match is returned.
        /// </summary>
        public DataStore.WebSiteRow GetWebSiteRow(Int32 webSiteId)
        {
            lock (DataStore)
            {
                if (webSiteId == -1)
                {
                    return null;
                }

                DataRow[] dataRows = DataStore.WebSite.Select("WebSiteId=" + webSiteId);

                if (dataRows == null)
                {
                    return null;
                }

                if (dataRows.Length == 0)
                {
                    return null;
                }

                return dataRows[0] as DataStore.WebSiteRow;
            }
        }

        /// <summary>
        /// Finds the row for this Id or makes a new one that is not yet in the table, then
        /// overwrites every field from the object. A found row is changed in the table at once.
        /// </summary>
        public DataStore.WebSiteRow GetWebSiteRow(Website webSite)
        {
            DataStore.WebSiteRow row = GetWebSiteRow(webSite.Id);
            
            if (row == null)
            {
                row = DataStore.WebSite.NewWebSiteRow();
            }

            row.WebSiteId = webSite.Id;
            if (webSite.Parent == null)
            {
                // -1 stands for no folder, the same value WebSiteCreate reads back as a null
                // Parent.
                row.WebSiteFolderId = -1;
            }
            else
            {
                row.WebSiteFolderId = webSite.Parent.Id;
            }
            row.Title = webSite.Title;
            row.Url = webSite.Url;
            row._RlmUserName = this.UserName;
            row._RlmDateTime = DateTime.Now;

            return row;
        }

        /// <summary>
        /// Builds a new Website from the local row on each call, not the cached instance. It
        /// returns null when there is no row.
        /// </summary>
        public Website WebSiteGet(Int32 webSiteId)
        {
            DataStore.WebSiteRow row = GetWebSiteRow(webSiteId);
            if (row == null)
            {
                return null;
            }
            else
            {
                return WebSiteCreate(row);
            }
        }

        /// <summary>
        /// Linear scan of the cached sites by Id; reading WebSites builds the cache if needed.
        /// </summary>
        public Boolean ContainsWebSite(Int32 webSiteId)
        {
            foreach (Website site in this.WebSites)
            {
                if (site.Id == webSiteId)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
