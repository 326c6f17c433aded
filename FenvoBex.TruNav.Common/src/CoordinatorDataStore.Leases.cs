using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using System.Runtime.InteropServices;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
	/// <summary>
	/// This class is used only by the coordinator to abstract all data operations
	/// </summary>
	public partial class CoordinatorDataStore
	{
		#region LeaseCamera

		/// <summary>
		/// Checks whether the record exists or not in the database by using
		/// the LeaseDeviceId and CameraId. If the record exists, it sets
		/// leaseCamera.Id from the row and returns true, indicating
		/// the row exists
		/// </summary>
		/// <param name="leaseCamera"></param>
		/// <returns>True if the row exists</returns>
		public bool LeaseCameraExists(LeaseCamera leaseCamera)
		{
			// The table is cleared first so the count and the Select below see only the rows
			// fetched for this lease device and camera.
			DataStore.LeaseCamera.Clear();
			DataAdapter.LeaseCameraGetByLeaseDeviceIdAndCameraId(leaseCamera.LeaseDeviceId, leaseCamera.CameraId);
			if (DataStore.LeaseCamera.Rows.Count == 0)
			{
				return false;
			}
			// The fetch does not filter on connection type, so the loaded rows are filtered again
			// here; a camera leased under another connection type counts as absent.
			var rows = DataStore.LeaseCamera.Select(
				String.Format("LeaseDeviceId='{0}' AND CameraId='{1}' AND ConnectionType='{2}'",
				leaseCamera.LeaseDeviceId, leaseCamera.CameraId, (int)leaseCamera.ConnectionType));
			if (rows == null || rows.Length == 0)
			{
				return false;
			}
			// Side effect: on a match the caller's object receives the stored id, so a later
			// update or delete can target that row.
			leaseCamera.Id = Convert.ToInt32(rows[0]["LeaseCameraId"]);
			return true;			
		}

		#endregion

		#region LeaseDevice

		/// <summary>
		/// Returns a LeaseDevice for this client. Sets the ClientId
		/// from the settings and the machine name from the host, sets user
		/// to the User called UserName, and sets the given device,
		/// connection type and the current user's connection priority.
		/// </summary>
		/// <param name="device"></param>
        /// <param name="connectionType"></param>
		/// <returns></returns>
		public LeaseDevice LeaseDeviceCreate(Device device, ConnectionType connectionType)
		{
			// The client id, machine name, user and priority always describe this client and its
			// current user, not the device or any stored lease.
			return new LeaseDevice()
			{ 
				ClientId = Settings.Machine.Id, 
                MachineName = Dns.GetHostName(),
				User = UserGet(UserName), 
				Device = device, 
				ConnectionType = (int)connectionType, 
				ConnectionPriority = CurrentUser.ConnectionPriority
			};
		}

		/// <summary>
		/// Returns the LeaseDevice for the given leaseDeviceId
		/// </summary>
		/// <param name="leaseDeviceId"></param>
		/// <returns></returns>
		public LeaseDevice LeaseDeviceGet(int leaseDeviceId)
		{
			// Clearing first keeps rows from earlier queries out of the Select below.
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByLeaseDeviceId(leaseDeviceId);
			var rows = DataStore.LeaseDevice.Select(String.Format("LeaseDeviceId='{0}'", leaseDeviceId));
			if (rows == null || rows.Length == 0)
			{
				return null;
			}
			// The device comes from the in-memory Devices list; if the stored DeviceId is not in
			// that list, Device is null.
			var d = Devices.Find(delegate(Device d2)
			{ return d2.Id == Convert.ToInt32(rows[0]["DeviceId"]); });
			// The lease is rebuilt through LeaseDeviceCreate; the device, connection type, client,
			// user and priority come from the row, and the machine name is taken from this
			// client.
			var leaseDevice = LeaseDeviceCreate(d, (ConnectionType)Convert.ToInt32(rows[0]["ConnectionType"]));
			// LeaseDeviceCreate leaves Id unset, so the stored id is copied back here.
			leaseDevice.Id = leaseDeviceId;
			var storedRow = rows[0] as DataStore.LeaseDeviceRow;
			leaseDevice.ClientId = storedRow.ClientId;
			leaseDevice.User = UserGet(storedRow._RlmUserName);
			leaseDevice.ConnectionPriority = storedRow.ConnectionPriority;
			return leaseDevice;
		}

		/// <summary>
		/// Returns a LeaseDevice from the given data row
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		private LeaseDevice LeaseDeviceGet(DataStore.LeaseDeviceRow row)
		{
			// Unlike the public overload, every field here comes from the stored row, including
			// the user found by the row's user name.
			return new LeaseDevice()
			{
				Id = row.LeaseDeviceId,
				User = UserGet(row._RlmUserName),
				ClientId = row.ClientId,
				Device = Devices.Find(delegate(Device d)
							{ return d.Id == Convert.ToInt32(row["DeviceId"]); }),
				ConnectionType = row.ConnectionType,
				ConnectionPriority = row.ConnectionPriority
			};
		}

		/// <summary>
		/// Creates a new row for the LeaseDevice table, sets
		/// the row's fields accordingly, then returns the row
		/// </summary>
		/// <param name="leaseDevice"></param>
		/// <returns></returns>
		private DataStore.LeaseDeviceRow LeaseDeviceGet(LeaseDevice leaseDevice)
		{
			var row = DataStore.LeaseDevice.NewLeaseDeviceRow();
			row.LeaseDeviceId = leaseDevice.Id;
			row._RlmUserName = leaseDevice.User.Name;
			row.UserId = leaseDevice.User.Id;
			row.ClientId = leaseDevice.ClientId;
			row.DeviceId = leaseDevice.Device.Id;
			row.ConnectionType = leaseDevice.ConnectionType;
			row.ConnectionPriority = leaseDevice.ConnectionPriority;
			row._Active = Convert.ToByte(true);
			// Both timestamps are written from one UtcNow read, so the row starts with identical
			// creation and heartbeat times.
			row._RlmDateTime = row.HeartBeat = DateTime.UtcNow;
			return row;
		}

		/// <summary>
		/// Returns the LeaseDeviceId for the given clientId and deviceId, or 0 if none
		/// is found
		/// </summary>
		/// <param name="clientId"></param>
		/// <param name="deviceId"></param>
		/// <returns></returns>
		public int LeaseDeviceIdGet(Guid clientId, int deviceId)
		{
			// Rows are fetched by device only; the client filter is applied in memory by the
			// Select.
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByDeviceId(deviceId);
			var rows = DataStore.LeaseDevice.Select(String.Format("ClientId='{0}' AND DeviceId='{1}'",
				clientId, deviceId));
			if ((rows == null) || rows.Length == 0)
			{
				// 0 means no lease, so callers must not treat 0 as a real lease id.
				return 0;
			}
			return Convert.ToInt32(rows[0]["LeaseDeviceId"]);
		}

		/// <summary>
		/// Adds the given leaseDevice into the database, using the given
		/// leaseDevice.Id if the value is greater than 0
		/// </summary>
		/// <param name="leaseDevice"></param>
		public void LeaseDeviceAdd(LeaseDevice leaseDevice)
		{
			// The lock keeps the row creation and AcceptChanges from interleaving with other
			// threads that use the shared tables.
			lock (DataStore)
			{
				var row = LeaseDeviceRowCreate(leaseDevice);

                DataAdapter.LeaseDeviceAdd(row, AllowedInactiveMinutes);
				// AcceptChanges marks the new row as unchanged so a later adapter update on this
				// table does not send it again.
				DataStore.LeaseDevice.AcceptChanges();
			}
		}

		/// <summary>
		/// Creates a new LeaseDevice row with the fields set according to the given
		/// leaseDevice object
		/// </summary>
		/// <param name="leaseDevice"></param>
		/// <returns></returns>
		private DataStore.LeaseDeviceRow LeaseDeviceRowCreate(LeaseDevice leaseDevice)
		{
			var row = DataStore.LeaseDevice.NewLeaseDeviceRow();
			// The audit user name is this client's UserName, not the name of leaseDevice.User.
			row._RlmUserName = UserName;
			row.LeaseDeviceId = leaseDevice.Id;
			row.ClientId = leaseDevice.ClientId;
			row.UserId = leaseDevice.User.Id;
			row.DeviceId = leaseDevice.Device.Id;
			row.ConnectionType = leaseDevice.ConnectionType;
			row.ConnectionPriority = leaseDevice.ConnectionPriority;
			row._Active = Convert.ToByte(true);
			row._RlmDateTime = row.HeartBeat = DateTime.UtcNow;
			return row;
		}

		/// <summary>
		/// Updates the Lease.Device row corresponding to the given leaseDevice
		/// </summary>
		/// <param name="leaseDevice"></param>
		public void LeaseDeviceUpdate(LeaseDevice leaseDevice)
		{
			// A missing row is an error here, not an insert; callers must add the lease first.
			var row = LeaseDeviceRowGet(leaseDevice);
			if (row == null)
			{
				throw new Exception("LeaseDevice not found");
			}
			row.ClientId = leaseDevice.ClientId;
			row.UserId = leaseDevice.User.Id;
			row.DeviceId = leaseDevice.Device.Id;
			row.ConnectionType = leaseDevice.ConnectionType;
			row.ConnectionPriority = leaseDevice.ConnectionPriority;
			row._Active = Convert.ToByte(true);
			row._RlmDateTime = row.HeartBeat = DateTime.UtcNow;
			// The row is sent to the database before AcceptChanges; if the adapter throws, the row
			// keeps its pending changes.
			DataAdapter.LeaseDeviceUpdate(row);
			DataStore.LeaseDevice.AcceptChanges();
		}

		public void LeaseDeviceUpdateHeartBeat(Guid clientId)
		{
			DataAdapter.LeaseDeviceUpdateHeartBeat(clientId);
		}

		/// <summary>
		/// Removes the Lease.Device row corresponding to the given leaseDevice
		/// </summary>
		/// <param name="leaseDevice"></param>
		public void LeaseDeviceDelete(LeaseDevice leaseDevice)
		{
			// The delete matches on device, client and connection type, not on the lease id, so
			// every matching lease for that client is removed.
			DataAdapter.LeaseDeviceDelete(leaseDevice.Device.Id, leaseDevice.ClientId, leaseDevice.ConnectionType);
		}

		public void LeaseDeviceDeleteByLeaseDeviceId(int leaseDeviceId)
		{
			DataAdapter.LeaseDeviceDeleteByLeaseDeviceId(leaseDeviceId);
		}

		public void LeaseDeviceDeleteAllByClientId(Guid clientId)
		{
			DataAdapter.LeaseDeviceDeleteAllByClientId(clientId);
		}

		/// <summary>
		/// Returns the Lease.Device row corresponding to the given leaseDevice
		/// </summary>
		/// <param name="leaseDevice"></param>
		/// <returns></returns>
		private DataStore.LeaseDeviceRow LeaseDeviceRowGet(LeaseDevice leaseDevice)
		{
			// Rows are loaded by device, then narrowed to the one lease id; a lease stored under
			// another device is not found.
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByDeviceId(leaseDevice.Device.Id);
			var rows = DataStore.LeaseDevice.Select("LeaseDeviceId=" + leaseDevice.Id);
			if (rows == null)
			{
				return null;
			}
			if (rows.Length == 0)
			{
				return null;
			}
			return rows[0] as DataStore.LeaseDeviceRow;
		}

		/// <summary>
		/// Returns whether the Lease.Device rows for the given device and connection type
		/// have reached the maximum number allowed. Based on whether it's a live, a playback
		/// or a command and control connection, this checks the corresponding device capability
		/// </summary>
		/// <param name="leaseDevice"></param>
		/// <returns></returns>
		public bool LeaseDeviceMaxConnectionsReached(LeaseDevice leaseDevice)
		{
			// The count covers every client's leases of this type on the device, including this
			// client's own lease if it already holds one.
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByDeviceId(leaseDevice.Device.Id);
			var rows = DataStore.LeaseDevice.Select(String.Format("DeviceId='{0}' AND ConnectionType='{1}'",
				leaseDevice.Device.Id, leaseDevice.ConnectionType));

			// The limit is reached when the count equals the capability. For example, with a live
			// maximum of 2 and 2 live rows, a third request is refused.
			if (leaseDevice.ConnectionType == (int)ConnectionType.ControlAndCommand)
			{
				return rows.Length >= leaseDevice.Device.Capabilities.MaxCommandControlConnections; 
			}
			else if (leaseDevice.ConnectionType == (int)ConnectionType.Live)
			{
				return rows.Length >= leaseDevice.Device.Capabilities.MaxLiveConnectionsPerDevice;
			}
			else if (leaseDevice.ConnectionType == (int)ConnectionType.Playback)
			{
				return rows.Length >= leaseDevice.Device.Capabilities.MaxPlaybackConnectionsPerDevice;
			}
			// Connection types with no matching capability are never limited.
			return false;
		}

		/// <summary>
		/// Returns whether the Lease.Device row corresponding to the given leaseDevice
		/// is already in the database
		/// </summary>
		/// <param name="leaseDevice"></param>
		/// <returns></returns>
		public bool LeaseDeviceExists(LeaseDevice leaseDevice)
		{
			// As in LeaseCameraExists, on a match the stored id is copied into leaseDevice.Id.
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByDeviceId(leaseDevice.Device.Id);
			if (DataStore.LeaseDevice.Rows.Count == 0)
			{
				return false;
			}
			var rows = DataStore.LeaseDevice.Select(
				String.Format("ClientId='{0}' AND DeviceId='{1}' AND ConnectionType='{2}'",
				leaseDevice.ClientId, leaseDevice.Device.Id, leaseDevice.ConnectionType));
			if (rows.Length == 0)
			{
				return false;
			}
			leaseDevice.Id = Convert.ToInt32(rows[0]["LeaseDeviceId"]);
			return true;
		}

		/// <summary>
		/// Returns the LeaseDevice rows corresponding to the Lease.Devices
		/// that are already on the same device
		/// </summary>
		/// <param name="leaseDevice"></param>
		/// <returns></returns>
		public List<LeaseDevice> LeaseDeviceConnectedUsersGet(LeaseDevice leaseDevice)
		{
            // User names already added; each user is listed once even when that user holds several
            // leases on the device.
            List<string> userNames = new List<string>();
			List<LeaseDevice> leaseDevices = new List<LeaseDevice>();
			DataStore.LeaseDevice.Clear();
			// The table is cleared before this check, so a null argument still leaves the
			// LeaseDevice table empty.
			if ((leaseDevice == null) || (leaseDevice.Device == null))
			{
				return leaseDevices;
			}
			DataAdapter.LeaseDeviceGetByDeviceId(leaseDevice.Device.Id);						
			foreach (DataStore.LeaseDeviceRow row in DataStore.LeaseDevice.Rows)
			{
				var newLeaseDevice = LeaseDeviceGet(row);
                // Leases held by the caller's own client are skipped, and for a user with several
                // leases only the first row read is kept.
                if ((newLeaseDevice != null) && !userNames.Contains(row["_RlmUserName"].ToString()) && ((Guid)row["ClientId"] != leaseDevice.ClientId))
				{
					userNames.Add(row["_RlmUserName"].ToString());
					leaseDevices.Add(newLeaseDevice);
				}
			}
			return leaseDevices;
		}
		/// <summary>
		/// Deletes the LeaseDevice rows for that matches that engineer and 
		/// request
		/// </summary>
		/// <param name="leaseDevice"></param>
		public void LeaseDeviceDeleteForRequestee(LeaseDevice leaseDevice)
		{
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByLeaseDeviceId(leaseDevice.Id);
			if (DataStore.LeaseDevice.Rows.Count == 0)
			{
				return;
			}
			// The user and client of the named lease decide which of the device's leases are
			// removed below.
			var userId = (Int32)DataStore.LeaseDevice.Rows[0]["UserId"];
			var clientId = (Guid)DataStore.LeaseDevice.Rows[0]["ClientId"];

			// This fetch loads the device's lease rows into the table without clearing it first.
			DataAdapter.LeaseDeviceGetByDeviceId(leaseDevice.Device.Id);
			foreach (DataStore.LeaseDeviceRow row in DataStore.LeaseDevice.Rows)
			{
				var newLeaseDevice = LeaseDeviceGet(row);
				// Every lease on this device with the same user and client is deleted, so one
				// request can remove several rows.
				if ((newLeaseDevice.User.Id == userId) && (newLeaseDevice.Device.Id == leaseDevice.Device.Id) && (clientId == newLeaseDevice.ClientId))
				{
					LeaseDeviceDeleteByLeaseDeviceId(newLeaseDevice.Id);
				}
			}
		}

		public bool IsLeaseDeviceExistForUser(int userId, Guid clientId)
		{
			// Clearing first means the count reflects only this user and client.
			DataStore.LeaseDevice.Clear();
			DataAdapter.LeaseDeviceGetByUserIdAndClientId(userId, clientId);
			
			return DataStore.LeaseDevice.Rows.Count > 0;
		}

		/// <summary>
		/// Invokes the stored procedure in the database to remove 
		/// all expired rows
		/// </summary>
		public void LeaseDeviceDeleteExpired()
		{
			// Expiry is decided in the database, not in this class.
			DataAdapter.LeaseDeviceDeleteExpired();
		}
		#endregion

		#region Licensing

		public CoordinatorLicensing CoordinatorLicensing
		{
			get
			{
				return DataAdapter.CoordinatorLicensing;
			}
		}

		public void LicenseInitialize()
		{
			DataAdapter.LicenseInitialize();
		}

		public License License
		{
			get
			{
				return DataAdapter.LicenseGet();
			}
		}

		public void LicenseStartEvaluation()
		{
			DataAdapter.LicenseStartEvaluation();
		}

		public License LicenseValidate()
		{
			return DataAdapter.LicenseValidate();
		}

		public void LicenseUpdate()
		{
			DataAdapter.LicenseUpdate();
		}
		#endregion

		#region LogicalView

		public List<LogicalView> LogicalViews 
		{
			get
			{
				// The list is built once from the LogicalView table and then cached; later changes
				// must go through the methods here that add or remove from it, or through
				// LogicalViewRefresh, to stay in step.
				if (_logicalViews != null)
				{
					return _logicalViews;
				}
                
                _logicalViews = new List<LogicalView>();
				// The lock covers reading the table rows; the cached list itself is assigned
				// before the lock is taken.
				lock (DataStore)
				{
					foreach (DataStore.LogicalViewRow row in DataStore.LogicalView.Rows)
					{
						var view = LogicalViewCreate(row);
						_logicalViews.Add(view);
					}
				}
				return _logicalViews;
			}
		}

		/// <summary>
		/// Creates a LogicalView from the given row
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public LogicalView LogicalViewCreate(DataStore.LogicalViewRow row)
		{
			if (row == null)
			{
				return null;
			}
			var lView = new LogicalView();
			lView.Id = row.LogicalViewId;
			// A null folder id means the view sits at the top level.
			lView.Parent = row.IsLogicalViewFolderIdNull() ? null : LogicalViewFolderGet(row.LogicalViewFolderId);
			lView.Title = row.Title;
			// Camera links are read from the in-memory LogicalViewCamera table, so that table must
			// be populated before views are built.
			foreach (var cameralogicalview in LogicalViewCamerasCreate(lView))
			{
				lView.CameraList.Add(CameraGet(cameralogicalview.CameraId));
			}
			return lView;
		}

		/// <summary>
		/// Gets the logicalview row corresponding to the Id of the incoming logical view,
		/// or a new row if none exists.
		/// Sets the row fields based on the incoming logical view fields and returns the row.
		/// </summary>
		/// <param name="view"></param>
		/// <returns></returns>
		public DataStore.LogicalViewRow GetLogicalViewRow(LogicalView view)
		{
            // An existing row is reused and modified in place, so the cached table row changes
            // even before the database update runs.
            DataStore.LogicalViewRow row = GetLogicalViewRow(view.Id);
			if (row == null)
			{
				row = DataStore.LogicalView.NewLogicalViewRow();
			}
            row.LogicalViewId = view.Id;
			if (view.Parent == null)
			{
				// -1 is the folder id written for a view with no parent.
				row.LogicalViewFolderId = -1;
			}
			else
			{
				row.LogicalViewFolderId = view.Parent.FolderId;
			}
			row.Title = view.Title;
			row._RlmUserName = UserName;
			row._RlmDateTime = DateTime.Now;
			return row;
		}

        /// <summary>
        /// Gets the logicalview row corresponding to the given view Id,
        /// or null if there is none.
        /// </summary>
        /// <param name="viewId"></param>
        /// <returns></returns>
        public DataStore.LogicalViewRow GetLogicalViewRow(int viewId)
        {
            lock (DataStore)
            {
                // -1 is the id of a view that was never stored, so no row is looked up.
                if (viewId == -1)
                {
                    return null;
                }
                var row = DataStore.LogicalView.Select(
                "LogicalViewId=" + viewId);
                if (row == null)
                {
                    return null;
                }
                if (row.Length == 0)
                {
                    return null;
                }
                return row[0] as DataStore.LogicalViewRow;
            }
        }

		/// <summary>
		/// Adds the given view into the database.
		/// Also adds each of the camera in the view to the LogicalViewCamera table
		/// </summary>
		/// <param name="view"></param>
		public void LogicalViewAdd(LogicalView view)
		{
			lock (DataStore)
			{
				var row = GetLogicalViewRow(view);
                // The database assigns the id; it must be on the view before the camera links
                // below are written, since they carry it.
                view.Id = DataAdapter.LogicalViewAdd(row);
				DataStore.LogicalView.AddLogicalViewRow(row);
				DataStore.LogicalView.AcceptChanges();
				// The cached list is kept in step so readers see the new view without a refresh.
				LogicalViews.Add(view);
				foreach (var camera in view.CameraList)
				{
					var lvc = new LogicalViewCamera();
					lvc.CameraId = camera.Id;
					lvc.LogicalViewId = view.Id;
					LogicalViewCameraAdd(lvc);
				}
			}
		}

		public void LogicalViewUpdate(LogicalView view)
		{
			// A negative id means the view was never stored, so the update becomes an insert.
			if (view.Id < 0)
			{
				LogicalViewAdd(view);
				return;
			}
			lock (DataStore)
			{				
				var row = GetLogicalViewRow(view);
				DataAdapter.LogicalViewUpdate(row);
				// Camera links are replaced wholesale: all are deleted, then the current list is
				// written back, so removed cameras drop out and reordering is kept.
				DataAdapter.LogicalViewCameraDeleteAll(view.Id);
				foreach (var camera in view.CameraList)
				{
					var lvc = new LogicalViewCamera();
					lvc.CameraId = camera.Id;
					lvc.LogicalViewId = view.Id;
					LogicalViewCameraAdd(lvc);
				}
			}
		}

		/// <summary>
		/// Removes the given LogicalView from the database
		/// </summary>
		/// <param name="view"></param>
		public void LogicalViewDelete(LogicalView view)
		{
			lock (DataStore)
			{
				try
				{
					// A view that was never stored has nothing to delete.
					if (view.Id < 0)
					{
						return;
					}
					var row = GetLogicalViewRow(view.Id);
					if (row == null)
					{
						return;
					}
					// The local row and cached object are removed before the database call;
					// failures are logged, not thrown, so the caller is not told the delete
					// failed.
					DataStore.LogicalView.Rows.Remove(row);
					LogicalViews.Remove(view);
					DataAdapter.LogicalViewDelete(view.Id);
					DataStore.LogicalView.AcceptChanges();
					DataAdapter.LogicalViewCameraDeleteAll(view.Id);	// this could be transactioned with the logical view deletion eventually
				}
				catch (Exception ex)
				{
					CoordinatorLogging.LogError(
						String.Format("Error deleting logical view ({0})", view.Title), ex);
				}
			}
		}
		
		public List<LogicalView> LogicalViewsGetInFolder(LogicalViewFolder parentFolder)
		{
			lock (DataStore)
			{
				var results = new List<LogicalView>();
				foreach (var view in LogicalViews)
				{
					// A null folder selects the top-level views.
					if (view.Parent == null && parentFolder == null)
					{
						results.Add(view);
					}
					else if (view.Parent != null && parentFolder != null && view.Parent.FolderId == parentFolder.FolderId)
					{
						results.Add(view);
					}					
				}
				return results;
			}
		}

		/// <summary>
		/// Populates the LogicalView, LogicalViewFolder, and LogicalViewCamera objects
		/// </summary>
		public void LogicalViewsPopulate()
		{
			// Views are loaded before folders and camera links; view objects are built later from
			// these tables, not here.
			DataAdapter.LogicalViewPopulate();
			DataAdapter.LogicalViewFoldersPopulate();
			DataAdapter.LogicalViewCameraPopulate();
		}

		public bool LogicalViewFolderExist(string title)
		{
			foreach (var folder in LogicalViewFolders)
			{
				// Titles are compared exactly and case-sensitively.
				if (folder.Title == title)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		///  Returns true if any item in the list of all LogicalView objects
		///  has the given Id
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public bool ContainsLogicalView(int Id)
		{
			foreach (var view in LogicalViews)
			{
				if (view.Id == Id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the LogicalView in the list of all LogicalView objects
		/// that has the given viewId
		/// </summary>
		/// <param name="viewId"></param>
		/// <returns></returns>
		private LogicalView GetLogicalView(int viewId)
		{
			foreach(var view in LogicalViews)
			{
				if (view.Id == viewId)
				{
					return view;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the LogicalView in the database that matches the param
		/// </summary>
		/// <param name="viewId"></param>
		/// <returns></returns>
		public LogicalView LogicalViewGet(int viewId)
		{
			var row = GetLogicalViewRow(viewId);
			if (row == null)
			{
				return null;
			}
			return LogicalViewCreate(row);
		}

		/// <summary>
		/// Iterates through the given list of LogicalView objects
		/// and removes from the main list any that are not present in the database
		/// </summary>
		/// <param name="newFolders"></param>
		private void RemoveDeletedLogicalViews(List<LogicalView> newFolders)
		{
			// A copy is iterated because items are removed from the list passed in, which may be
			// the main list itself.
			foreach (var folder in newFolders.ToArray())
			{
				if (!LogicalViewTableContains(folder.Id))
				{
					LogicalViews.Remove(folder);
				}
			}
		}

		private bool LogicalViewTableContains(int Id)
		{
			return GetLogicalViewRow(Id) != null;
		}

		private void UpdateLogicalViews(List<LogicalView> newFolders)
		{
			foreach (var folder in newFolders)
			{
				UpdateLogicalView(folder);
			}
		}

		private void UpdateLogicalView(LogicalView newview)
		{
			var curView = GetLogicalView(newview.Id);
			if (curView == null)
			{
				// Views not in the main list are left out; no object is added here.
				return;
			}
			curView.Title = newview.Title;
            curView.Parent = newview.Parent;            
        }

		public void LogicalViewRefresh()
		{
			lock (DataStore)
			{
				// The tables are reloaded from the database, then the cached objects are updated
				// in place so references held elsewhere stay valid.
				DataStore.LogicalView.Clear();
				DataAdapter.LogicalViewPopulate();
				DataStore.LogicalViewCamera.Clear();
				DataAdapter.LogicalViewCameraPopulate();
				foreach (DataStore.LogicalViewRow view in DataStore.LogicalView.Rows)
				{
					LogicalView lView;
					if (ContainsLogicalView(view.LogicalViewId))
					{
						lView = GetLogicalView(view.LogicalViewId);
                        lView.Title = view.Title;
                        // The parent is a fresh copy built from the folder table.
                        lView.Parent = view.IsLogicalViewFolderIdNull() ? null : LogicalViewFolderGet(view.LogicalViewFolderId);
                        lView.CameraList.Clear();                      
                        foreach (var cameralogicalview in LogicalViewCamerasCreate(lView))
                        {
                            lView.CameraList.Add(CameraGet(cameralogicalview.CameraId));
                        }                        
					}
					else
					{
						// Views new in the database are built from their rows and appended to the
						// cache.
						lView = LogicalViewGet(view.LogicalViewId);
						LogicalViews.Add(lView);
					}
				}
				// Cached views whose rows are gone from the reloaded table are dropped.
				RemoveDeletedLogicalViews(LogicalViews);
				UpdateLogicalViews(LogicalViews);
			}
		}

		public List<LogicalViewCamera> LogicalViewCamerasCreate(LogicalView logicalView)
		{
			lock (DataStore)
			{
				// The Select returns typed rows because the table is typed, so the cast gives the
				// LogicalViewCameraRow array.
				var rows = DataStore.LogicalViewCamera.Select("LogicalViewId=" + logicalView.Id) as DataStore.LogicalViewCameraRow[];
				var results = new List<LogicalViewCamera>();
				foreach (var row in rows)
				{
					var lvc = CameraLogicalViewGet(row);
					results.Add(lvc);
				}
				return results;
			}
		}

		private LogicalViewCamera CameraLogicalViewGet(DataStore.LogicalViewCameraRow row)
		{
			return new LogicalViewCamera()
			{
				CameraId = row.CameraId,
				LogicalViewId = row.LogicalViewId,
				ViewId = row.Id				
			};
		}
		
		private DataStore.LogicalViewCameraRow LogicalViewCameraRowCreate(LogicalViewCamera camera)
		{
			lock (DataStore)
			{
				var row = DataStore.LogicalViewCamera.NewLogicalViewCameraRow();
				row.CameraId = camera.CameraId;
				row.LogicalViewId = camera.LogicalViewId;
				row._RlmDateTime = DateTime.Now;
				row._RlmUserName = UserName;
				return row;
			}			
		}

		public void LogicalViewCameraAdd(LogicalViewCamera camera)
		{
			// A negative view id means the view is not stored yet, so the link is silently
			// skipped.
			if (camera.LogicalViewId < 0)
			{
				return;
			}
			lock (DataStore)
			{
				var row = LogicalViewCameraRowCreate(camera);
				row._RlmDateTime = DateTime.Now;
				row._RlmUserName = UserName;

				// The database id is written back to the camera as ViewId before the row is added
				// to the local table.
				camera.ViewId = DataAdapter.LogicalViewCameraAdd(row);
				DataStore.LogicalViewCamera.AddLogicalViewCameraRow(row);
			}
		}

		private DataStore.LogicalViewCameraRow LogicalViewCameraRowGet(int logicalViewId, int cameraId)
		{
			lock (DataStore)
			{
				var rows = DataStore.LogicalViewCamera.Select("LogicalViewId=" + logicalViewId + " AND CameraId=" + cameraId);
				if (rows == null)
				{
					return null;
				}
				if (rows.Length == 0)
				{
					return null;
				}
				return rows[0] as DataStore.LogicalViewCameraRow;
			}
		}

		private DataStore.LogicalViewCameraRow LogicalViewCameraRowGet(LogicalViewCamera camera)
		{
			var row = LogicalViewCameraRowGet(camera.LogicalViewId, camera.CameraId);
			if (row == null)
			{
				return null;
			}
			
			row._RlmDateTime = DateTime.Now;
			row._RlmUserName = UserName;
			row.LogicalViewId = camera.LogicalViewId;

			return row;
		}

		public void LogicalViewCameraUpdate(LogicalViewCamera camera)
		{
			// A negative ViewId means the link is not stored yet, so it is inserted instead.
			if (camera.ViewId < 0)
			{
				LogicalViewCameraAdd(camera);
				return;
			}
			var row = LogicalViewCameraRowGet(camera);
			if (row == null)
			{
				// A link missing from the local table is also inserted rather than treated as an
				// error.
				LogicalViewCameraAdd(camera);
				return;
			}
			row._RlmDateTime = DateTime.Now;
			row._RlmUserName = UserName;
			DataAdapter.LogicalViewCameraUpdate(row);
		}

		public void LogicalViewCameraDelete(LogicalViewCamera camera)
		{
			DataAdapter.LogicalViewCameraDelete(camera.LogicalViewId, camera.CameraId);
		}

		public void LogicalViewCameraDeleteAll(LogicalView view)
		{
			DataAdapter.LogicalViewCameraDeleteAll(view.Id);
		}

		#endregion

		#region LogicalViewFolder

		public List<LogicalViewFolder> LogicalViewFolders 
		{
			get
			{
				// As with LogicalViews, the folder list is built once from the table and cached.
				if (_logicalViewFolders != null)
				{
					return _logicalViewFolders;
				}
				_logicalViewFolders = new List<LogicalViewFolder>();
				lock (DataStore)
				{
					foreach (DataStore.LogicalViewFolderRow row in DataStore.LogicalViewFolder.Rows)
					{
						var view = LogicalViewFolderCreate(row);
						_logicalViewFolders.Add(view);
					}
				}
				return _logicalViewFolders;
			}
		}

		public LogicalViewFolder LogicalViewFolderCreate(DataStore.LogicalViewFolderRow row)
		{
			if (row == null)
			{
				return null;
			}
			return new LogicalViewFolder()
			{
				FolderId = row.LogicalViewFolderId,
				Parent = row.IsParentFolderIdNull() ? null : LogicalViewFolderGet(row.ParentFolderId),
				Title = row.Title
			};
		}

		/// <summary>
		/// Returns a copy of the LogicalViewFolder corresponding to the given Id by 
		/// searching the database for the row by Id.
		/// </summary>
		/// <param name="viewFolderId"></param>
		/// <returns></returns>
		public LogicalViewFolder LogicalViewFolderGet(int viewFolderId)
		{
            var row = LogicalViewFolderGetRow(viewFolderId);
            if (row == null)
            {
                return null;
            }
            // Each call returns new objects, so folders must be compared by FolderId, not by
            // reference.
            return new LogicalViewFolder()
            {
                FolderId = row.LogicalViewFolderId,
                Parent = row.IsParentFolderIdNull() ? null : LogicalViewFolderGet(row.ParentFolderId),
                Title = row.Title
            };
		}

		/// <summary>
		/// Returns the LogicalViewFolderRow from the database corresponding to the given
		/// folder Id
		/// </summary>
		/// <param name="viewFolderId"></param>
		/// <returns></returns>
		public DataStore.LogicalViewFolderRow LogicalViewFolderGetRow(int viewFolderId)
		{
			lock (DataStore)
			{
				var row = DataStore.LogicalViewFolder.Select(
					"LogicalViewFolderId=" + viewFolderId);
				if (row == null)
				{
					return null;
				}
				if (row.Length == 0)
				{
					return null;
				}
				return row[0] as DataStore.LogicalViewFolderRow;
			}
		}

		/// <summary>
		/// Adds the given folder into the database. The folder
		/// Id is ignored when creating the row.
		/// </summary>
		/// <param name="folder"></param>
		public void LogicalViewFolderAdd(LogicalViewFolder folder)
		{
			lock (DataStore)
			{
				// The folder id on the object is ignored; the database assigns it and it is
				// written back below.
				var row = DataStore.LogicalViewFolder.NewLogicalViewFolderRow();
				row.Title = folder.Title;
				// With no parent the ParentFolderId column is left null, marking a top-level
				// folder.
				if (folder.Parent != null)
				{
					row.ParentFolderId = folder.Parent.FolderId;
				}
				row._RlmDateTime = DateTime.Now;
				row._RlmUserName = UserName;
                folder.FolderId = DataAdapter.LogicalViewFolderAdd(row);
                DataStore.LogicalViewFolder.AddLogicalViewFolderRow(row);
                DataStore.LogicalViewFolder.AcceptChanges();
                LogicalViewFolders.Add(folder);
			}
		}

		public void LogicalFolderUpdate(LogicalViewFolder folder)
		{
			lock (DataStore)
			{
				var row = LogicalViewFolderGetRow(folder.FolderId);
				if (row == null)
				{
					throw new Exception("LogicalViewFolder not found");
				}
				if (folder.Parent == null)
				{
					// The column is set to null, not -1, for top-level folders, matching the null
					// checks when folders are read.
					row.SetParentFolderIdNull();
				}
				else
				{
					row.ParentFolderId = folder.Parent.FolderId;
				}
				row.Title = folder.Title;
				row._RlmUserName = UserName;
				DataAdapter.LogicalViewFolderUpdate(row);
                DataStore.LogicalViewFolder.AcceptChanges();
			}
		}

		/// <summary>
		/// Updates the LogicalViewFolder in the database corresponding to the given folder
		/// </summary>
		/// <param name="folder"></param>
		public void LogicalViewFolderUpdate(LogicalViewFolder folder)
		{
			lock (DataStore)
			{
				var row = LogicalViewFolderGetRow(folder.FolderId);
				if (row == null)
				{
					throw new Exception("LogicalViewFolder not found");
				}
				if (folder.Parent == null)
				{
					row.SetParentFolderIdNull();
				}
				else
				{
					row.ParentFolderId = folder.Parent.FolderId;
				}
				row.Title = folder.Title;
				row._RlmUserName = UserName;
				DataAdapter.LogicalViewFolderUpdate(row);
				DataStore.LogicalViewFolder.AcceptChanges();
			}
		}

		/// <summary>
		/// Removes the given LogicalViewFolder from the local list of objects as well as the database
		/// </summary>
		/// <param name="folder"></param>
		public void LogicalViewFolderDelete(LogicalViewFolder folder)
		{
			// get the main row to make sure we are working with an existing database row
			var row = LogicalViewFolderGetRow(folder.FolderId);
			if (row == null)
			{
				throw new Exception("LogicalViewFolder not found");
			}

			// first delete all LogicalViews in the folder
            foreach (var view in LogicalViewsGetInFolder(folder))
            {
                // Views are deleted before the folder so none are left pointing at a removed
                // folder id.
                LogicalViewDelete(view);
            }

			// next recursively delete all child folders
            foreach (var child in LogicalViewFolderGetChildrenFolders(folder))
			{
                // Children are deleted depth first, so the whole subtree is removed before this
                // folder's own row.
                LogicalViewFolderDelete(child);
			}				

			// finally delete the folder row and the in-memory reference
			lock (DataStore)
			{
				// The database row goes first, then the local row and cached object, all under the
				// lock.
				DataAdapter.LogicalViewFolderDelete(folder.FolderId);
				DataStore.LogicalViewFolder.RemoveLogicalViewFolderRow(row);
				LogicalViewFolders.Remove(folder);
				DataStore.LogicalViewFolder.AcceptChanges();
			}
		}

		/// <summary>
		/// Searches the main list of LogicalViewFolder objects 
		/// and returns a list of LogicalViewFolders that do not have
		/// a parent
		/// </summary>
		/// <returns></returns>
		public List<LogicalViewFolder> LogicalViewFolderGetTopLevel()
		{
			var results = new List<LogicalViewFolder>();
			foreach (var folder in LogicalViewFolders)
			{
				// Top-level means no parent object, which comes from a null ParentFolderId.
				if (folder.Parent == null)
				{
					results.Add(folder);
				}
			}
			return results;
		}

		/// <summary>
		/// Searches the main list of LogicalViewFolder objects and
		/// returns a list of LogicalViewFolders that have the
		/// given folder as a parent
		/// </summary>
		/// <param name="parentViewFolder"></param>
		/// <returns></returns>
		public List<LogicalViewFolder> LogicalViewFolderGetChildrenFolders(LogicalViewFolder parentViewFolder)
		{
			// A null parent asks for the top-level folders.
			if (parentViewFolder == null)
			{
				return LogicalViewFolderGetTopLevel();
			}
			var results = new List<LogicalViewFolder>();
			foreach (var folder in LogicalViewFolders)
			{
				if (folder.Parent != null && folder.Parent.FolderId == parentViewFolder.FolderId)
				{
					results.Add(folder);
				}
			}
			return results;
		}

		/// <summary>
		/// Returns true if any item in the list of all LogicalViewFolder objects
		/// has the given folderId
		/// </summary>
		/// <param name="folderId"></param>
		/// <returns></returns>
		public bool ContainsLogicalViewFolder(int folderId)
		{
			foreach (var folder in LogicalViewFolders)
			{
				if (folder.FolderId == folderId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the LogicalViewFolder in the list of all LogicalViewFolder objects
		/// that has the given folderId
		/// </summary>
		/// <param name="folderId"></param>
		/// <returns></returns>
		private LogicalViewFolder GetLogicalViewFolder(int folderId)
		{
			foreach(var folder in LogicalViewFolders)
			{
				if (folder.FolderId == folderId)
				{
					return folder;
				}
			}
			return null;
		}

		/// <summary>
		/// Iterates through the given list of LogicalViewFolder objects
		/// and removes from the main list any that are not present in the database
		/// </summary>
		/// <param name="newFolders"></param>
		private void RemoveDeletedLogicalViewFolders(List<LogicalViewFolder> newFolders)
		{
			// A copy is iterated because items are removed from the list passed in, which may be
			// the main list.
			foreach (var folder in newFolders.ToArray())
			{
				if (!LogicalViewFolderTableContains(folder.FolderId))
				{
					LogicalViewFolders.Remove(folder);
				}
			}
		}

		/// <summary>
		/// Returns true if the database contains the given folder Id
		/// </summary>
		/// <param name="folderId"></param>
		/// <returns></returns>
		private bool LogicalViewFolderTableContains(int folderId)
		{
			return LogicalViewFolderGetRow(folderId) != null;
		}

		/// <summary>
		/// Calls UpdateLogicalViewFolder for each of the objects
		/// in the given list
		/// </summary>
		/// <param name="newFolders"></param>
		private void UpdateLogicalViewFolders(List<LogicalViewFolder> newFolders)
		{
			foreach (var folder in newFolders)
			{
				UpdateLogicalViewFolder(folder);
			}
		}

		/// <summary>
		/// Updates the LogicalViewFolder in the main list of LogicalViewFolder objects
		/// </summary>
		/// <param name="newFolder"></param>
		private void UpdateLogicalViewFolder(LogicalViewFolder newFolder)
		{
			var curFolder = GetLogicalViewFolder(newFolder.FolderId);
			if (curFolder == null)
			{
				return;
			}
			curFolder.Title = newFolder.Title;
			curFolder.Parent = newFolder.Parent;
		}


		/// <summary>
		/// Repopulates the in-memory data store for LogicalViewFolder objects
		/// from the database tables
		/// </summary>
		public void LogicalViewFoldersRefresh()
		{
			lock (DataStore)
			{
				// The folder table is reloaded, then cached folders are updated in place so
				// existing references stay valid.
				DataStore.LogicalViewFolder.Clear();
				DataAdapter.LogicalViewFoldersPopulate();
				foreach (DataStore.LogicalViewFolderRow folder in DataStore.LogicalViewFolder.Rows)
				{
					LogicalViewFolder lFolder;
					if (ContainsLogicalViewFolder(folder.LogicalViewFolderId))
					{
						lFolder = GetLogicalViewFolder(folder.LogicalViewFolderId);
						lFolder.Title = folder.Title;
						// The parent is rebuilt from the reloaded table as a fresh copy.
						lFolder.Parent = folder.IsParentFolderIdNull() ? null : LogicalViewFolderGet(folder.ParentFolderId);
					}
					else
					{
						// Folders new in the database are built from their rows and appended to
						// the cache.
						lFolder = LogicalViewFolderGet(folder.LogicalViewFolderId);
						LogicalViewFolders.Add(lFolder);
					}
				}
				// Cached folders whose rows are gone from the reloaded table are dropped.
				RemoveDeletedLogicalViewFolders(LogicalViewFolders);
				UpdateLogicalViewFolders(LogicalViewFolders);
			}
		}

		#endregion

		#region Database

		/// <summary>
		/// Invokes the DataAdapter Database backup method with the given
		/// database path/filename as the target file
		/// </summary>
		/// <param name="databaseFile"></param>
		public void DatabaseBackup(string databaseFile)
		{
			DataAdapter.DatabaseBackup(databaseFile);
		}

		/// <summary>
		/// Invokes the DataAdapter Database restore method with the given
		/// database path/filename as the source file
		/// </summary>
		/// <param name="databaseFile"></param>
		public void DatabaseRestore(string databaseFile, string username, string password)
		{
            // The credentials are passed through to the adapter unchanged.
            DataAdapter.DatabaseRestore(databaseFile, username, password);
		}

		#endregion
	}
}
