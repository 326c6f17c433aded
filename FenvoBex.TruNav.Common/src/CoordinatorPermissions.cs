/*
 * Answers permission questions for the current user of a CoordinatorDataStore. Most checks go
 * through one UserPermissionsEditor, built lazily for the store's CurrentUser and reused until it
 * is replaced through the setter or reinitialized by
 * ApplyUserPermissionsToAllFoldersDevicesAndCameras. Each check turns a node type, an id and
 * permission codes into an IsUserAuthorized call, and the Assert methods throw instead of
 * returning false. UserHasSomePermissions works differently: it reads group and user right rows
 * straight from the DataStore tables, for any user passed in.
 */
namespace FenvoBex.TruNav.Common
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Security;
	using FenvoBex.Hal;

	public class CoordinatorPermissions
	{
		private CoordinatorDataStore _coordinatorDataStore;
		private UserPermissionsEditor _currentUserPermissions;
		/// <summary>
		/// Settable camera permissions are fetched once in the constructor and shared by every
		/// HasRightsAtCamera call.
		/// </summary>
		private IList<PermissionCodeEnum> _cameraPermissions;

		public UserPermissionsEditor CurrentUserPermissions
		{
			get
			{
				// The editor is built on first access only, so a null assigned through the setter
				// makes the next read rebuild it from the data store's current user.
				if (_currentUserPermissions == null)
				{
					_currentUserPermissions = new UserPermissionsEditor();
					_currentUserPermissions.Initialize(_coordinatorDataStore.CurrentUser, _coordinatorDataStore);
				}

				return _currentUserPermissions;
			}
			set { _currentUserPermissions = value; }
		}

		public CoordinatorPermissions(CoordinatorDataStore coordinatorDataStore)
		{
			_coordinatorDataStore = coordinatorDataStore;
			_cameraPermissions = PermissionList.GetSettablePermissions(DirectoryNodeType.Camera);
		}

		public void ApplyUserPermissionsToAllFoldersDevicesAndCameras()
		{
			// If the editor does not exist yet, the getter builds it and Initialize then runs a
			// second time on it; otherwise the existing editor is refreshed in place.
			CurrentUserPermissions.Initialize(_coordinatorDataStore.CurrentUser, _coordinatorDataStore);
		}

		/// <summary>
		/// Returns true if any group containing the user has at least one permission row, whatever
		/// its Allowed value. Otherwise it returns true only if one of the user's own right rows
		/// has a permission marked Allowed.
		/// </summary>
		public bool UserHasSomePermissions(User user)
		{
			// First look at permissions from groups...

			foreach (Group group in _coordinatorDataStore.Groups)
			{
				if (GroupContainsUser(group, user) && GroupHasSomePermissions(group))
				{
					return true;
				}
			}

			// Then look at permisssions for this user...

			string filter = string.Format("UserId={0}", user.Id);
			// The filter is a DataTable.Select expression; for example, user.Id 5 gives
			// "UserId=5".
			DataRow[] dataRows = _coordinatorDataStore.DataStore.UserRightDirectory.Select(filter);

			if (dataRows.Length == 0)
			{
				return false;
			}

			foreach (DataRow dataRow in dataRows)
			{
				DataStore.UserRightPermissionRow[] permissionRows = ((DataStore.UserRightDirectoryRow)dataRow).GetUserRightPermissionRows();

				// If a right has no permissions (not even false), then that means the user does not have that right...
				if (permissionRows.Length == 0)
				{
					continue;
				}

				foreach (DataStore.UserRightPermissionRow permissionRow in permissionRows)
				{
					// The Allowed column is converted with Convert.ToBoolean, so any value that
					// converts to true grants the right.
					if (Convert.ToBoolean(permissionRow.Allowed))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Users are matched by Id, not by reference, so separate User instances for the same
		/// account still match.
		/// </summary>
		private bool GroupContainsUser(Group group, User user)
		{
			foreach (User groupUser in group.Users)
			{
				if (groupUser.Id == user.Id)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Any permission row counts here, even one that denies, which is looser than the Allowed
		/// check applied to the user's own rows.
		/// </summary>
		private bool GroupHasSomePermissions(Group group)
		{
			string filter = string.Format("UserGroupId={0}", group.Id);
			DataRow[] dataRows = _coordinatorDataStore.DataStore.UserGroupRightDirectory.Select(filter);

			if (dataRows.Length == 0)
			{
				return false;
			}

			foreach (DataRow dataRow in dataRows)
			{
				DataStore.UserGroupRightPermissionRow[] dataRows2 = ((DataStore.UserGroupRightDirectoryRow)dataRow).GetUserGroupRightPermissionRows();

				if (dataRows2.Length > 0)
				{
					return true;
				}
			}

			return false;
		}

		public bool HasRightsAtDevice(int deviceId, IList<PermissionCodeEnum> devicePermissions)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, deviceId, devicePermissions);
		}

		public bool HasRightsAtCamera(int cameraId, int parentDeviceId)
		{
			// Checks the camera against the full settable camera permission list from the
			// constructor.
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, _cameraPermissions);
		}

		/// <summary>
		/// Probes write access by creating and deleting "~.tmp" in the folder. Only
		/// UnauthorizedAccessException is rewrapped with a localized message; other exceptions
		/// propagate unchanged, such as the IOException that CreateNew throws when the file already
		/// exists.
		/// </summary>
		public void AssertHasWritePermission(string targetPath)
		{
			FileStream dummyStream;

			try
			{
				var testFilepath = Path.Combine(targetPath, "~.tmp");

				dummyStream = new FileStream(testFilepath, FileMode.CreateNew);
				dummyStream.Close();
				File.Delete(testFilepath);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new UnauthorizedAccessException(string.Format(CoordinatorText.GetText(TextId.CoordinatorPermissions_TargetFolderAccessDenied), targetPath), ex);
			}
		}

		public void AssertHasPermissions(DirectoryNodeType nodeType, int? nodeId, PermissionCodeEnum permissionCode)
		{
			List<PermissionCodeEnum> tmpPermissions = new List<PermissionCodeEnum>();
			tmpPermissions.Add(permissionCode);
			AssertHasPermissions(nodeType, nodeId, tmpPermissions);
		}
		
		/// <summary>
		/// Maps the node to a permission subject. Undefined keeps its node type with subject 0, and
		/// a DeviceFolder with no id becomes Server with subject 0. Any other node type needs an
		/// id, or it throws ArgumentException. A failed check throws SecurityException.
		/// </summary>
		public void AssertHasPermissions(DirectoryNodeType nodeType, int? nodeId, IList<PermissionCodeEnum> permissions)
		{
			int permissionSubjectId;

			// Undefined means server...

			if (nodeType == DirectoryNodeType.Undefined)
			{
				permissionSubjectId = 0;
			}
			else if ((nodeType == DirectoryNodeType.DeviceFolder) && (nodeId == null))
			{
				// null device folder means parent for root, i.e. server...
				nodeType = DirectoryNodeType.Server;
				permissionSubjectId = 0;
			}
			else
			{
				if (nodeId == null)
				{
					throw new ArgumentException(CoordinatorText.GetText(TextId.CoordinatorPermissions_ExceptionNodeCannotBeCheckedForPermissions));
				}

				permissionSubjectId = (int)nodeId;
			}

			if (!CurrentUserPermissions.IsUserAuthorized(nodeType, permissionSubjectId, permissions))
			{
				throw new SecurityException();
			}
		}

		public void ApplyPermissionFilter(DataTable dataTable, DataColumn keyColumn, DirectoryNodeType nodeType, IList<PermissionCodeEnum> permissions, bool keepIfHasRightsOnChildren)
		{
			foreach (DataRow dataRow in dataTable.Rows)
			{
				// The key column value is cast straight to int, so it must hold an int.
				// DataRow.Delete only marks rows that were loaded unchanged; they stay in the
				// table until AcceptChanges.
				if (!CurrentUserPermissions.IsUserAuthorized(nodeType, (int)dataRow[keyColumn], permissions))
				{
					dataRow.Delete();
				}
			}
		}

		public bool CanUserAcknowledgeNotificationsAtServerLevel
		{
			get
			{
				return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.AcknowledgeNotifications);
			}
		}

		public bool CanUserAcknowledgeNotificationsForDevice(int deviceId)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, deviceId, PermissionCodeEnum.AcknowledgeNotifications);
		}

		public bool CanUserAcknowledgeNotificationsForCamera(int cameraId)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.AcknowledgeNotifications);
		}

		public bool CanUserAcknowledgeNotificationsForAccessPanel(int panelId)
		{
			// Access panels are checked against ManageAccessNotifications rather than
			// AcknowledgeNotifications.
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccsessControlPanel, panelId, PermissionCodeEnum.ManageAccessNotifications);
		}

		public bool CanUserViewPlaybackVideo(int cameraId)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.WatchPlaybackVideo);
		}

		public bool CanUserVieweLiveVideo(int cameraId)
		{
			// Either the WatchLiveVideo or the WatchVideoHBW permission is enough for live
			// viewing.
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.WatchLiveVideo) || CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.WatchVideoHBW);
		}

		public bool CanUserViewDiskAnalysisAtCamera(int cameraId)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.ViewDiskAnalysis);
		}

		/// <summary>
		/// Returns at the first grant found, checking in this order: server level, then for each
		/// device the device itself, its direct cameras, its encoder cameras and its panoramic
		/// sub-cameras, and finally the access panels.
		/// </summary>
		public bool CanUserAcknowledgeAll()
		{
			if (CanUserAcknowledgeNotificationsAtServerLevel)
			{
				return true;
			}

			foreach (Device device in _coordinatorDataStore.Devices)
			{
				if (CanUserAcknowledgeNotificationsForDevice(device.Id))
				{
					return true;
				}

				foreach (Camera camera in device.Cameras)
				{
					if (CanUserAcknowledgeNotificationsForCamera(camera.Id))
					{
						return true;
					}
				}

				foreach (Encoder encoder in device.Encoders)
				{
					foreach (Camera camera in encoder.Cameras)
					{
						if (CanUserAcknowledgeNotificationsForCamera(camera.Id))
						{
							return true;
						}
					}
				}

				foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
				{
					foreach (Camera panoCamera in cameraPanoramic.Cameras)
					{
						if (CanUserAcknowledgeNotificationsForCamera(panoCamera.Id))
						{
							return true;
						}
					}
				}
			}

			foreach (AccessControlPanel accessPanel in _coordinatorDataStore.AccessControlPanels)
			{
				if (CanUserAcknowledgeNotificationsForAccessPanel(accessPanel.Id))
				{
					return true;
				}
			}

			return false;
		}

		public bool CanUserTriggerDeviceOutput(int deviceId)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, deviceId, PermissionCodeEnum.TriggerOutputs);
		}

		public bool CanUserPerformPtzAtCamera(int cameraId)
		{
			return CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, cameraId, PermissionCodeEnum.PanTiltZoom);
		}
	}
}
