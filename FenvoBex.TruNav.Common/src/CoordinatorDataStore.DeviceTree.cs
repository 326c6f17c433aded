/*
 * Caches and maintains the coordinator's in-memory tree of devices, encoders, panoramic cameras
 * and their cameras, and turns stored diagnostic records into display objects. The Devices list is
 * built lazily from the DataStore Device table and refreshed in place, so callers holding device
 * references see updated values rather than new instances. Refresh walks each Device row, builds a
 * fresh object, then either adds it or copies its values onto the known instance; encoders and
 * panoramic cameras are attached under their parent device. Access to the DataStore tables is
 * serialized by locking the DataStore object, and a refresh must run after the data adapter has
 * repopulated those tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        #region DIAGNOSTICS

        #region Helper methods

        /// <summary>
        /// Returns truncated text if the source text length goes beyond the max length otherwise as-is text
        /// </summary>
        /// <param name="text">Source text</param>
        /// <param name="maxLength">Maximum length</param>
        /// <returns></returns>
        private string GetTruncatedString(string text, int maxLength)
        {
            // Null and empty input are returned unchanged, so a null never reaches the Length
            // check below.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // maxLength is expected to be zero or more; with a negative value and non-empty text
            // the Substring call below would throw ArgumentOutOfRangeException.
            if (text.Length <= maxLength)
            {
                return text;
            }
            else
            {
                // Keeps the first maxLength characters, e.g. "ABCDEFG" with maxLength 4 gives
                // "ABCD".
                return text.Substring(0, maxLength);
            }
        }

        #endregion Helper methods

        /// <summary>
        /// Returns device diagnostics based on the given diagnostics record
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private DeviceDiagnostics DeviceDiagnosticsGet(DataStore.DiagnosticRow row)
        {
            // Builds a DeviceDiagnostics from one Diagnostic row, mapping every nullable column to
            // an empty string or zero so callers never receive DBNull.
            DeviceDiagnostics info = new DeviceDiagnostics();
            info.Id = row.DeviceId;
            info.Device = this.GetDevice(info.Id);
            // A diagnostic row whose device is not in the Devices tree (top level, encoders,
            // panoramic cameras or access panels, per GetDevice) yields null rather than a partial
            // object.
            if (info.Device == null)
                return null;
            info.DeviceTitle = info.Device.Title;

            info.IsDeviceConnected = row.ConnectedStatus;
            // Each nullable column is tested with its typed Is...Null method first, because the
            // typed getter would throw on DBNull.
            info.HostName = (!row.IsHostNameNull()) ? row.HostName : string.Empty;
            info.IpAddress = (!row.IsIPAddressNull()) ? row.IPAddress : string.Empty;
            info.SubnetMask = (!row.IsSubnetMaskNull()) ? row.SubnetMask : string.Empty;
            info.Gateway = (!row.IsGatewayNull()) ?  row.Gateway : string.Empty;
            info.MacAddress = (!row.IsMACAddressNull()) ? row.MACAddress : string.Empty;
            info.NicName = (!row.IsNicNameNull()) ? row.NicName : string.Empty;
            info.NicType = (!row.IsNicTypeNull()) ? row.NicType : string.Empty;
            info.EquipmentName = (!row.IsEquipmentNameNull()) ? row.EquipmentName : string.Empty;
            info.ModelName = (!row.IsModelNameNull()) ? row.ModelName : string.Empty;
            info.SerialNumber = (!row.IsSerialNumberNull()) ? row.SerialNumber : string.Empty;
            info.HardwareRevision = (!row.IsEquipmentHardwareRevisionNull())? row.EquipmentHardwareRevision : string.Empty;
            info.FirmwareVersion = (!row.IsSWVersionNull()) ? row.SWVersion : string.Empty;
            info.BuildDate = (!row.IsEquipmentBuildTimeNull()) ? row.EquipmentBuildTime : string.Empty;
            info.DeviceDateTime = (!row.IsCurrentTimeNull())? row.CurrentTime : string.Empty;
            info.MemorySize = (!row.IsEquipmentMemorySizeNull()) ? row.EquipmentMemorySize : string.Empty;
            info.MemorySize = (!row.IsEquipmentMemorySizeNull()) ? row.EquipmentMemorySize : string.Empty;
            // Count columns fall back to 0 instead of an empty string because the target
            // properties are numeric.
            info.NumberOfCpus = (!row.IsCpuCountNull()) ? row.CpuCount : 0;
            info.NumberOfPowerSupplies = (!row.IsPowerSupplyCountNull())? row.PowerSupplyCount :0;
            // The record's stamp time, formatted with the current culture, serves both as the
            // diagnostic time and, further down, as the last polling time.
            info.DiagnosticDateTime = row._RlmDateTime.ToString();
            // DeviceResponded is true only for a ConnectedStatus of exactly 1; any other value
            // gives false.
            info.DeviceResponded = (row.ConnectedStatus == 1) ? true : false;
            info.PowerOnDuration = (!row.IsPowerOnDurationNull()) ? row.PowerOnDuration : string.Empty;
            info.FanStatus = (!row.IsFanStatusNull())? row.FanStatus : string.Empty;
            info.DeviceTemperatureCelsius = (!row.IsSystemTemperatureCelsiusNull())? row.SystemTemperatureCelsius : string.Empty;
            info.DeviceTemperatureFahrenheit = (!row.IsSystemTemperatureFahrenheitNull())? row.SystemTemperatureFahrenheit : string.Empty;
            info.HddStatus = (!row.IsDiskHealthNull()) ? row.DiskHealth : string.Empty;
            info.HddTemperatureCelsius = (!row.IsDiskTemperaturesCelsiusNull())? row.DiskTemperaturesCelsius : string.Empty;
            info.HddTemperatureFahrenheit = (!row.IsDiskTemperaturesFahrenheitNull())? row.DiskTemperaturesFahrenheit : string.Empty;
            info.HddCapacityGb = (!row.IsDiskCapacityNull())? row.DiskCapacity : string.Empty;
            info.RunningVoltages = (!row.IsVoltagesNull()) ? row.Voltages : string.Empty;
            info.TotalDeviceHealth = (!row.IsSystemHealthNull())? row.SystemHealth :string.Empty;
            info.CurrentClientConnections = (!row.IsNoOfConnectionsNull())? row.NoOfConnections : string.Empty;
            info.CamerasInVideoLoss = (!row.IsCurrentVideoLossMapNull())? row.CurrentVideoLossMap : string.Empty;
            info.CamerasInAlarm = (!row.IsCurrentAlarmMapNull())? row.CurrentAlarmMap : string.Empty;
            info.FirstRecordedVideo = (!row.IsRecordStartTimeNull())? row.RecordStartTime : string.Empty;
            info.LastRecordedVideo = (!row.IsRecordEndTimeNull())? row.RecordEndTime : string.Empty;
            info.RecordingTimeLeft = (!row.IsRecordTimeLeftNull())? row.RecordTimeLeft : string.Empty;
            info.VideoStoredInDays = (!row.IsNoOfDaysStoredNull())? row.NoOfDaysStored.ToString() : string.Empty;
            // Hours are derived from whole stored days, e.g. NoOfDaysStored 3 gives "3" days and
            // "72" hours.
            info.VideoStoredInHours = (!row.IsNoOfDaysStoredNull()) ? ( row.NoOfDaysStored * 24).ToString() : string.Empty;
            TimeSpan recordDuration;
            // The RecordDuration fallback is used only when NoOfDaysStored is null, so both
            // storage strings are still empty, and only if the text parses as a TimeSpan.
            if (string.IsNullOrEmpty(info.VideoStoredInHours) && !row.IsRecordDurationNull() && TimeSpan.TryParse(row.RecordDuration, out recordDuration))
            {
                // Formats with at most one decimal, e.g. a duration of "1.12:00:00" gives "1.5"
                // days and "36" hours.
                info.VideoStoredInDays = string.Format("{0:0.#}", recordDuration.TotalDays);
                info.VideoStoredInHours = string.Format("{0:0.#}", recordDuration.TotalHours);
            }
            // ArchiveStatus is converted with ToString, so whatever numeric or enum value it holds
            // is shown as text.
            info.DeviceExportStatus = (!row.IsArchiveStatusNull())? row.ArchiveStatus.ToString() : string.Empty;
            info.LastPolling = row._RlmDateTime.ToString();
            info.LogicalDiskCount = (!row.IsLogicalDiskCountNull()) ? row.LogicalDiskCount : 0;
            info.LogicalDiskVolumeNames = (!row.IsLdVolumeNamesNull()) ? row.LdVolumeNames : string.Empty;
            info.LogicalDiskDeviceNames = (!row.IsLdDeviceNamesNull()) ? row.LdDeviceNames : string.Empty;
            info.LogicalDiskNumbers = (!row.IsLdDiskNumbersNull()) ? row.LdDiskNumbers : string.Empty;
            info.LogicalDiskSerialNumbers = (!row.IsLdSerialNumbersNull()) ? row.LdSerialNumbers : string.Empty;
            info.LogicalDiskTotalSpace = (!row.IsLdTotalSpacesNull()) ? row.LdTotalSpaces : string.Empty;
            info.LogicalDiskFreeSpace = (!row.IsLdFreeSpacesNull()) ? row.LdFreeSpaces : string.Empty;
            info.PhysicalDiskCount = (!row.IsPhysicalDiskCountNull()) ? row.PhysicalDiskCount : 0;
            info.PhysicalDiskModelNames = (!row.IsPdModelNamesNull()) ? row.PdModelNames : string.Empty;
            info.PhysicalDiskPartitionCount = (!row.IsPdPartitionCountsNull()) ? row.PdPartitionCounts : string.Empty;
            info.PhysicalDiskSizes = (!row.IsPdDiskSizesNull()) ? row.PdDiskSizes : string.Empty;
            info.RecordingStatus = (!row.IsRecordStatusNull()) ? row.RecordStatus : string.Empty;

            return info;
        }

        /// <summary>
        /// Returns a string equivalent for the disk health value.
        /// </summary>
        /// <param name="diskHealth">Disk health</param>
        /// <returns></returns>
        public string GetStringDiskHealth(string diskHealth)
        {
            // Splits a comma separated list, dropping empty entries, so "0,,2," yields two parts.
            string[] diskHelathParts = diskHealth.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (diskHelathParts.Length == 0)
            {
                return diskHealth;
            }

            //string contains alphabetical report that can be shown as-is
            if (diskHelathParts[0].IndexOfAny("0123456789".ToCharArray()) < 0)
            {
                // A first part with no digit at all is taken as a text report and the whole input
                // is returned untouched, even if later parts are numeric.
                return diskHealth;
            }

            // Each numeric part is cast to Hal.DiskStatus and appended as the enum's text form,
            // followed by a comma.
            StringBuilder diskHealthBuilder = new StringBuilder();
            foreach (string diskHealthPart in diskHelathParts)
            {
                int diskHealthValue = -1;
                if (Int32.TryParse(diskHealthPart, out diskHealthValue))
                {
                    // Parts that do not parse as integers are skipped silently, so "1,x,3"
                    // produces two entries.
                    diskHealthBuilder.AppendFormat("{0},", (Hal.DiskStatus)diskHealthValue);
                }
            }

            // The trailing comma left by the loop is trimmed; if nothing parsed the result is an
            // empty string.
            return diskHealthBuilder.ToString().TrimEnd(new char[]{ ','});
        }
        /// <summary>
        /// Converts a comma separated list of Celsius disk temperatures into a comma separated
        /// Fahrenheit list, skipping parts that are not integers.
        /// </summary>
        public string GetDiskTemperatureFahrenheit(string diskTemC)
        {
            StringBuilder tempFahrenheitBuilder = new StringBuilder();
            string[] tempInCelciusParts = diskTemC.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string tempInCelciusPart in tempInCelciusParts)
            {
                int tempInCelcius = -1;
                if (Int32.TryParse(tempInCelciusPart, out tempInCelcius))
                {
                    // Uses integer arithmetic, so fractions are dropped: 40 gives 360 / 5 + 32 =
                    // 104, and 37 gives 333 / 5 = 66, plus 32, giving 98.
                    tempFahrenheitBuilder.AppendFormat("{0},", (tempInCelcius * 9 / 5) + 32);
                }
            }

            // Removes the final separator, e.g. "40,abc,25" becomes "104,77"; input with no valid
            // numbers returns an empty string.
            return tempFahrenheitBuilder.ToString().TrimEnd(new[] { ',' });
        }

        /// <summary>
        /// Inserts the given device diagnostics into the diagnostics table
        /// </summary>
        public void DiagnosticsAdd(Hal.DeviceDiagnostics diagnostics)
        {
            // The lock keeps row creation, the insert and AcceptChanges together so another thread
            // using the Diagnostic table cannot interleave.
            lock (this.DataStore)
            {
                DataStore.DiagnosticRow row = CreateDiagnosticsRow(diagnostics);
                // Stamps the row with the local time and current user; DeviceDiagnosticsGet later
                // reads this stamp as the diagnostic and polling time.
                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = this.UserName;
                // The data adapter writes the row and returns its new identifier, which is copied
                // back onto the caller's diagnostics object.
                diagnostics.Id = this.DataAdapter.DiagnosticsAdd(row);
                // AcceptChanges marks the cached Diagnostic rows as unchanged so they are not seen
                // as pending edits.
                DataStore.Diagnostic.AcceptChanges();
            }
        }

        /// <summary>
        /// Delete diagnostics records from the database that are older than the number of days passed in by the daysToKeepRecords parameter
        /// </summary>
        public void DiagnosticsPurge(int daysToKeepRecords)
        {
            // Deletion is done by the data adapter; the cached Diagnostic table is not cleared
            // here, which ClearCache handles separately.
            this.DataAdapter.DiagnosticsPurge(daysToKeepRecords);
        }

        /// <summary>
        /// Clears the contents of the cached diagnostics data table
        /// </summary>
        public void ClearCache()
        {
            lock (this.DataStore)
            {
                // Empties only the cached Diagnostic table in memory, under the same lock that
                // DiagnosticsAdd uses.
                DataStore.Diagnostic.Clear();
            }
        }
        #endregion DIAGNOSTICS

        #region DEVICES CAMERAS SCREENS

        /// <summary>
        /// Returns the list of devices read from the database
        /// </summary>
        public List<Hal.Device> Devices
        {
            get
            {
                try
                {
                    // The list is built on first access; _devices is assigned before
                    // DeviceRefreshList runs, so nested reads of Devices during the build see this
                    // new empty list instead of starting another build.
                    if (_devices == null)
                    {
                        _devices = new List<Hal.Device>();
                        // Fills the list from the rows already loaded in the DataStore Device
                        // table; it does not query the database itself.
                        DeviceRefreshList(_devices);
                    }
                    return _devices;
                }
                catch (Exception ex)
                {
                    // Resetting the cache means the next access retries the whole build instead of
                    // returning a half-filled list.
                    _devices = null;
                    throw new Exception(String.Format("Couldn't retrieve Devices from database. Details: {0}", ex.Message), ex);
                }
            }
        }

        #region Helper methods

        /// <summary>
        /// Brings the given list in line with the Device table: first drops objects whose rows are
        /// gone, then refreshes or adds one object per row.
        /// </summary>
        void DeviceRefreshList(List<Hal.Device> list)
        {
            lock (this.DataStore)
            {
                // Orphans are removed before refreshing so that stale devices are not matched or
                // copied onto during the loop below.
                DeviceDeleteOrphanedDtos();

                // for now, we just refresh the data on the existing object instances
                foreach (DataStore.DeviceRow row in this.DataStore.Device.Rows)
                    DeviceRefresh(list, row);
            }
        }

        void DeviceDeleteOrphanedDtos()
        {
            // Iterates a copy because DeviceDeleteOrphanedDto may remove entries from Devices, and
            // changing a List during foreach throws InvalidOperationException.
            foreach (Hal.Device device in this.Devices.ToArray())
                DeviceDeleteOrphanedDto(device);
        }

        /// <summary>
        /// A top-level device with no Device row is removed along with everything under it;
        /// otherwise only its encoders and panoramic cameras lacking rows are removed.
        /// </summary>
        void DeviceDeleteOrphanedDto(Hal.Device device)
        {
            if (GetDeviceRow(device.Id) == null)
            {
                this.Devices.Remove(device);
            }
            else
            {
                // ToArray copies let the loop remove from Encoders and PanoramicCameras while
                // iterating.
                foreach (Hal.Encoder encoder in device.Encoders.ToArray())
                {
                    if (GetDeviceRow(encoder.Id) == null)
                        device.Encoders.Remove(encoder);
                }

                foreach (Hal.CameraPanoramic cameraPanoramic in device.PanoramicCameras.ToArray())
                {
                    if (GetDeviceRow(cameraPanoramic.Id) == null)
                        device.PanoramicCameras.Remove(cameraPanoramic);
                }
            }
        }

        /// <summary>
        /// Builds a new object for the row, then either merges it into an existing instance or
        /// attaches it, depending on its kind.
        /// </summary>
        private void DeviceRefresh(List<Hal.Device> list, DataStore.DeviceRow row)
        {
            // for our device
            Hal.Device device = DeviceCreate(row);

            // retrieve this device's cameras from the cameras table
            List<Hal.Camera> cameras = CamerasCreate(device);
            // The fresh device gets its cameras from the camera table before being compared, so
            // DeviceCamerasCopy has a full camera set to sync from.
            device.Cameras.AddRange(cameras);

            // check to see if this device is an encoder
            if (device is Hal.Encoder)
                EncoderRefresh(device as Hal.Encoder);
            else if (device is Hal.CameraPanoramic)
                PanoramicCameraRefresh(device as Hal.CameraPanoramic);
            else
                RecorderRefresh(list, device);
        }

        /// <summary>
        /// Handles plain devices: an existing instance with the same Id receives the new values,
        /// otherwise the new object is appended to the list.
        /// </summary>
        private void RecorderRefresh(List<Hal.Device> list, Hal.Device device)
        {
            // do we have our device in our device list?
            if (ContainsDevice(device.Id))
            {
                // ContainsDevice searches only the top-level list, and GetDevice then returns that
                // same top-level instance.
                Hal.Device knownDevice = GetDevice(device.Id);

                // if so, update it
                this.DevicePropertiesCopy(device, knownDevice);
            }
            else
            {
                // New devices are added to the list being refreshed, which may differ from the
                // Devices property when called with another list.
                list.Add(device);
            }
        }

        /// <summary>
        /// Encoders are stored under their parent device's Encoders list, never in the top-level
        /// list.
        /// </summary>
        private void EncoderRefresh(Hal.Encoder encoder)
        {
            // ParentDevice is resolved in DeviceCreate through GetDevice, so an encoder whose
            // parent has not been placed in the tree yet reaches this branch and is skipped with a
            // warning.
            if (encoder.ParentDevice == null)
            {
                CoordinatorLogging.LogWarning(string.Format("Encoder {0} has no parent", encoder.Title));
                return;
            }

            // do we have our device in our device list?
            if (DeviceContainsEncoder(encoder.ParentDevice, encoder))
            {
                // GetDevice also searches each device's Encoders, so this returns the existing
                // encoder instance found one level down.
                Hal.Device knownDevice = GetDevice(encoder.Id);

                // if so, update it
                this.DevicePropertiesCopy(encoder, knownDevice);
            }
            else
            {
                // A new encoder is attached to the parent object resolved by DeviceCreate, which
                // is the instance held in the Devices tree.
                encoder.ParentDevice.Encoders.Add(encoder);
            }
        }

        /// <summary>
        /// Same pattern as EncoderRefresh, but keeps panoramic cameras in the parent's
        /// PanoramicCameras list.
        /// </summary>
        private void PanoramicCameraRefresh(Hal.CameraPanoramic panoramicCamera)
        {
            if (panoramicCamera.ParentDevice == null)
            {
                CoordinatorLogging.LogWarning(string.Format("Panoramic camera {0} has no parent", panoramicCamera.Title));
                return;
            }

            // do we have our device in our device list?
            if (DeviceContainsPanoramicCamera(panoramicCamera.ParentDevice, panoramicCamera))
            {
                Hal.Device knownDevice = GetDevice(panoramicCamera.Id);

                // if so, update it
                this.DevicePropertiesCopy(panoramicCamera, knownDevice);
            }
            else
            {
                // Attaches a panoramic camera not yet known under its parent device.
                panoramicCamera.ParentDevice.PanoramicCameras.Add(panoramicCamera);
            }
        }

        /// <summary>
        /// Matches by Id only, so a freshly created encoder object is recognized as the same one
        /// already attached.
        /// </summary>
        private bool DeviceContainsEncoder(Hal.Device device, Hal.Encoder encoder)
        {
            foreach (Hal.Encoder encoder1 in device.Encoders)
            {
                if (encoder1.Id == encoder.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches by Id only, looking at the direct PanoramicCameras of the given device.
        /// </summary>
        private bool DeviceContainsPanoramicCamera(Hal.Device device, Hal.CameraPanoramic camera)
        {
            foreach (Hal.CameraPanoramic camera1 in device.PanoramicCameras)
            {
                if (camera1.Id == camera.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the properties of the "from" device onto the "to" device
        /// </summary>
        /// <param name="fromDevice"></param>
        /// <param name="toDevice"></param>
        private void DevicePropertiesCopy(Hal.Device fromDevice, Hal.Device toDevice)
        {
            // Copies field by field onto the known instance so references held elsewhere stay
            // valid and see the updated values.
            toDevice.ParentFolderId = fromDevice.ParentFolderId;
            toDevice.Title = fromDevice.Title;
            toDevice.Type = fromDevice.Type;
            toDevice.Address = fromDevice.Address;
            toDevice.Port = fromDevice.Port;
            toDevice.UserName = fromDevice.UserName;
            toDevice.Password = fromDevice.Password;
            toDevice.IsConnected = fromDevice.IsConnected;
            toDevice.Tag = fromDevice.Tag;
            // Cameras are synced last, after the scalar properties, by removing, adding and then
            // updating by Id.
            DeviceCamerasCopy(fromDevice, toDevice);
        }

        /// <summary>
        /// Copies the properties of the camera(s) of the "from" device to the camera(s) of the "to" device
        /// </summary>
        /// <param name="fromDevice"></param>
        /// <param name="toDevice"></param>
        private void DeviceCamerasCopy(Hal.Device fromDevice, Hal.Device toDevice)
        {
            // Remove orphans
            foreach (Hal.Camera toCam in toDevice.Cameras.ToArray())
            {
                // DeviceContainsCamera also looks inside fromDevice's encoders and panoramic
                // cameras, so a camera kept only there is not treated as an orphan.
                if (DeviceContainsCamera(fromDevice, toCam) == false)
                {
                    toDevice.Cameras.Remove(toCam);
                }
            }

            // Add new
            foreach (Hal.Camera fromCam in fromDevice.Cameras)
            {
                // The same nested search applies here: a camera found under one of toDevice's
                // encoders or panoramic cameras is not added to toDevice.Cameras.
                if (!DeviceContainsCamera(toDevice, fromCam))
                {
                    toDevice.Cameras.Add(fromCam);
                }
            }

            // Update the others
            if (fromDevice.Cameras.Count > toDevice.Cameras.Count)
                throw new Exception(string.Format("Camera count mismatch (FromDevice.Cameras={0}, ToDevice.Cameras={1}) on device [{2}])", fromDevice.Cameras.Count, toDevice.Cameras.Count, fromDevice.Title));
            // Because of that nested match, toDevice can still hold fewer direct cameras than
            // fromDevice, which the check above reports as a count mismatch.
            for (int i = 0; i < toDevice.Cameras.Count; i++)
            {
                Hal.Camera toCam = toDevice.Cameras[i];
                // The source values come from a camera built out of the Camera table row with this
                // Id, not from fromDevice.Cameras directly.
                Hal.Camera fromCam = GetCameraWithId(fromDevice, toCam.Id);

                // it can happen that a camera we are trying match
                // does not exist anymore (in case the database)
                // has not stabilized yet, so make sure we can find match
                if (fromCam != null)
                {
                    // Only Number, IsVisible and PtzEnabled are refreshed; other camera properties
                    // keep their existing values.
                    toCam.Number = fromCam.Number;
                    toCam.IsVisible = fromCam.IsVisible;
                    toCam.PtzEnabled = fromCam.PtzEnabled;
                }
            }
        }

        /// <summary>
        /// Returns the camera in a device with the specified cameraId
        /// </summary>
        /// <param name="device"></param>
        /// <param name="cameraId"></param>
        /// <returns></returns>
        public Hal.Camera GetCameraWithId(Hal.Device device, int cameraId)
        {
            // Filters the cached Camera table by id, e.g. cameraId 7 gives the filter
            // "CameraId=7".
            DataStore.CameraRow[] rows = this.DataStore.Camera.Select(string.Format("CameraId={0}", cameraId)) as DataStore.CameraRow[];
            if (rows.Length == 0)
            {
                return null;
            }

            // Only the first matching row is used, and the camera object is built for the given
            // device by CameraGet.
            return CameraGet(device, rows[0]);
        }

        /// <summary>
        /// Searches the device's own cameras first, then recursively through its encoders and
        /// panoramic cameras, matching by camera Id.
        /// </summary>
        public bool DeviceContainsCamera(Hal.Device device, Hal.Camera camera)
        {
            foreach (Hal.Camera camera1 in device.Cameras)
            {
                if (camera1.Id == camera.Id)
                {
                    return true;
                }
            }

            //iterate through encoders
            foreach (Hal.Encoder encoder in device.Encoders)
            {
                // Recursion goes into each encoder's Cameras and also into that encoder's own
                // Encoders and PanoramicCameras lists.
                if (DeviceContainsCamera(encoder, camera) == true)
                {
                    return true;
                }
            }

            //iterate through panoramic cameras
            foreach (Hal.CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                if (DeviceContainsCamera(panoramicCamera, camera) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks only top-level entries of Devices, so an encoder or panoramic camera Id returns
        /// false here even though GetDevice would find it.
        /// </summary>
        public bool ContainsDevice(int deviceId)
        {
            foreach (Hal.Device info in Devices)
            {
                if (info.Id == deviceId)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion // Helper methods

        #region DEVICES
        /// <summary>
        /// Returns top-level devices whose folder matches; nested encoders and panoramic cameras
        /// are never included.
        /// </summary>
        public List<Hal.Device> DevicesGetInFolder(DeviceFolder parentFolder)
        {
            // A null folder maps to -1, the value DeviceCreate gives devices with no folder, so
            // null selects devices at the root.
            int parentFolderId = (parentFolder == null) ? -1 : parentFolder.Id;
            List<Hal.Device> children = new List<Hal.Device>();
            foreach (Hal.Device device in this.Devices)
            {
                if (device.ParentFolderId == parentFolderId)
                {
                    children.Add(device);
                }
            }
            return children;
        }

        /// <summary>
        /// Populates information about existing devices and cameras
        /// </summary>
        public void DevicesAndCamerasPopulate()
        {
            //Nobody is logged in so there would be no devices/cameras/etc. to respond to anyway
            if (this.CurrentUser == null)
            {
                return;
            }

            // Dropping the cache makes the next Devices access build brand-new objects, unlike
            // FoldersDevicesAndCamerasRefresh which updates existing ones.
            _devices = null; //Force re-read of device list if Devices property is called
            this.DataAdapter.DevicesAndCamerasPopulate(this.CurrentUser.Id);
            // The device folders are refreshed against the repopulated tables; the device list
            // itself is rebuilt lazily on demand.
            this.DeviceFoldersRefreshList(this.DeviceFolders);
        }

        /// <summary>
        /// Determines whether device table contains a specific device
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        private bool DeviceTableContains(int deviceId)
        {
            // True when a Device row with this Id exists in the cached table; -1 always gives
            // false because GetDeviceRow short-circuits it.
            return (this.GetDeviceRow(deviceId) != null);
        }

        /// <summary>
        /// Reloads the tables for the current user and refreshes devices and folders in place, then
        /// re-applies permissions; does nothing if no user is logged in.
        /// </summary>
        public void FoldersDevicesAndCamerasRefresh()
        {
            //Nobody is logged in so there would be no devices/cameras/etc. to respond to anyway
            if (this.CurrentUser == null)
            {
                return;
            }
            try
            {
                // The flag is raised around the reload so other code can tell that devices and
                // cameras are being repopulated.
                this.PopulatingDevicesAndCameras = true;
                this.DataAdapter.DevicesAndCamerasPopulate(this.CurrentUser.Id);
                // Refreshes the existing Devices instances against the newly loaded rows rather
                // than discarding them.
                this.DeviceRefreshList(this.Devices);
                this.DeviceFoldersRefreshList(this.DeviceFolders);

                //Apply device permissions to all folders and all devices in all folders.
                CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            }
            finally
            {
                // The finally block clears the flag even when populating, refreshing or applying
                // permissions throws.
                this.PopulatingDevicesAndCameras = false; //This must ALWAYS be done on exit of this method
            }
        }

        /// <summary>
        /// Remove devices from our list that do not correspond to database device records
        /// (in other words should be considered as deleted)
        /// </summary>
        /// <param name="newDevices"></param>
        private void RemoveDeletedDevicesAndCameras(List<Hal.Device> newDevices)
        {
            // Iterates a copy of the incoming list because this.Devices may be the same list and
            // is modified inside the loop.
            foreach (Hal.Device device in newDevices.ToArray())
            {
                if (!this.DeviceTableContains(device.Id))
                {
                    // Removal targets this.Devices even though the candidates come from
                    // newDevices.
                    this.Devices.Remove(device);
                }
            }
        }

        /// <summary>
        /// Update edited information on the devices and camera lists
        /// </summary>
        /// <param name="newDevices"></param>
        private void UpdateEditedDevicesAndCameras(List<Hal.Device> newDevices)
        {
            // Applies edits from each freshly read device to the matching known instance, one
            // device at a time.
            foreach (Hal.Device newDevice in newDevices)
            {
                this.UpdateEditedDeviceAndCamera(newDevice);
            }
        }

        /// <summary>
        /// Update edited cameras and devices given a new device object which includes
        /// new values for the edit fields
        /// </summary>
        /// <param name="newDevice"></param>
        private void UpdateEditedDeviceAndCamera(Hal.Device newDevice)
        {
            //Reload any edited devices
            if (this.ContainsDevice(newDevice.Id))
            {
                // GetDevice may still return null if the lists changed between the two calls,
                // hence the extra check.
                Hal.Device knownDevice = this.GetDevice(newDevice.Id);
                if (knownDevice != null)
                {
                    // Only the title and folder are copied at device level; other device
                    // properties are left as they were.
                    knownDevice.Title = newDevice.Title;
                    knownDevice.ParentFolderId = newDevice.ParentFolderId;

                    //Remove deleted cameras given new device object
                    this.RemoveDeletedCameras(knownDevice, newDevice);

                    //Add new cameras given new device object
                    this.AddNewCameras(knownDevice, newDevice);

                    //Reload any edited cameras
                    this.UpdateEditedCameras(knownDevice, newDevice);
                }
            }
        }

        /// <summary>
        /// Drops cameras from the known device that no longer appear, by Id, on the new device.
        /// </summary>
        private void RemoveDeletedCameras(Hal.Device knownDevice, Hal.Device newDevice)
        {
            //Remove deleted cameras
            foreach (Hal.Camera knownCamera in knownDevice.Cameras.ToArray())
            {
                if (!ContainsCamera(newDevice.Cameras, knownCamera))
                {
                    knownDevice.Cameras.Remove(knownCamera);
                }
            }
        }

        /// <summary>
        /// Adds the new device's camera objects that are not yet present by Id; these instances are
        /// shared, not cloned.
        /// </summary>
        private void AddNewCameras(Hal.Device knownDevice, Hal.Device newDevice)
        {
            //Add new cameras
            foreach (Hal.Camera newCamera in newDevice.Cameras)
            {
                if (!ContainsCamera(knownDevice.Cameras, newCamera))
                {
                    knownDevice.Cameras.Add(newCamera);
                }
            }
        }

        /// <summary>
        /// Cameras are matched by Id to decide whether to update, but the instance to update is
        /// then fetched by camera Number on the known device.
        /// </summary>
        private void UpdateEditedCameras(Hal.Device knownDevice, Hal.Device newDevice)
        {
            foreach (Hal.Camera camera in newDevice.Cameras)
            {
                if (this.ContainsCamera(knownDevice.Cameras, camera))
                {
                    // If no camera with that Number is found, the edit for this camera is skipped.
                    Hal.Camera knownCamera = this.CameraGetByNumber(camera.Number, knownDevice);
                    if (knownCamera != null)
                    {
                        knownCamera.Title = camera.Title;
                        knownCamera.PtzEnabled = camera.PtzEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Id based membership test over a flat camera list; unlike DeviceContainsCamera it does
        /// not descend into encoders.
        /// </summary>
        private bool ContainsCamera(List<Hal.Camera> list, Hal.Camera camera)
        {
            foreach (Hal.Camera camera1 in list)
            {
                if (camera1.Id == camera.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Id based membership test over a given device list, looking at top-level entries only.
        /// </summary>
        private bool ContainsDevice(List<Hal.Device> list, Hal.Device device)
        {
            foreach (Hal.Device device1 in list)
            {
                if (device1.Id == device.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lists devices to show directly under a folder; encoders are excluded because they appear
        /// under their parent device instead.
        /// </summary>
        public List<Hal.Device> DeviceGetChildren(DeviceFolder parentFolder)
        {
            List<Hal.Device> children = new List<Hal.Device>();
            if (parentFolder == null)
            {
                foreach (Hal.Device device in Devices)
                {
                    // Any negative ParentFolderId counts as root here, while DevicesGetInFolder
                    // matches only -1.
                    if (device.ParentFolderId < 0 && !(device is Hal.Encoder))
                    {
                        children.Add(device);
                    }
                }
            }
            else
            {
                foreach (Hal.Device device in Devices)
                {
                    if (device.ParentFolderId == parentFolder.Id && !(device is Hal.Encoder))
                    {
                        children.Add(device);
                    }
                }
            }
            return children;
        }
        /// <summary>
        /// Returns the encoders belonging to a device, found among the top-level Devices entries by
        /// comparing parent Ids.
        /// </summary>
        public List<Hal.Device> DeviceGetChildren(Hal.Device parentDevice)
        {
            List<Hal.Device> children = new List<Hal.Device>();
            {
                foreach (Hal.Device device in Devices)
                {
                    Hal.Encoder encoder = device as Hal.Encoder;
                    // Only entries of the top-level list are checked, so encoders kept solely in a
                    // parent's Encoders list are not returned here.
                    if (encoder != null && encoder.ParentDevice.Id == parentDevice.Id)
                    {
                        children.Add(device);
                    }
                }
            }
            return children;
        }

        /// <summary>
        /// Returns the device specified by the specified deviceId.  If the device
        /// is not found, null is returned.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public Hal.Device GetDevice(int deviceId)
        {
            // Looks through each top-level device, then its encoders and panoramic cameras one
            // level down, and finally the access control panels.
            foreach (Hal.Device contentInfo in Devices)
            {
                if (contentInfo.Id == deviceId)
                {
                    return contentInfo;
                }

                // The Count checks only skip empty lists; the loops would have the same result
                // without them.
                if (contentInfo.Encoders.Count > 0)
                {
                    foreach (Hal.Encoder encoder in contentInfo.Encoders)
                    {
                        if (encoder.Id == deviceId)
                        {
                            return encoder;
                        }
                    }
                }

                if (contentInfo.PanoramicCameras.Count > 0)
                {
                    foreach (Hal.CameraPanoramic panoramicCamera in contentInfo.PanoramicCameras)
                    {
                        if (panoramicCamera.Id == deviceId)
                        {
                            return panoramicCamera;
                        }
                    }
                }
            }

            // Access control panels are not kept in Devices, so a match builds a new object on
            // every call and changes to it are not kept.
            foreach (AccessControlPanel accessPanel in this.AccessControlPanels)
            {
                if (accessPanel.Id == deviceId)
                {
                    //Return a skeleton device with only the bare minimum information
                    return new Hal.Device() { Id = accessPanel.Id, Address = accessPanel.Address,  IsConnected = accessPanel.IsOnline };
                }
            }

            // Null means the Id matched no device, nested device or access panel.
            return null;
        }

        /// <summary>
        /// Finds a device with the given addess or macAddress returns null if there are no matches
        /// </summary>
        /// <param name="address"></param>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        public Hal.Device GetDeviceByAddressOrMacAddress(string address, string macAddress)
        {
            //Ensure the Devices list is populated
            if (this.Devices.Count == 0)
            {
                // An empty list triggers a full reload for the current user; with no user logged
                // in the refresh returns early and the search still runs on the empty list.
                this.FoldersDevicesAndCamerasRefresh();
            }

            foreach (Hal.Device device in this.Devices)
            {
                // The length check stops an empty macAddress from matching devices whose
                // MacAddress was stored as empty, as DeviceCreate sets it when the column is null.
                if (device.Address == address || (device.MacAddress == macAddress && macAddress.Length > 0))
                {
                    return device;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a device record for the given device by id
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public DataStore.DeviceRow GetDeviceRow(int deviceId)
        {
            lock (this.DataStore)
            {
                // -1 is the Id used when a device has no record, so no query is run for it.
                if (deviceId == -1)
                {
                    return null;
                }

                // Filters the cached Device table with an expression such as "DeviceId=42", under
                // the lock so the table is not modified during the search.
                DataRow[] rows = this.DataStore.Device.Select("DeviceId=" + deviceId);
                if (rows == null)
                {
                    return null;
                }

                if (rows.Length == 0)
                {
                    return null;
                }

                // Ids are expected to be unique, so only the first matching row is returned.
                return rows[0] as DataStore.DeviceRow;
            }
        }

        /// <summary>
        /// Returns the connected status of the device from the device table given by the device id
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool GetConnectedStatus(int deviceId)
        {
            // A device with no row is reported as not connected rather than raising an error.
            DataStore.DeviceRow deviceRow = this.GetDeviceRow(deviceId);
            if (deviceRow == null)
            {
                return false;
            }

            // Only an _Active value of exactly 1 counts as connected.
            if (deviceRow._Active != 1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Used for GUI logic to determine if a device user can select functionality based on a boolean setting
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool GetVerifiedStatus(int deviceId)
        {
            // Returns the stored IsVerified flag, or false when the device has no row.
            DataStore.DeviceRow deviceRow = this.GetDeviceRow(deviceId);
            if (deviceRow == null)
            {
                return false;
            }
            return deviceRow.IsVerified;
        }

        /// <summary>
        /// Adds or updates a device record (depending on whether the device is in the database or not)
        /// based on the given device object, returns the DataRow
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public DataStore.DeviceRow GetDeviceRow(Hal.Device device)
        {
            // Finds the existing row by Id or, further down, creates a detached new row that the
            // caller must add to the Device table.
            DataStore.DeviceRow row = GetDeviceRow(device.Id);
            lock (this.DataStore)
            {
                if (row == null)
                {
                    // NewDeviceRow creates a row with the table's schema but does not add it to
                    // the table.
                    row = this.DataStore.Device.NewDeviceRow();
                }
            }

            // Every call restamps the row with the current time and user, even if no field below
            // changes.
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = this.UserName;
            row.ChannelCount = device.CamerasFoundInDevice;
            row.ConnectionStreamingTypeCode = device.StreamingProtocol.ToString();
            DeviceInfo info = device.Tag as DeviceInfo;
            if (info != null)
            {
                row.ContactCity = info.Contact.City;
                row.ContactName = info.Contact.Name;
                row.ContactPhone = info.Contact.Phone;
                row.ContactPostalCode = info.Contact.PostalCode;
                row.ContactRegion_Country = info.Contact.Country;
                row.ContactState_Province = info.Contact.StateOrProvince;
                row.ContactStreet = info.Contact.Street;
                row.Notes = info.Notes;
                // Panoramic cameras are always marked verified; other devices take the flag from
                // their DeviceInfo.
                row.IsVerified = device is Hal.CameraPanoramic || (device.Tag as DeviceInfo).IsVerified;
                // With DeviceInfo present the row is active only if the device is connected and
                // verified, e.g. connected but unverified stores 0.
                row._Active = Convert.ToByte(device.IsConnected && info.IsVerified);
            }
            else
            {
                // Without DeviceInfo the active flag follows connection alone, and only encoders
                // and panoramic cameras are marked verified.
                row._Active = Convert.ToByte(device.IsConnected);
                row.IsVerified = device is Hal.CameraPanoramic || device is Hal.Encoder;
            }
            row.DeviceAddress = device.Address;
            // The firmware code is limited to the shorter of its own length and UsersKey
            // characters.
            row.DeviceFirmwareCode = device.FirmwareVersion.Substring(0, device.FirmwareVersion.Length >= UsersKey ? UsersKey : device.FirmwareVersion.Length);
            row.DeviceFirmwareDateTime = device.FirmwareDate;
            row.SerialNumber = device.SerialNumber;
            row.DeviceTypeCode = Hal.DeviceTypeConverter.GetDisplayText(device.Type);
            row.EthernetUsername = device.UserName;
            row.EtherNetPassword = device.Password;
            row.ModelName = device.Model;
            row.MacAddress = device.MacAddress;
            // A parent Id is written only for encoders and panoramic cameras; for other devices
            // the column is left as it already was.
            if (device is Hal.Encoder)
            {
                row.ParentDeviceId = (device as Hal.Encoder).ParentDevice.Id;
            }
            else if (device is Hal.CameraPanoramic)
            {
                row.ParentDeviceId = (device as Hal.CameraPanoramic).ParentDevice.Id;
            }
            row.Port = device.Port;
            row.Settings = device.Settings;
            row.Title = device.Title;
            // A negative folder Id is stored as DBNull, matching DeviceCreate which reads a null
            // folder back as -1.
            if (device.ParentFolderId >= 0)
            {
                row.DeviceFolderId = device.ParentFolderId;
            }
            else
            {
                row.SetDeviceFolderIdNull();
            }

            return row;
        }
        #endregion DEVICES

        #region DEVICES and CAMERAS lists

        /// <summary>
        /// True when the row's type code converts to the panoramic camera device type.
        /// </summary>
        private bool IsPanoramicCamera(DataStore.DeviceRow row)
        {
            return Hal.DeviceTypeConverter.GetDeviceType(row.DeviceTypeCode) == Hal.DeviceType.CameraPanoramic;
        }

        /// <summary>
        /// Returns a new device object instance based on the values in the database
        /// of the device given by the specified row.  It is up to the caller
        /// to add the device into the coordinator collection or whatever is used
        /// to manage these devices.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public Hal.Device DeviceCreate(DataStore.DeviceRow row)
        {
            // A null row yields null so callers can pass a lookup result straight in.
            if (row == null)
            {
                return null;
            }

            Hal.Device device;
            // Rows without a parent, or with a negative parent Id, become plain devices; rows with
            // a parent become a panoramic camera or an encoder by type code.
            if (row.IsParentDeviceIdNull() || row.ParentDeviceId < 0)
            {
                device = new Hal.Device();
            }
            else
            {
                // For example, a row with ParentDeviceId 12 whose type code maps to
                // CameraPanoramic becomes a CameraPanoramic; any other type code with a parent
                // becomes an Encoder.
                device = IsPanoramicCamera(row) ? new Hal.CameraPanoramic() : (Hal.Device)new Hal.Encoder();
            }
            device.Address = row.DeviceAddress;
            device.CamerasFoundInDevice = row.ChannelCount;
            device.StreamingProtocol = Hal.VideoStreamingProtocolConverter.GetVideoStreamingProtocol(row.ConnectionStreamingTypeCode);
            // Contact details, notes, verification and audit data are kept in a DeviceInfo object
            // stored in the device's Tag.
            DeviceInfo info = new DeviceInfo();
            info.ModifiedBy = row._RlmUserName;
            info.ModifiedOn = row._RlmDateTime;
            // We don't show these in the CU yet, but keeping the info here
            // for when we do show it
            info.Contact.City = row.IsContactCityNull() ? null : row.ContactCity;
            info.Contact.Name = row.IsContactNameNull() ? null : row.ContactName;
            // This line checks ContactPhone for null before the typed getter is read.
            info.Contact.Phone = row.IsContactPhoneNull() ? null : row.ContactPhone;
            info.Contact.PostalCode = row.IsContactPostalCodeNull() ? null : row.ContactPostalCode;
            info.Contact.Country = row.IsContactRegion_CountryNull() ? null : row.ContactRegion_Country;
            info.Contact.StateOrProvince = row.IsContactState_ProvinceNull() ? null : row.ContactState_Province;
            info.Contact.Street = row.IsContactStreetNull() ? null : row.ContactStreet;
            // Missing notes become an empty string while missing contact fields stay null.
            info.Notes = row.IsNotesNull() ? string.Empty : row.Notes;
            info.IsVerified = row.IsVerified;
            device.Tag = info;
            device.FirmwareVersion = row.DeviceFirmwareCode;
            device.FirmwareDate = row.DeviceFirmwareDateTime;
            device.SerialNumber = row.SerialNumber;
            // The Id is assigned before the credentials are decrypted, because Decrypt takes the
            // device Id.
            device.Id = row.DeviceId;
            device.IsConnected = Convert.ToBoolean(row._Active);
            device.Model = row.ModelName;
            device.ParentFolderId = (row.IsDeviceFolderIdNull() ? -1 : row.DeviceFolderId);
            device.Port = row.Port;
            device.Title = row.Title;
            device.Type = GetDeviceType(row);
            // Both credentials are decrypted with the device Id; GetDeviceRow writes UserName and
            // Password back to the row without calling Decrypt.
            device.UserName = Decrypt(device.Id, row.EthernetUsername);
            device.Password = Decrypt(device.Id, row.EtherNetPassword);
            device.Settings = (row.IsSettingsNull() ? string.Empty : row.Settings);
            device.MacAddress = (row.IsMacAddressNull() ? string.Empty : row.MacAddress);
            // The parent is resolved through GetDevice, which reads the Devices tree, so a parent
            // not yet in the tree gives a null ParentDevice or, if an access panel shares the Id,
            // a new skeleton object.
            if (device is Hal.Encoder)
            {
                (device as Hal.Encoder).ParentDevice = (row.IsParentDeviceIdNull() ? null : GetDevice(row.ParentDeviceId));
            }
            else if (device is Hal.CameraPanoramic)
            {
                (device as Hal.CameraPanoramic).ParentDevice = (row.IsParentDeviceIdNull() ? null : GetDevice(row.ParentDeviceId));
            }
            // The returned object is not added to any list; DeviceRefresh decides where it goes.
            return device;
        }
        #endregion DEVICES and CAMERAS lists

        #endregion DEVICES CAMERAS SCREENS
    }
}
