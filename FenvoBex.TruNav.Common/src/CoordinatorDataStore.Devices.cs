/*
 * Keeps the coordinator's in-memory copies of devices, device folders, event-centre rows and user
 * groups in step with the typed DataStore tables and the database reached through DataAdapter.
 * Each change follows one pattern: build or find a typed row, persist it through DataAdapter
 * (which hands back new ids), then mirror it in the DataStore table and in cached lists such as
 * Devices, _permissionedDevices, _deviceFolders and _groups. Devices form a tree of encoders,
 * panoramic cameras and cameras, so add, update and delete recurse through the children in a fixed
 * order. DataStore doubles as the lock object for most table access, and acknowledge-all hands the
 * bulk of its work to a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        #region Devices

        /// <summary>
        /// Maps a device row to a DeviceType. A "DVMRE" type code, matched case-insensitively, is
        /// split by model name: "dvmre-10ezt" upper-cases to a listed model and gives
        /// HighPerformanceCameraEncoder, while any other DVMRE model such as "DVMRE-8" gives
        /// CameraEncoder. All other codes go to DeviceTypeConverter, and an Indeterminate result is
        /// logged and thrown, so one bad row stops the load that called this.
        /// </summary>
        DeviceType GetDeviceType(DataStore.DeviceRow row)
        {
            if (row.DeviceTypeCode.ToUpper() == "DVMRE")
            {
                // Upper-casing both sides makes the model match case-insensitive. An unlisted
                // model still counts as a DVMRE, only not a high-performance one.
                string modelToUpper = row.ModelName.ToUpper();
                if (modelToUpper == "DVMRE" || modelToUpper == "DVMRE-4EZT" || modelToUpper == "DVMRE-10EZT" || modelToUpper == "DVMRE-16EZT")
                {
                    return DeviceType.HighPerformanceCameraEncoder;
                }
                else
                {
                    return DeviceType.CameraEncoder;
                }

            }

            var type = DeviceTypeConverter.GetDeviceType(row.DeviceTypeCode);
            if (type == DeviceType.Indeterminate)
            {
                Exception ex = new Exception(String.Format("Couldn't load device '{0}' from database. The device type '{1}' isn't valid.", row.Title, row.DeviceTypeCode));
                CoordinatorLogging.LogError(ex);
                throw ex;
            }
            return type;
        }

        /// <summary>
        /// Add a new Device/Encoder/High Performance CameraPanoramic to the database and local cache
        /// </summary>
        public void DeviceAdd(Device device)
        {
            // The row is built before the device has a real id. Its credentials can only be
            // encrypted after DataAdapter.DeviceAdd returns that id, because the id is passed to
            // Encrypt.
            var row = GetDeviceRow(device);

            // add to database first to get a device id
            device.Id = DataAdapter.DeviceAdd(row);

            // Encrypt takes the new device id as its first argument, so the credentials are
            // written in a second step and saved by the DeviceUpdate call below.
            row.EthernetUsername = Encrypt(device.Id, device.UserName);
            row.EtherNetPassword = Encrypt(device.Id, device.Password);
            DataAdapter.DeviceUpdate(row);
            DataStore.Device.AcceptChanges(); // somehow the encrypted entries don't get committed unless we do this

            // The DataStore row is added only after the database has accepted it and the encrypted
            // values are in place, so readers under the lock never see a row without an id.
            lock (DataStore)
            {
                DataStore.Device.AddDeviceRow(row);
            }

            // The device's own cameras are stored before any child devices. Each camera goes
            // through CameraAdd.
            foreach (var camera in device.Cameras)
            {
                CameraAdd(camera);
            }

            // add integral cameras for Hp/CameraPanoramic
            foreach (var camera in device.PanoramicCameras)
            {
                // Each panoramic camera is saved as a device of its own by recursing into
                // DeviceAdd. That call returns early before touching Devices when the object is a
                // CameraPanoramic.
                DeviceAdd(camera); // add each line scan camera first
            }

            // add encoders second (which will add the cameras)
            foreach (var encoder in device.Encoders)
            {
                // EncoderAdd writes this device's id as the encoder row's ParentDeviceId, which is
                // why it has to follow the DataAdapter.DeviceAdd call above.
                EncoderAdd(device, encoder);
            }

            // things that aren't encoders or HP cameras can be added to devices so that they will appear in tree and links
            // basically it is allowing switches get everywhere as well without being bothered
            if (device is Encoder) { return; }
            // Encoders and panoramic cameras stop here. Only the remaining device types reach the
            // Devices list and the permission map, which the duplicate-title and address lookups
            // below scan.
            if (device is CameraPanoramic) { return; }

            Devices.Add(device);
			// The key check keeps the Add from throwing if this id is already in the map.
			if (!_permissionedDevices.ContainsKey(device.Id))
			{
				_permissionedDevices.Add(device.Id, device);
			}
        }

        /// <summary>
        /// Updates device if it already exists, otherwise calls DeviceAdd to create it
        /// </summary>
        public void DeviceUpdate(Device device)
        {
            // A negative Id marks a device that was never saved. It is added first, and the update
            // steps below then run as well, using the id DeviceAdd assigned.
            if (device.Id < 0)
            {
                DeviceAdd(device);
            }

            // Cameras are brought in line first: stored cameras that are no longer on the device
            // are deleted, and the rest are updated or added.
            DeviceUpdateCameras(device);

            DeviceUpdatePanoramicCamerasAndEncoders(device);

            // The device's own row is rewritten last, with its credentials encrypted again under
            // the row's DeviceId, after all child changes are done.
            var row = GetDeviceRow(device);
            row.EthernetUsername = Encrypt(row.DeviceId, device.UserName);
            row.EtherNetPassword = Encrypt(row.DeviceId, device.Password);
            DataAdapter.DeviceUpdate(row);
            DataStore.Device.AcceptChanges(); // somehow the encrypted entries don't get committed unless we do this
        }

        /// <summary>
        /// Reconciles stored cameras with device.Cameras. Camera rows whose DeviceId matches this
        /// device but whose CameraId is not in the list are deleted, then CameraUpdate runs on
        /// every camera in the list. For example, stored cameras 4 and 5 with a list holding 5 and
        /// a new camera delete 4 and update both list entries.
        /// </summary>
        void DeviceUpdateCameras(Device device)
        {
            DataStore.CameraRow[] existingCameraRows;
            // Only the select runs under the lock. The array it returns is a snapshot, so
            // CameraDelete can change the table while the loop goes on.
            lock (DataStore)
            {
                existingCameraRows = DataStore.Camera.Select("DeviceId=" + device.Id) as DataStore.CameraRow[];
            }
            foreach (var cameraRow in existingCameraRows)
            {
                if (!DeviceContainsCamera(device, cameraRow.CameraId))
                {
                    CameraDelete(cameraRow.CameraId);
                }
            }

            foreach (var camera in device.Cameras)
            {
                CameraUpdate(camera);
            }
        }

        /// <summary>
        /// Orphaned child devices are removed before the children still present are updated. Each
        /// child goes through DeviceUpdate, so a child with a negative Id is added there.
        /// </summary>
        void DeviceUpdatePanoramicCamerasAndEncoders(Device device)
        {
            DeviceDeleteOrphans(device);

            foreach (var cameraMain in device.PanoramicCameras)
            {
                DeviceUpdate(cameraMain);
            }
            foreach (var encoder in device.Encoders)
            {
                DeviceUpdate(encoder);
            }
        }

        /// <summary>
        /// Finds child device rows whose ParentDeviceId is this device and deletes each one that is
        /// neither a panoramic camera nor an encoder of the in-memory device. The deletion needs a
        /// Device object, so one is built from the row with DeviceCreate.
        /// </summary>
        void DeviceDeleteOrphans(Device parentDevice)
        {
            DataStore.DeviceRow[] orpanedChildDevices;
            lock (DataStore)
            {
                orpanedChildDevices = DataStore.Device.Select("ParentDeviceId=" + parentDevice.Id) as DataStore.DeviceRow[];
            }
            foreach (var childDeviceRow in orpanedChildDevices)
            {
                // Children are matched by id only. A child whose Id is still negative never
                // matches a stored row here, so it is left for DeviceUpdate to add.
                if (!DeviceContainsPanoramicCamera(parentDevice, childDeviceRow.DeviceId) && !DeviceContainsEncoder(parentDevice, childDeviceRow.DeviceId))
                {
                    var orphan = DeviceCreate(childDeviceRow);
                    DeviceDelete(orphan);
                }
            }
        }

        /// <summary>
        /// Linear scan by id over the device's Cameras. The two helpers below do the same over
        /// PanoramicCameras and Encoders.
        /// </summary>
        public bool DeviceContainsCamera(Device deviceOrEncoder, int cameraId)
        {
            foreach (var pCam in deviceOrEncoder.Cameras)
            {
                if (pCam.Id == cameraId)
                {
                    return true;
                }
            }

            return false;
        }

        bool DeviceContainsPanoramicCamera(Device device, int panoramicCameraId)
        {
            foreach (var pCam in device.PanoramicCameras)
            {
                if (pCam.Id == panoramicCameraId)
                {
                    return true;
                }
            }

            return false;
        }

        bool DeviceContainsEncoder(Device device, int encoderId)
        {
            foreach (var pCam in device.Encoders)
            {
                if (pCam.Id == encoderId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Saves an encoder as a child device of the given device. The parent must already have its
        /// database id, because that id becomes the row's ParentDeviceId. The encoder's id comes
        /// from DataAdapter.DeviceAdd, and its cameras are added afterwards. The encoder is not put
        /// into Devices.
        /// </summary>
        public void EncoderAdd(Device device, Device encoder)
        {
            var row = GetDeviceRow(encoder);
            
            row.ParentDeviceId = device.Id;

            encoder.Id = DataAdapter.DeviceAdd(row);

            DataStore.Device.AddDeviceRow(row);

            // Add cameras to the database
            foreach (var camera in encoder.Cameras)
            {
                CameraAdd(camera);
            }
        }

        /// <summary>
        /// Deletes encoders first, then panoramic cameras, then the device itself. Each goes
        /// through DeviceDeleteTry, so a failure on one child is logged and the rest are still
        /// deleted. The notifications list is rebuilt once at the end rather than per child.
        /// </summary>
        public void DeviceDelete(Device deviceOrEncoderOrCameraPanoramic)
        {
			// delete attached encoders first
			foreach (var encoder in deviceOrEncoderOrCameraPanoramic.Encoders)
			{
				DeviceDeleteTry(encoder);
			}

			// then attached cameras
			foreach (var camera in deviceOrEncoderOrCameraPanoramic.PanoramicCameras)
			{
				DeviceDeleteTry(camera);
			}

			// finally, delete the actual device
			DeviceDeleteTry(deviceOrEncoderOrCameraPanoramic);
			
			// Update the notifications list, design shows Disconnect Error Notifications, we do not want device connect error notifications 
			// for devices which we deleted.
			NotificationsPopulate();
        }

		/// <summary>
		/// Wraps DeviceDeleteDo so that any exception is logged with the device's title and address
		/// and not passed to the caller.
		/// </summary>
		public void DeviceDeleteTry(Device deviceOrEncoderOrCameraPanoramic)
		{
			try
			{
				DeviceDeleteDo(deviceOrEncoderOrCameraPanoramic);
			}
			catch (Exception ex)
			{
				CoordinatorLogging.LogError(String.Format("Error while deleting device {0} at {1}", deviceOrEncoderOrCameraPanoramic.Title, deviceOrEncoderOrCameraPanoramic.Address), ex);
			}
		}

		/// <summary>
		/// Removes one device from the cache, the database, the DataStore table, its notifications,
		/// the permission map and its cameras. A negative Id means the device was never saved, and
		/// a missing row means it is already gone; both return without doing anything.
		/// </summary>
		public void DeviceDeleteDo(Device deviceOrEncoderOrCameraPanoramic)
		{
			if (deviceOrEncoderOrCameraPanoramic.Id < 0)
			{
				return;
			}

			DataStore.DeviceRow deviceRow = GetDeviceRow(deviceOrEncoderOrCameraPanoramic.Id);

			if (deviceRow == null)
			{
				return;
			}

			// The cache entry goes first. Encoders and panoramic cameras are never in Devices, so
			// for them this Remove finds nothing.
			Devices.Remove(deviceOrEncoderOrCameraPanoramic);

			// The database delete comes before the local row is removed. If it throws, the
			// DataStore row and the permission entry stay in place, and DeviceDeleteTry logs the
			// error.
			DataAdapter.DeviceDelete(deviceOrEncoderOrCameraPanoramic.Id);
			lock (DataStore)
			{
				DataStore.Device.Rows.Remove(deviceRow);
			}

			NotificationsDeleteForDevice(deviceOrEncoderOrCameraPanoramic.Id);

			if (_permissionedDevices.ContainsKey(deviceOrEncoderOrCameraPanoramic.Id))
			{
				_permissionedDevices.Remove(deviceOrEncoderOrCameraPanoramic.Id);
			}

			// Camera rows for this device id are cleared through DataAdapter.
			DataAdapter.CameraCheckDelete(deviceOrEncoderOrCameraPanoramic.Id);

			// Without this, the older 'encoder' references that are deleted still have the camera references intact.  They don't belong to the encoder anymore though so delete them
			deviceOrEncoderOrCameraPanoramic.Cameras.Clear();

			// Without this, references to child items still exist even if those child items are gone now. Encoders will still have a subset of panoramic cameras until the reference is
			// cleared. This is noticeable in cases where databse has more than two cameras across devices, one camera deleted, and deletion
			// of device (panoramic) or encoders (panoramic subset may be stale).
			deviceOrEncoderOrCameraPanoramic.Encoders.Clear();
		}

        /// <summary>
        /// Return if any other device in our cache has the same title
        /// </summary>
        public bool DeviceTitleExists(Device device)
        {
			// Case-insensitive comparison of trimmed titles that skips any stored device with the
			// same Id, so a device being edited does not clash with itself. For example, " Gate 1"
			// and "gate 1" match when their Ids differ. Only devices in Devices are checked.
			foreach (var storedDevice in Devices)
			{
				if ((device.Id != storedDevice.Id) && (String.Compare(device.Title.Trim(), storedDevice.Title.Trim(), true) == 0))
				{
					return true;
				}
			}

			return false;
        }

		/// <summary>
		/// Same check as above, but tests a proposed new title in place of the device's current
		/// one, for use before a rename is applied.
		/// </summary>
		public bool DeviceTitleExists(Device device, string newDevicetitle)
		{
            foreach (var storedDevice in Devices)
			{
                if ((device.Id != storedDevice.Id) && (String.Compare(newDevicetitle.Trim(), storedDevice.Title.Trim(), true) == 0))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first other device with the same address string, port and type, or null if
		/// there is none. The address comparison is exact and case-sensitive.
		/// </summary>
		public Device DeviceGetByAddressAndPort(Device device, string address, int port, DeviceType deviceType)
		{
			foreach (var storedDevice in Devices)
			{
				if ((device.Id != storedDevice.Id) && (address == storedDevice.Address) && (storedDevice.Port == port) && (storedDevice.Type == deviceType))
				{
					return storedDevice;
				}
			}

			return null;
		}
		
        /// <summary>
        /// Exact, case-sensitive match with no trimming, unlike DeviceTitleExists. The first match
        /// wins.
        /// </summary>
        public Device DeviceGetByTitle(string title)
        {
            foreach (var storedDevice in Devices)
            {
                if (storedDevice.Title == title)
                {
                    return storedDevice;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only the Devices cache, so encoders and panoramic cameras are not found by id
        /// here.
        /// </summary>
        public Device DeviceGetByDeviceId(int deviceId)
        {
            foreach (var storedDevice in Devices)
            {
                if (storedDevice.Id == deviceId)
                {
                    return storedDevice;
                }
            }

            return null;
        }

		/// <summary>
		/// Same as DeviceGetByAddressAndPort but ignores device type, so a device of a different
		/// type at the same address and port also counts.
		/// </summary>
		public bool DeviceAddressExists(Device device, string newAddress, int newPort)
		{
            foreach (var storedDevice in Devices)
			{
                if ((device.Id != storedDevice.Id) && (newAddress == storedDevice.Address) && (storedDevice.Port == newPort))
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Records connection status on the cached row and saves it. The whole read-modify-save
		/// runs under the DataStore lock, so it does not interleave with other row changes.
		/// </summary>
		public void DeviceUpdateConnection(int deviceId, bool isActive, bool isVerified)
        {
            lock (DataStore)
            {
                var deviceRow = GetDeviceRow(deviceId);

                if (deviceRow == null)
                {
                    return;
                }

                // _Active is stored as a byte, so true becomes 1 and false becomes 0.
                deviceRow._Active = Convert.ToByte(isActive);
                deviceRow.IsVerified = isVerified;

                DataAdapter.DeviceUpdateConnection(deviceId, deviceRow);

                DataStore.Device.AcceptChanges(); // this function is called often and the password fields after being updated must be accept changed so they remain encrypted
            }
        }
        #endregion

        #region Device Folders

        /// <summary>
        /// Built lazily on first read. The field is assigned before DeviceFoldersRefreshList runs,
        /// so the DeviceFolders reads inside the refresh return this same list and do not start
        /// another build.
        /// </summary>
        public List<DeviceFolder> DeviceFolders
        {
            get
            {
                if (_deviceFolders != null)
                {
                    return _deviceFolders;
                }

                _deviceFolders = new List<DeviceFolder>();

                DeviceFoldersRefreshList(_deviceFolders);

                return _deviceFolders;
            }
        }



        /// <summary>
        /// Walks every DeviceFolder row. Ids not yet in the list get a new folder object; ids
        /// already there have their title and parent reset from the row. Afterwards, folders whose
        /// rows have gone are dropped.
        /// </summary>
        void DeviceFoldersRefreshList(List<DeviceFolder> list)
        {
            lock (DataStore)
            {
                foreach (DataStore.DeviceFolderRow row in DataStore.DeviceFolder.Rows)
                {
                    DeviceFolder folder;

                    if (!ContainsDeviceFolder(row.DeviceFolderId))
                    {
                        // DeviceFolderGet builds the folder and, through DeviceFolderCreate, a new
                        // object for each ancestor in turn. This is why parents are compared by Id
                        // elsewhere and not by reference.
                        folder = DeviceFolderGet(row.DeviceFolderId); // expensive too, but we have to get parent out of there when its inside it
                        list.Add(folder);
                    }
                    else
                    {
                        // replace our folders with new ones from the database
                        folder = GetDeviceFolder(row.DeviceFolderId);
                        folder.Title = row.Title;
                        folder.Parent = row.IsParentFolderIdNull() ? null : DeviceFolderGet(row.ParentFolderId);
                    }
                }
            }

            // Both calls pass the cached list itself, so in UpdateDeviceFolders each folder is
            // looked up and matched against its own object.
            RemoveDeletedDeviceFolders(DeviceFolders);

            UpdateDeviceFolders(DeviceFolders);
        }



        /// <summary>
        /// A null parent means the top level. Otherwise the cached folders are filtered by
        /// Parent.Id, because Parent objects built by DeviceFolderGet are separate instances from
        /// the cached folders.
        /// </summary>
        public List<DeviceFolder> DeviceFolderGetChildren(DeviceFolder parentFolder)
        {
            if (parentFolder == null)
            {
                return DeviceFolderGetTopLevel();
            }

            List<DeviceFolder> children = new List<DeviceFolder>();

            foreach (DeviceFolder folder in DeviceFolders)
            {
                if (folder.Parent != null && folder.Parent.Id == parentFolder.Id)
                {
                    children.Add(folder);
                }
            }

            return children;
        }

        public List<DeviceFolder> DeviceFolderGetTopLevel()
        {
            List<DeviceFolder> children = new List<DeviceFolder>();

            foreach (DeviceFolder folder in DeviceFolders) // Use cached list so we are referencing the same objects as the tree.
            {
                if (folder.Parent == null)
                {
                    children.Add(folder);
                }
            }

            return children;
        }

        /// <summary>
        /// Returns the first row with this id, or null when none matches.
        /// </summary>
        public DataStore.DeviceFolderRow DeviceFolderGetRow(int deviceFolderId)
        {
            lock (DataStore)
            {
                var rows = DataStore.DeviceFolder.Select("DeviceFolderId=" + deviceFolderId);

                if (rows == null)
                {
                    return null;
                }
                else if (rows.Length == 0)
                {
                    return null;
                }
                else
                {
                    return rows[0] as DataStore.DeviceFolderRow;
                }
            }
        }

        /// <summary>
        /// Turns a row into a DeviceFolder and resolves its parent by recursing through
        /// DeviceFolderGet until it reaches a row with a null ParentFolderId. A null row gives
        /// null, so an unknown id yields no folder.
        /// </summary>
        public DeviceFolder DeviceFolderCreate(DataStore.DeviceFolderRow row)
        {
            if (row == null)
            {
                return null;
            }

            DeviceFolder deviceFolder = new DeviceFolder()
            {
                Id = row.DeviceFolderId,
                Parent = row.IsParentFolderIdNull()? null: DeviceFolderGet(row.ParentFolderId),
                Title = row.Title
            };

            return deviceFolder;
        }

        public DeviceFolder DeviceFolderGet(int deviceFolderId)
        {
            var row = DeviceFolderGetRow(deviceFolderId);
            return DeviceFolderCreate(row);
        }


        /// <summary>
        /// The whole add runs under the DataStore lock. The database assigns the id, which is
        /// written back to the folder object before the row and the folder are added to the local
        /// table and the cache.
        /// </summary>
        public void DeviceFolderAdd(DeviceFolder deviceFolder)
        {
            lock (DataStore)
            {
                var deviceFolderRow = DataStore.DeviceFolder.NewDeviceFolderRow();

                deviceFolderRow.Title = deviceFolder.Title;

                // ParentFolderId is left unset for a top-level folder, and the field stays null in
                // the new row.
                if (deviceFolder.Parent != null)
                {
                    deviceFolderRow.ParentFolderId = deviceFolder.Parent.Id;
                }

                deviceFolderRow._Active = 1;
                deviceFolderRow._RlmDateTime = DateTime.Now;
                deviceFolderRow._RlmUserName = UserName;

                deviceFolder.Id = DataAdapter.DeviceFolderAdd(deviceFolderRow);

                DataStore.DeviceFolder.AddDeviceFolderRow(deviceFolderRow);

                DeviceFolders.Add(deviceFolder);
            }
        }

        /// <summary>
        /// Copies the folder's parent, title and user onto its existing row and saves it. An
        /// unknown id throws. The cached folder object is not touched here.
        /// </summary>
        public void DeviceFolderUpdate(DeviceFolder deviceFolder)
        {
            var row = DeviceFolderGetRow(deviceFolder.Id);

            if (row == null)
            {
                throw new Exception("DeviceFolder not found");
            }

            // A null parent must be written as a DB null, because the typed ParentFolderId
            // property cannot hold null.
            if (deviceFolder.Parent == null)
            {
                row.SetParentFolderIdNull();
            }
            else
            {
                row.ParentFolderId = deviceFolder.Parent.Id;
            }

            row.Title = deviceFolder.Title;
            row._RlmUserName = UserName;

            DataAdapter.DeviceFolderUpdate(row);
        }

        /// <summary>
        /// Deletes depth first: the devices in this folder, then each child folder recursively,
        /// then this folder's own database row, local row and cache entry. An id with no row
        /// returns at once.
        /// </summary>
        public void DeviceFolderDelete(DeviceFolder deviceFolder)
        {
            var row = DeviceFolderGetRow(deviceFolder.Id);

            if (row == null)
            {
                return;
            }

            // Both child lists are built before anything is deleted, so deletions during the loops
            // do not change what is being enumerated.
            var childDevices = DevicesGetInFolder(deviceFolder);

            foreach (var device in childDevices)
            {
                DeviceDelete(device);
            }

            var childFolders = DeviceFolderGetChildren(deviceFolder);

            foreach (var childFolder in childFolders)
            {
                DeviceFolderDelete(childFolder);
            }

            DataAdapter.DeviceFolderDelete(deviceFolder.Id);

            lock (DataStore)
            {
                DataStore.DeviceFolder.RemoveDeviceFolderRow(row);
            }

            DeviceFolders.Remove(deviceFolder);
        }

        /// <summary>
        /// Iterates over a copy made by ToArray, because the list being scanned is usually the
        /// cache itself, and removing from it while enumerating would throw.
        /// </summary>
        void RemoveDeletedDeviceFolders(List<DeviceFolder> newFolders)
        {
            foreach (DeviceFolder folder in newFolders.ToArray())
            {
                if (!DeviceFolderTableContains(folder.Id))
                {
                    DeviceFolders.Remove(folder);
                }
            }
        }

        void UpdateDeviceFolders(List<DeviceFolder> newFolders)
        {
            foreach (DeviceFolder folder in newFolders)
            {
                UpdateDeviceFolder(folder);
            }
        }

        /// <summary>
        /// Copies title and parent onto the cached folder with the same id. Ids not in the cache
        /// are ignored.
        /// </summary>
        void UpdateDeviceFolder(DeviceFolder newFolder)
        {
            DeviceFolder existingFolder = GetDeviceFolder(newFolder.Id);
            
            if (existingFolder == null)
            {
                return;
            }
            existingFolder.Title = newFolder.Title;
            existingFolder.Parent = newFolder.Parent;
        }

        DeviceFolder GetDeviceFolder(int deviceFolderId)
        {
            foreach (DeviceFolder deviceFolder in DeviceFolders)
            {
                if (deviceFolder.Id == deviceFolderId)
                {
                    return deviceFolder;
                }
            }
            return null;
        }

        public bool ContainsDeviceFolder(int folderId)
        {
            foreach (DeviceFolder folder in DeviceFolders)
            {
                if (folder.Id == folderId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the DataStore still has a row for this id. This is the test
        /// RemoveDeletedDeviceFolders uses.
        /// </summary>
        bool DeviceFolderTableContains(int deviceFolderId)
        {
            return DeviceFolderGetRow(deviceFolderId) != null;
        }

        /// <summary>
        /// Return if any other device in our cache has the same title
        /// </summary>
        public bool DeviceFolderTitleExists(string title)
        {
            foreach (DeviceFolder item in DeviceFolders)
            {
                if (item.Title == title)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region EventCenter

        /// <summary>
        /// Returns the first local event-centre row for the notification, or null. Only the local
        /// table is searched, not the server.
        /// </summary>
        public DataStore.EventCenterRow EventCenterGet(int notificationHistoryId)
        {
            var selection = string.Format("NotificationHistoryId={0}", notificationHistoryId);
            var rows = DataStore.EventCenter.Select(selection) as DataStore.EventCenterRow[];

            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0];
        }

        public void EventCenterAcknowledge(int notificationHistoryId, bool isAcknowledged, int userId, string userName)
        {
            var row = EventCenterGet(notificationHistoryId);

            if (row == null)
            {
                return;
            }

            EventCenterAcknowledgeRow(row, isAcknowledged, userId, userName);
        }

        /// <summary>
        /// Marks the event-centre row and the matching notification-history row as acknowledged by
        /// this user, under the DataStore lock. It then saves through DataAdapter outside the lock.
        /// A missing history row is skipped, but the event-centre update is still sent.
        /// </summary>
        void EventCenterAcknowledgeRow(DataStore.EventCenterRow row, bool isAcknowledged, int userId, string userName)
        {
            if (row == null)
            {
                return;
            }

            lock (DataStore)
            {
                row.IsAcknowledged = true;
                row.AcknowledgedBy = userId;
                row.AcknowledgedByName = userName;

                // Update Notification History
                var row2 = NotificationHistoryRowGet(row.NotificationHistoryId);
                if (row2 != null)
                {
                    row2.IsAcknowledged = true;
                    row2.AcknowledgedBy = userId;
                }
            }
            DataAdapter.EventCenterUpdate(row.NotificationHistoryId, true, userId, userName);
        }

        public void EventCenterAcknowledge(DataStore.EventCenterRow row)
        {
            EventCenterAcknowledgeRow(row, true, CurrentUser.Id, CurrentUser.Name);
        }

        public void EventCenterAcknowledgeAll()
        {
            EventCenterAcknowledgeAll(CurrentUser.Id, CurrentUser.Name);
        }

        /// <summary>
        /// The local event-centre table is cleared under the lock before the worker starts. A
        /// single BackgroundWorker is created on the first call and its handlers are attached only
        /// then. If it is still busy from an earlier call, this request starts no new run, though
        /// the table has already been cleared.
        /// </summary>
        public void EventCenterAcknowledgeAll(int userId, string username)
        {                
            // This thread will be disrupted by the thread that populates the Event Center, 
            // so clear out the Event Center on this thread first
            lock (DataStore)
            {
                DataStore.EventCenter.Clear();
            }

            // The user id and name travel to the worker as its argument and come back as its
            // result, so the completion handler knows whom to acknowledge for.
            UserInfo ackNotificationArguments = new UserInfo();
            ackNotificationArguments.Id = userId;
            ackNotificationArguments.Username = username;
            
            if (ackNotificationWorker == null)
            {
                ackNotificationWorker = new BackgroundWorker();
                ackNotificationWorker.DoWork += AckNotificationWorker_DoWork;
                ackNotificationWorker.RunWorkerCompleted += AckNotificationWorker_RunWorkerCompleted;
                ackNotificationWorker.RunWorkerAsync(ackNotificationArguments);
            }
            else if (!ackNotificationWorker.IsBusy)
            {
                ackNotificationWorker.RunWorkerAsync(ackNotificationArguments);
            }
        }

        /// <summary>
        /// False until the first acknowledge-all call has created the worker. After that it reports
        /// whether the worker is running.
        /// </summary>
        public bool IsBusyProcessingAcknowledgeAll
        {
            get
            {
                if (ackNotificationWorker == null)
                {
                    return false;
                }
                else
                {
                    return ackNotificationWorker.IsBusy;
                }
            }
        }

		/// <summary>
		/// After the local rows are marked, the server-side acknowledge-all runs with the user
		/// passed back through e.Result.
		/// </summary>
		private void AckNotificationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			UserInfo ackNotificationResults = (UserInfo)e.Result;
			DataAdapter.EventCenterAcknowledgeAll(ackNotificationResults.Id, ackNotificationResults.Username);
		}

        private void AckNotificationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // e.Result is set before the empty-table check, so the completion handler still makes
            // the server call when there is no local history.
            lock (DataStore)
            {
                UserInfo userInformation = (UserInfo)e.Argument;
                e.Result = userInformation;

                if (DataStore.NotificationHistory.Rows.Count == 0)
                {
                    return;
                }

                var rows = DataStore.NotificationHistory.Select("IsAcknowledged = 0") as DataStore.NotificationHistoryRow[];

                // We have to create a copy of the rows array to avoid a collection modified while enumerating error
                var rowsCopy = new DataStore.NotificationHistoryRow[rows.Length];
                rows.CopyTo(rowsCopy, 0);
                try
                {
                    foreach (var row in rowsCopy)
                    {
                        // Reading or writing a row whose state is Deleted throws in ADO.NET, so
                        // rows deleted after the snapshot was taken are skipped.
                        if (row.RowState != System.Data.DataRowState.Deleted)
                        {
                            row.IsAcknowledged = true;
                            row.AcknowledgedBy = userInformation.Id;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError("Error while acknowledging notifications", ex);
                }
            }

        }

        /// <summary>
        /// The server marks everything for the device first. Each matching local row is then
        /// acknowledged through EventCenterAcknowledge, which also sends its own per-row update to
        /// DataAdapter.
        /// </summary>
        public void EventCenterAcknowledgeAllForDevice(int deviceId)
        {
            DataAdapter.EventCenterAcknowledgeAllForDevice(CurrentUser.Id, CurrentUser.Name, deviceId);

            // Find which local rows are referring to this device
            var selection = string.Format("DeviceId={0}", deviceId);
            var rows = DataStore.EventCenter.Select(selection) as DataStore.EventCenterRow[];

            // Acknowledge those rows
            foreach (var row in rows)
            {
                EventCenterAcknowledge(row);
            }
        }

        /// <summary>
        /// Same flow as the device version, keyed on CameraId.
        /// </summary>
        public void EventCenterAcknowledgeAllForCamera(int cameraId)
        {
            DataAdapter.EventCenterAcknowledgeAllForCamera(CurrentUser.Id, CurrentUser.Name, cameraId);

            // Find which local rows are referring to this camera
            var selection = string.Format("CameraId={0}", cameraId);
            var rows = DataStore.EventCenter.Select(selection) as DataStore.EventCenterRow[];

            // Acknowledge those rows
            foreach (var row in rows)
            {
                EventCenterAcknowledge(row);
            }
        }

        /// <summary>
        /// Reloads the event centre for the current user with the given filters. With no user
        /// signed in it does nothing. BeginLoadData and EndLoadData suspend notifications, index
        /// upkeep and constraints on the table while DataAdapter fills it.
        /// </summary>
        public void EventCenterPopulate(bool showAcknowledged, string notificationTypeFilter, DateTime startTime, DateTime endTime)
        {
            try
            {
                if (CurrentUser == null)
                {
                    return;
                }

                DataStore.EventCenter.BeginLoadData();
                DataAdapter.EventCenterPopulate(CurrentUser.Id, showAcknowledged, notificationTypeFilter, startTime, endTime);
                DataStore.EventCenter.EndLoadData();
            }
            // Limit what we collect from specific exception types to enhance program robustness.
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                // We use our own exception here to bubble the server not found problem up the stack to the business logic layer.
                throw new ServerNotFoundException();
            }
        }
        #endregion

        #region Groups

        /// <summary>
        /// Each read rebuilds _groups from the current UserGroup rows under the lock, so a returned
        /// list is a snapshot that the next read replaces.
        /// </summary>
        public List<Group> Groups
        {
            get
            {
                _groups = new List<Group>();

                lock (DataStore)
                {
                    foreach (DataStore.UserGroupRow row in DataStore.UserGroup.Rows)
                    {
                        var group = GetGroup(row);
                        _groups.Add(group);
                    }
                }

                return _groups;
            }
        }

        /// <summary>
        /// Builds a Group from its row. A null ConnectionPriority becomes Low. Members are reached
        /// through the UserGroupMember child rows, and for each one the parent user row's encrypted
        /// UserName is decrypted with UsersKey and resolved through UserGet.
        /// </summary>
        Group GetGroup(DataStore.UserGroupRow row)
        {
            Group group = new Group(row.Name);
            group.Id = row.UserGroupId;
            group.ConnectionPriority = row.IsConnectionPriorityNull() ? ConnectionPriority.Low : row.ConnectionPriority;
            var childrows = row.GetChildRows("FK_UserGroupMember_UserGroup");

            // Pull users associated with group. Let group objects resolve user objects.
            foreach (DataStore.UserGroupMemberRow childrow in childrows)
            {
                User user = UserGet(Decrypt(UsersKey, childrow.UserRow.UserName));
                group.Users.Add(user);
            }

            return group;
        }

        /// <summary>
        /// Returns the first row with this id, or null. It takes no lock, so callers that need
        /// consistency hold the DataStore lock, as GroupDelete does.
        /// </summary>
        DataStore.UserGroupRow GetGroupRow(int groupId)
        {
            var selection = string.Format("UserGroupId={0}", groupId);
            var rows = DataStore.UserGroup.Select(selection);

            if (rows == null)
            {
                return null;
            }
            else if (rows.Length == 0)
            {
                return null;
            }
            else
            {
                return rows[0] as DataStore.UserGroupRow;
            }
        }

        public Group GetGroup(int groupId)
        {
            var row = GetGroupRow(groupId);

            if (row == null)
            {
                return null;
            }

            return GetGroup(row);
        }

        /// <summary>
        /// The id returned by DataAdapter.GroupAdd is written to both the row and the group object
        /// before the row goes into the local table.
        /// </summary>
        public void GroupAdd(Group group)
        {
            lock (DataStore)
            {
                var groupRow = DataStore.UserGroup.NewUserGroupRow();
                groupRow.Name = group.Name;
                groupRow.ConnectionPriority = group.ConnectionPriority;
                groupRow._Active = 1;
                groupRow._RlmDateTime = DateTime.Now;
                groupRow._RlmUserName = UserName;

                group.Id = groupRow.UserGroupId = DataAdapter.GroupAdd(groupRow);
                DataStore.UserGroup.AddUserGroupRow(groupRow);
            }
            Groups.Add(group);
        }

        /// <summary>
        /// Edits the cached row in place, then sends a standalone DataSet holding this group, its
        /// members, directories and permissions to DataAdapter.GroupUpdate. An unknown id throws
        /// before anything changes.
        /// </summary>
        public void GroupUpdate(Group group)
        {
            var groupRow = GetGroupRow(group.Id);

            if (groupRow == null)
            {
                throw new Exception("Group not found");
            }

            groupRow.Name = group.Name;
            groupRow.ConnectionPriority = group.ConnectionPriority;
            groupRow._RlmDateTime = DateTime.Now;
            groupRow._RlmUserName = UserName;

            var dataSet = GetGroupPermissions(group.Id);

            DataAdapter.GroupUpdate(dataSet);
        }

        /// <summary>
        /// Under the lock, member rows are removed locally first, then the group is deleted through
        /// DataAdapter and its row removed. An unknown id throws.
        /// </summary>
        public void GroupDelete(Group group)
        {
            lock (DataStore)
            {
                var groupRow = GetGroupRow(group.Id);
                if (groupRow == null)
                {
                    throw new Exception("Group not found");
                }

                UserGroupMemberDeleteAll(group);
                DataAdapter.GroupDelete(groupRow);
                var rows = DataStore.UserGroup.Rows;
                rows.Remove(groupRow);
                Groups.Remove(group);
            }
        }

        /// <summary>
        /// Adds the membership row to the local table only. Nothing here calls DataAdapter, so it
        /// reaches the database only through a later save such as the DataSet GroupUpdate sends.
        /// </summary>
        public void UserGroupMemberAdd(Group group, User user)
        {
            lock (DataStore)
            {
                var groupMemberRow = DataStore.UserGroupMember.NewUserGroupMemberRow();
                groupMemberRow.UserGroupId = group.Id;
                groupMemberRow.UserId = user.Id;
                groupMemberRow._Active = 1;
                groupMemberRow._RlmDateTime = DateTime.Now;
                groupMemberRow._RlmUserName = UserName;

                DataStore.UserGroupMember.AddUserGroupMemberRow(groupMemberRow);
            }
        }

        /// <summary>
        /// Removes at most one membership row, the first match for this group and user. No match
        /// returns quietly.
        /// </summary>
        public void UserGroupMemberDelete(Group group, User user)
        {
            lock (DataStore)
            {
                // The membership row of this user in this group.
                var groupMemberRows = DataStore.UserGroupMember.Select(string.Format("UserGroupId={0} AND UserId={1}", group.Id, user.Id));
                if (groupMemberRows.Length == 0)
                {
                    return;
                }

                DataStore.UserGroupMember.RemoveUserGroupMemberRow((DataStore.UserGroupMemberRow)groupMemberRows[0]);
            }
        }

        public void UserGroupMemberDeleteAll(Group group)
        {
            lock (DataStore)
            {

                var groupRow = GetGroupRow(group.Id);

                if (groupRow == null)
                {
                    throw new Exception("Group not found");
                }

                // GetUserGroupMemberRows returns an array, so rows can be removed from the table
                // inside the loop.
                var children = groupRow.GetUserGroupMemberRows();

                foreach (var child in children)
                {
                    var rows = DataStore.UserGroupMember;
                    rows.RemoveUserGroupMemberRow(child);
                }
            }
        }

        /// <summary>
        /// Case-insensitive comparison without trimming and with no id exclusion. Each call
        /// rebuilds the whole Groups list.
        /// </summary>
        public bool GroupNameExists(string groupName)
        {
            foreach (var group in Groups)
            {
                if (String.Compare(groupName, group.Name, true) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        System.Data.DataSet GetGroupPermissions(int groupId)
        {
            lock (DataStore)
            {
                return DoGetGroupPermissions(groupId);
            }
        }

        /// <summary>
        /// Copies one group's data into a new DataSet of four tables. Clone copies only the schema,
        /// and ImportRow copies each row with its values and row state. For a group with two
        /// directories holding three permissions each, the result has one group row, its member
        /// rows, two directory rows and six permission rows. An unknown group id returns null.
        /// </summary>
        System.Data.DataSet DoGetGroupPermissions(int groupId)
        {
            System.Data.DataSet ds = new System.Data.DataSet();

            DataStore.UserGroupDataTable UserGroups = DataStore.UserGroup.Clone() as DataStore.UserGroupDataTable;
            var selection = string.Format("UserGroupId={0}", groupId);
            var rows = DataStore.UserGroup.Select(selection) as DataStore.UserGroupRow[];

            if (rows == null)
            {
                return null;
            }
            else if (rows.Length == 0)
            {
                return null;
            }

            foreach (System.Data.DataRow row in rows)
            {
                UserGroups.ImportRow(row);
            }

            DataStore.UserGroupMemberDataTable UserGroupMembers = DataStore.UserGroupMember.Clone() as DataStore.UserGroupMemberDataTable;
            var rows2 = DataStore.UserGroupMember.Select(selection) as DataStore.UserGroupMemberRow[];

            if (rows2 != null && rows2.Length != 0)
            {
                foreach (System.Data.DataRow row in rows2)
                {
                    UserGroupMembers.ImportRow(row);
                }
            }

            // Get Directories
            DataStore.UserGroupRightDirectoryDataTable UserGroupDirectories = (DataStore.UserGroupRightDirectoryDataTable)this.DataStore.UserGroupRightDirectory.Clone();
            DataStore.UserGroupRightPermissionDataTable UserGroupPermissions = (DataStore.UserGroupRightPermissionDataTable)this.DataStore.UserGroupRightPermission.Clone();
            DataStore.UserGroupRightDirectoryRow[] selectedDirRows = this.DataStore.UserGroupRightDirectory.Select(selection) as DataStore.UserGroupRightDirectoryRow[];

            if (selectedDirRows != null && selectedDirRows.Length != 0)
            {
                foreach (DataStore.UserGroupRightDirectoryRow Row in selectedDirRows)
                {
                    UserGroupDirectories.ImportRow(Row);

                    // Get Permissions for this Directory
                    string selectionDir = string.Format("UserGroupRightDirectoryId={0}", Row.UserGroupRightDirectoryId);
                    // Permissions are keyed by directory, not by group, so they are selected once
                    // for each of the group's directories.
                    DataStore.UserGroupRightPermissionRow[] selectedPermRows =
                        this.DataStore.UserGroupRightPermission.Select(selectionDir) as DataStore.UserGroupRightPermissionRow[];

                    if (selectedPermRows != null && selectedPermRows.Length != 0)
                    {
                        foreach (DataStore.UserGroupRightPermissionRow row2 in selectedPermRows)
                        {
                            UserGroupPermissions.ImportRow(row2);
                        }
                    }
                }
            }

            ds.Tables.Add(UserGroups);
            ds.Tables.Add(UserGroupMembers);
            ds.Tables.Add(UserGroupDirectories);
            ds.Tables.Add(UserGroupPermissions);

            return ds;
        }

        /// <summary>
        /// Clears every local user and group table, then reloads them from the server.
        /// </summary>
        public void GroupsAndUsersSyncWithServer()
        {
            GroupsAndUsersClearCache();
            GroupsAndUsersPopulate();
        }

        private void GroupsAndUsersClearCache()
        {
            lock (DataStore)
            {
                // Remove old tables from Client

                // Users
                this.DataStore.User.Clear();
                this.DataStore.UserRightDirectory.Clear();
                this.DataStore.UserRightPermission.Clear();

                // Remove old tables from Client

                // Users Groups
                this.DataStore.UserGroup.Clear();
                this.DataStore.UserGroupMember.Clear();
                this.DataStore.UserGroupRightDirectory.Clear();
                this.DataStore.UserGroupRightPermission.Clear();

                // Nulling the cached lists makes the next reads rebuild them from the reloaded
                // tables.
                _users = null;
                _groups = null;
            }
        }

        public void GroupsAndUsersPopulate()
        {
            DataAdapter.GroupsAndUsersPopulate();
        }

        /// <summary>
        /// Clears only the UserGroup table, without the lock, then reloads groups and users from
        /// the server and returns a new list built from the fresh rows. The _groups field is not
        /// touched.
        /// </summary>
        public List<Group> GetGroups()
        {
            DataStore.UserGroup.Clear();
            DataAdapter.GroupsAndUsersPopulate();

            List<Group> results = new List<Group>();

            lock (DataStore)
            {
                foreach (DataStore.UserGroupRow row in this.DataStore.UserGroup.Rows)
                {
                    var group = GetGroup(row);
                    results.Add(group);
                }
            }

            return results;
        }
        #endregion
        
        #region ServerReportedDownTimestamp

        /// <summary>
        /// The down state is held as a timestamp. DateTime.MinValue means up, and setting true
        /// stores the current local time, overwriting any earlier time.
        /// </summary>
        bool ServerDown
        {
            get
            {
                return _serverReportedDownTimestamp != DateTime.MinValue;
            }
            set
            {
                _serverReportedDownTimestamp = value? DateTime.Now: DateTime.MinValue;
            }
        }
        #endregion
    }
}
