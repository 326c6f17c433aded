/*
 * Keeps an in-memory typed DataStore and the database, reached through DataAdapter, in step for
 * audit history, camera-check reference images, cameras, custom views and device diagnostics. Most
 * writes build or look up a typed row, send it to DataAdapter, then add, change or remove the
 * matching in-memory row, calling AcceptChanges where the row should count as unchanged. Methods
 * that touch shared tables lock on DataStore, and the nested locks are legal because Monitor locks
 * are re-entrant on one thread. Camera objects are built from rows, and rows from Camera objects,
 * with credentials passed through Decrypt and Encrypt keyed on the camera Id. Offline audit events
 * collect in a separate table, can be saved to an XML file under the machine settings folder, and
 * can be read back and sent in one batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

using FenvoBex.Hal;
using Encoder = FenvoBex.Hal.Encoder;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        #region Methods: Audit History

        /// <summary>
        /// Records one audit event in the database and in the in-memory AuditHistory table. Details
        /// are cut to 149 characters and source to 50, so a 200-character details string keeps only
        /// its first 149 characters.
        /// </summary>
        public void AuditHistoryAdd(AuditEvents auditEvent, string source, string details)
        {
            if (details.Length > 149)
            {
                details = details.Substring(0, 149);
            }

            if (source.Length > 50)
            {
                source = source.Substring(0, 50);
            }

            // The lock covers the whole build, insert and add sequence, so two threads can't
            // interleave rows while the table is being changed.
            lock (this.DataStore)
            {
                DataStore.AuditHistoryRow row = this.DataStore.AuditHistory.NewAuditHistoryRow();

                row.EventName = auditEvent.ToString();
                row.Device = source;
                row.Details = details;
                row.EventDateTime = DateTime.Now.ToLocalTime();
                row.UserName = CurrentUser.Name;
                // The database insert runs first because it returns the Id that the in-memory row
                // must carry before the row is added to the table.
                row.Id = this.DataAdapter.AuditHistoryAdd(row);

                this.DataStore.AuditHistory.AddAuditHistoryRow(row);
                // AcceptChanges marks the new row as Unchanged, so it won't be seen as a pending
                // insert later.
                this.DataStore.AuditHistory.AcceptChanges();
            }
        }

        /// <summary>
        /// The file path is built from SettingsMachine.Folder on every read, so a change to that
        /// folder is picked up the next time the path is used.
        /// </summary>
        public string OfflineAuditHistoryFilepath
        {
            get { return Path.Combine(SettingsMachine.Folder, "OfflineAuditHistory.xml"); }
        }

        /// <summary>
        /// Writes the queued offline audit rows to the XML file, then empties the in-memory offline
        /// table. If no rows are queued, nothing is written and any existing file is left as it is.
        /// </summary>
        public void SaveOfflineAuditHistory()
        {
            lock (this.DataStore)
            {
                var ds = new System.Data.DataSet();
                // Copy gives the new DataSet its own table holding schema and rows, because a
                // DataTable can belong to only one DataSet at a time.
                ds.Tables.Add(_dataStore.Tables["AuditHistoryOffline"].Copy());
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ds.WriteXml(OfflineAuditHistoryFilepath);
                    // The clear runs only after WriteXml returns, so rows are dropped from memory
                    // only once they have been written.
                    DataStore.AuditHistoryOffline.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// Loads the saved offline audit file and hands its rows to DataAdapter in one batch.
        /// Returns false when no file exists, otherwise returns whatever AuditHistoryAddOffline
        /// returns. It reads the file without holding the DataStore lock.
        /// </summary>
        public bool SendOfflineAuditHistoryToServer()
        {
            if (!File.Exists(OfflineAuditHistoryFilepath))
            {
                return false;
            }

            var ds = new System.Data.DataSet();
            // Clone copies only the table's schema. ReadXml with IgnoreSchema then loads the
            // file's data into that schema and skips any inline schema in the file.
            ds.Tables.Add(_dataStore.Tables["AuditHistoryOffline"].Clone());
            ds.ReadXml(OfflineAuditHistoryFilepath, System.Data.XmlReadMode.IgnoreSchema);
            return DataAdapter.AuditHistoryAddOffline(ds);
        }

        /// <summary>
        /// Queues an audit event in memory when it can't be written to the database. It truncates
        /// details and source to the same limits as AuditHistoryAdd. No Id is set and nothing
        /// reaches the database until SaveOfflineAuditHistory and SendOfflineAuditHistoryToServer
        /// run.
        /// </summary>
        public void AuditHistoryAddOffline(AuditEvents auditEvent, string source, string details)
        {
            if (details.Length > 149)
            {
                details = details.Substring(0, 149);
            }

            if (source.Length > 50)
            {
                source = source.Substring(0, 50);
            }

            lock (this.DataStore)
            {
                DataStore.AuditHistoryOfflineRow row = this.DataStore.AuditHistoryOffline.NewAuditHistoryOfflineRow();

                row.EventName = auditEvent.ToString();
                row.Device = source;
                row.Details = details;
                row.EventDateTime = DateTime.Now.ToLocalTime();
                row.UserName = CurrentUser.Name;

                this.DataStore.AuditHistoryOffline.AddAuditHistoryOfflineRow(row);

                this.DataStore.AuditHistoryOffline.AcceptChanges();
            }
        }

        /// <summary>
        /// Refreshes the audit history view for the given event filter and date range. The
        /// in-memory table is emptied and accepted first, so none of its earlier results are left
        /// in it when GetAuditHistoryResults runs. All of this happens under the lock.
        /// </summary>
        public void GetAuditHistoryList(bool[] filter, DateTime startDateTime, DateTime endDateTime)
        {
            lock (this.DataStore)
            {
                this.DataStore.AuditHistory.Rows.Clear();
                this.DataStore.AuditHistory.AcceptChanges();
                this.DataAdapter.GetAuditHistoryResults(filter, startDateTime, endDateTime);
            }
        }

        #endregion

        #region Methods: Camera-Check

        /// <summary>
        /// Stores a new reference image for a camera. The row is built and added in memory,
        /// accepted, and then inserted through DataAdapter, all under the DataStore lock.
        /// </summary>
        public void CameraCheckAddBitmap(Camera camera, int userId, Bitmap bmp)
        {
            lock (this.DataStore)
            {
                DataStore.CameraCheckRow row = CameraCheckRowCreate(camera, userId, bmp);
                this.DataStore.CameraCheck.AddCameraCheckRow(row);
                this.DataStore.CameraCheck.AcceptChanges();
                this.DataAdapter.CameraCheckAdd(row);
            }
        }

        /// <summary>
        /// Replaces a camera's stored reference image, or adds one when the camera has none yet.
        /// Returns false for an unsaved camera (negative Id), a null bitmap or any exception, which
        /// is logged. Returns true otherwise, including when the add path is taken.
        /// </summary>
        public bool CameraCheckUpdateBitmap(Camera camera, Bitmap bmp, int userId)
        {
            if (camera.Id < 0)
            {
                return false;
            }

            if (bmp == null)
            {
                return false;
            }

            try
            {
                lock (this.DataStore)
                {
                    DataStore.CameraCheckRow row = CameraCheckRowGet(camera.Id);
                    if (row == null)
                    {
                        // CameraCheckAddBitmap takes the same lock again. This is allowed because
                        // the current thread already holds it.
                        CameraCheckAddBitmap(camera, userId, bmp);
                        return true;
                    }

                    row.LastModifyDate = DateTime.Now;
                    row.UserId = userId;

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The image is stored as uncompressed BMP bytes, the same format
                        // CameraCheckRowCreate uses, so both paths produce rows that
                        // CameraCheckGetInfo can read the same way.
                        bmp.Save(ms, ImageFormat.Bmp);
                        row.ReferenceImage = ms.ToArray();
                        ms.Close();
                    }

                    // AcceptChanges runs before the database update, so the in-memory row counts
                    // as unchanged even if CameraCheckUpdate later throws. That exception is
                    // caught below and false is returned.
                    this.DataStore.CameraCheck.AcceptChanges();
                    this.DataAdapter.CameraCheckUpdate(row);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a camera's reference-image row from memory and then from the database. Does
        /// nothing when the camera has no row.
        /// </summary>
        public void CameraCheckDeleteCamera(Camera camera)
        {
            lock (this.DataStore)
            {
                DataStore.CameraCheckRow row = CameraCheckRowGet(camera.Id);
                if (row == null)
                {
                    return;
                }

                this.DataStore.CameraCheck.RemoveCameraCheckRow(row);
                this.DataStore.CameraCheck.AcceptChanges();
                this.DataAdapter.CameraCheckDelete(camera.Id);
            }
        }

        /// <summary>
        /// Returns a camera's reference image and its last-modified time through out parameters.
        /// They default to null and DateTime.MinValue. The date is set as soon as a row is found,
        /// so a row with no image or an image that can't be decoded still yields its date with a
        /// null bitmap.
        /// </summary>
        public void CameraCheckGetInfo(Camera camera, out Bitmap bitmap, out DateTime lastModifyDate)
        {
            bitmap = null;
            lastModifyDate = DateTime.MinValue;

            try
            {
                DataStore.CameraCheckRow row = CameraCheckRowGet(camera.Id);
                if (row == null)
                {
                    return;
                }

                // ImageConverter turns the stored byte array back into an Image by decoding the
                // bytes.
                ImageConverter ic = new System.Drawing.ImageConverter();
                lastModifyDate = row.LastModifyDate;
                if (row.IsReferenceImageNull())
                {
                    return;
                }

                System.Drawing.Image im = ic.ConvertFrom(row.ReferenceImage) as System.Drawing.Image;
                if (im == null)
                {
                    return;
                }

                // The Image is copied into a new Bitmap, so callers always get a Bitmap whatever
                // Image subtype the converter returned.
                bitmap = new Bitmap(im);
            }
            catch (Exception ex)
            {
                // Failures are logged with the camera and device titles and are not rethrown. The
                // out values stay at whatever had been set before the failure.
                CoordinatorLogging.LogError(string.Format("Couldn't load camera-check image for camera '{0}' on device '{1}'.", camera.Title, camera.Device.Title), ex);
            }
        }

        /// <summary>
        /// Passes the device Id to DataAdapter.CameraCheckPopluateList.
        /// </summary>
        public void CameraCheckPopluateList(int deviceId)
        {
            this.DataAdapter.CameraCheckPopluateList(deviceId);
        }

        /// <summary>
        /// Builds a detached camera-check row stamped with the current time, the user, and the
        /// camera's device Id. The caller must add it to the table.
        /// </summary>
        private DataStore.CameraCheckRow CameraCheckRowCreate(Camera camera, int userId, Bitmap bmp)
        {
            DataStore.CameraCheckRow row = this.DataStore.CameraCheck.NewCameraCheckRow();

            row.CameraId = camera.Id;
            row.UserId = userId;
            row.LastModifyDate = DateTime.Now;
            row.DeviceId = camera.Device.Id;

            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Bmp);
                row.ReferenceImage = ms.ToArray();
            }

            return row;
        }

        /// <summary>
        /// Finds a camera's reference-image row with a DataTable filter expression, for example
        /// "CameraId=7". Returns the first match or null when there is none.
        /// </summary>
        private DataStore.CameraCheckRow CameraCheckRowGet(int cameraId)
        {
            DataRow[] rows = this.DataStore.CameraCheck.Select("CameraId=" + cameraId);
            if (rows == null)
            {
                return null;
            }

            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0] as DataStore.CameraCheckRow;
        }

        #endregion

        #region Methods: Camera

        /// <summary>
        /// Builds Camera objects for every row belonging to the device, sorted by title in
        /// ascending order. An empty list is returned when the device has no rows.
        /// </summary>
        public List<Camera> CamerasCreate(Device device)
        {
            lock (this.DataStore)
            {
                DataStore.CameraRow[] rows = this.DataStore.Camera.Select("DeviceId=" + device.Id, "Title ASC") as DataStore.CameraRow[];
                List<Camera> cameras = new List<Camera>();

                foreach (DataStore.CameraRow row in rows)
                {
                    Camera camera = CameraGet(device, row);
                    cameras.Add(camera);
                }
                return cameras;
            }
        }

        /// <summary>
        /// Resolves the device by Id, then finds the camera on it by number.
        /// </summary>
        public Camera GetCamera(int deviceId, int cameraNumber)
        {
            Device device = GetDevice(deviceId);
            return FindCamera(device, cameraNumber);
        }

        /// <summary>
        /// Turns a stored camera row into a Camera. When the parent is a CameraPanoramic the result
        /// is a CameraView linked to it. Byte flags count as true only when equal to 1. IsOnline is
        /// a snapshot of the parent's IsConnected at build time.
        /// </summary>
        private Camera CameraGet(Device deviceOrEncoder, DataStore.CameraRow row)
        {
            Camera camera;
            if (deviceOrEncoder is CameraPanoramic)
            {
                camera = new CameraView() { PanoramicCamera = deviceOrEncoder as CameraPanoramic };
            }
            else
            {
                camera = new Camera();
            }

            camera.Device = deviceOrEncoder;
            camera.PtzEnabled = row.PTZEnabled == 1;
            camera.Id = row.CameraId;
            camera.IsOnline = deviceOrEncoder.IsConnected;
            camera.IsVisible = row.Visible == 1;
            camera.IsIpCamera = row.IsIp == 1;
            camera.Number = row.CameraNumber;
            camera.Address = row.Address;
            camera.Port = row.Port;
            // Credentials are stored in encrypted form and are decrypted with the camera Id, which
            // is why Id is assigned before these lines.
            camera.UserName = Decrypt(camera.Id, row.UserName);
            camera.Password = Decrypt(camera.Id, row.Password);
            camera.Manufacturer = row.Manufacturer;
            camera.Model = row.Model;
            camera.Type = row.Type;

            camera.Settings = row.IsSettingsNull() ? string.Empty : row.Settings.ToString();
            camera.Title = row.Title;

            CameraInfo tag = new CameraInfo();
            // A null IsLicensed column means the camera is treated as unlicensed.
            tag.IsLicensed = !row.IsIsLicensedNull() && Convert.ToBoolean(row.IsLicensed);
            // Hot-tile status is not kept in the row. It comes from the user's saved list of
            // camera Ids assigned to the event monitor, and CameraUpdate keeps that list in sync.
            tag.IsHotTile = Settings.User.CameraIdsAssignedToEventMonitor.Contains(camera.Id);
            // CameraInfo XML is deserialized only when present. Otherwise tag.Settings keeps
            // whatever default CameraInfo gives it.
            if (!row.IsCameraInfoNull()) tag.Settings = CameraSettings.DeserializeFromXml(row.CameraInfo);

            camera.Tag = tag;
            return camera;
        }

        /// <summary>
        /// Looks up a camera row by Id under the lock and returns the first match or null.
        /// </summary>
        private DataStore.CameraRow CameraRowGet(int cameraId)
        {
            lock (this.DataStore)
            {
                DataRow[] rows = this.DataStore.Camera.Select("CameraId=" + cameraId);
                if (rows == null)
                {
                    return null;
                }

                if (rows.Length == 0)
                {
                    return null;
                }

                return rows[0] as DataStore.CameraRow;
            }
        }

        /// <summary>
        /// Fetches the existing row for the camera and overwrites its fields in place from the
        /// Camera object, returning null when no row exists. UserName and Password are copied
        /// unchanged here, and the callers then replace them with encrypted values before saving.
        /// </summary>
        private DataStore.CameraRow CameraRowGet(Camera camera)
        {
            DataStore.CameraRow row = CameraRowGet(camera.Id);
            if (row == null)
            {
                return row;
            }

            row._Active = 1;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;
            row.CameraNumber = camera.Number;
            row.DeviceId = camera.Parent.Id;
            row.PTZEnabled = camera.PtzEnabled ? ((byte)1) : ((byte)0);
            row.Settings = camera.Settings != null ? camera.Settings : string.Empty;
            row.Title = camera.Title;
            row.Visible = camera.IsVisible ? ((byte)1) : ((byte)0);
            row.IsIp = camera.IsIpCamera ? ((byte)1) : ((byte)0);
            row.Address = camera.Address;
            row.Port = camera.Port;
            row.UserName = camera.UserName;
            row.Password = camera.Password;
            row.Manufacturer = camera.Manufacturer;
            row.Model = camera.Model;
            row.Type = camera.Type;

            CameraInfo tag = camera.Tag as CameraInfo;
            if ((tag != null) && (tag.Settings != null))
            {
                // Camera settings are kept as XML. When there is no tag or no settings the column
                // is set to an empty string.
                row.CameraInfo = tag.Settings.SerializeToXml();
            }
            else
            {
                row.CameraInfo = string.Empty;
            }

            return row;
        }

        /// <summary>
        /// Builds a detached camera row from a Camera that has not been saved yet. For a CameraView
        /// the DeviceId is the panoramic camera's Id, otherwise it is the parent's Id. CameraInfo
        /// is left unassigned when the tag carries no settings.
        /// </summary>
        private DataStore.CameraRow CameraRowCreate(Camera camera)
        {
            lock (this.DataStore)
            {
                DataStore.CameraRow row = this.DataStore.Camera.NewCameraRow();

                row._Active = 1;
                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = UserName;
                row.CameraNumber = camera.Number;
                if (camera is CameraView)
                {
                    row.DeviceId = (camera as CameraView).PanoramicCamera.Id;
                }
                else
                {
                    row.DeviceId = camera.Parent.Id;
                }

                row.PTZEnabled = camera.PtzEnabled ? ((byte)1) : ((byte)0);
                row.Settings = camera.Settings != null ? camera.Settings : string.Empty;
                row.Title = camera.Title;
                row.Visible = camera.IsVisible ? ((byte)1) : ((byte)0);
                row.IsIp = camera.IsIpCamera ? ((byte)1) : ((byte)0);
                row.Address = camera.Address;
                row.Port = camera.Port;
                row.UserName = camera.UserName;
                row.Password = camera.Password;
                row.Manufacturer = camera.Manufacturer;
                row.Model = camera.Model;
                row.Type = camera.Type;

                CameraInfo tag = camera.Tag as CameraInfo;
                if ((tag != null) && (tag.Settings != null))
                {
                    row.CameraInfo = tag.Settings.SerializeToXml();
                }
                return row;
            }
        }

        /// <summary>
        /// Searches every device for a camera by Id, checking direct cameras, then panoramic camera
        /// views, then encoder cameras. Returns the first match or null.
        /// </summary>
        public Camera CameraGet(int cameraId)
        {
            foreach (Device device in Devices)
            {
                foreach (Camera camera in device.Cameras)
                {
                    if (camera.Id == cameraId)
                    {
                        return camera;
                    }
                }

                foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                {
                    foreach (Camera camera in panoramicCamera.Cameras)
                    {
                        if (camera.Id == cameraId)
                        {
                            return camera;
                        }
                    }
                }

                if (device.Encoders.Count > 0)
                {
                    foreach (Encoder encoder in device.Encoders)
                    {
                        foreach (Camera camera in encoder.Cameras)
                        {
                            if (camera.Id == cameraId)
                            {
                                return camera;
                            }
                        }
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// Searches one device for a camera by number, in the order direct cameras, panoramic
        /// views, encoders. If the same number appears in more than one collection, the first one
        /// found in that order wins.
        /// </summary>
        public Camera CameraGetByNumber(int cameraNumber, Device device)
        {
            foreach (Camera camera in device.Cameras)
            {
                if (camera.Number == cameraNumber)
                {
                    return camera;
                }
            }

            foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                foreach (Camera camera in panoramicCamera.Cameras)
                {
                    if (camera.Number == cameraNumber)
                    {
                        return camera;
                    }
                }
            }

            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if (camera.Number == cameraNumber)
                    {
                        return camera;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Saves a new camera. A parent with a negative Id is treated as unsaved, and the call
        /// returns without doing anything.
        /// </summary>
        public void CameraAdd(Camera camera)
        {
            if (camera.Parent.Id < 0)
            {
                return;
            }

            lock (this.DataStore)
            {
                DataStore.CameraRow row = CameraRowCreate(camera);
                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = UserName;
                // The insert returns the new camera Id. Encryption is keyed on that Id, so the
                // encrypted credentials can only be computed after the insert and are written by a
                // second call, CameraUpdate.
                camera.Id = DataAdapter.CameraAdd(row);
                this.DataStore.Camera.AddCameraRow(row);

                row.UserName = Encrypt(camera.Id, camera.UserName);
                row.Password = Encrypt(camera.Id, camera.Password);
                DataAdapter.CameraUpdate(row);
            }

            // The permissioned-camera map is updated after the lock is released. The ContainsKey
            // check avoids a duplicate-key exception from Dictionary.Add.
            if (!_permissionedCameras.ContainsKey(camera.Id))
            {
                _permissionedCameras.Add(camera.Id, camera);
            }
        }

        /// <summary>
        /// Saves changes to a camera. A negative Id means the camera was never stored, so it goes
        /// down the add path instead. A missing row is logged, with title, model and address, and
        /// the method returns without throwing.
        /// </summary>
        public void CameraUpdate(Camera camera)
        {
            if (camera.Id < 0)
            {
                CameraAdd(camera);
                return;
            }

            DataStore.CameraRow row = CameraRowGet(camera);
            if (row == null)
            {
                Exception innerEx = new Exception("  Camera title:" + camera.Title + Environment.NewLine +
                    "  Cameral model:" + camera.Model + Environment.NewLine + "  Camera address: " + camera.Address);
                String excString = "Error in CoordinatorDataStore.CameraUpdate. Camera not found in database";
                CoordinatorLogging.LogError(excString, innerEx);
                return;
            }

            CameraInfo tag = camera.Tag as CameraInfo;

            // The user's event-monitor list is changed to match the tag's IsHotTile flag, and the
            // user settings are saved only when an Id is actually added or removed. A camera with
            // no CameraInfo tag counts as not a hot tile.
            if (tag != null && tag.IsHotTile)
            {
                if (!Settings.User.CameraIdsAssignedToEventMonitor.Contains(camera.Id))
                {
                    Settings.User.CameraIdsAssignedToEventMonitor.Add(camera.Id);
                    SettingsUserSave();
                }
            }
            else
            {
                if (Settings.User.CameraIdsAssignedToEventMonitor.Contains(camera.Id))
                {
                    Settings.User.CameraIdsAssignedToEventMonitor.Remove(camera.Id);
                    SettingsUserSave();
                }
            }
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;
            // CameraRowGet has just copied plain credentials into the row, so they are replaced
            // with encrypted values before the update is sent.
            row.UserName = Encrypt(camera.Id, camera.UserName);
            row.Password = Encrypt(camera.Id, camera.Password);

            DataAdapter.CameraUpdate(row);
        }

        /// <summary>
        /// Like CameraUpdate, but it moves the camera under the given encoder by setting DeviceId.
        /// It also throws when the row is missing instead of logging.
        /// </summary>
        public void EncoderCameraUpdate(Camera camera, Device encoder)
        {
            if (camera.Id < 0)
            {
                CameraAdd(camera);
                return;
            }

            DataStore.CameraRow row = CameraRowGet(camera);
            if (row == null)
            {
                throw new Exception("Camera not found");
            }

            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;
            row.DeviceId = encoder.Id;
            row.UserName = Encrypt(camera.Id, camera.UserName);
            row.Password = Encrypt(camera.Id, camera.Password);

            DataAdapter.CameraUpdate(row);
        }

        public void CameraDelete(Camera camera)
        {
            CameraDelete(camera.Id);
        }

        /// <summary>
        /// Deletes a camera by Id. The row lookup and the in-memory removal each take the lock, but
        /// the database calls run outside it.
        /// </summary>
        public void CameraDelete(int cameraId)
        {
            DataStore.CameraRow row;

            lock (this.DataStore)
            {
                row = CameraRowGet(cameraId);
            }

            if (row == null)
            {
                return;
            }

            // Notifications for the camera are deleted before the camera itself.
            NotificationsDeleteForCamera(cameraId);

            // The in-memory row is removed only after DataAdapter.CameraDelete returns, so if that
            // call throws the row stays in the table.
            DataAdapter.CameraDelete(cameraId);
            lock (this.DataStore)
            {
                this.DataStore.Camera.Rows.Remove(row);
            }

            if (_permissionedCameras.ContainsKey(cameraId))
            {
                _permissionedCameras.Remove(cameraId);
            }
        }

        /// <summary>
        /// Finds an IP camera by exact address and port match among each device's direct cameras
        /// and panoramic views. Cameras with an empty address never match.
        /// </summary>
        public Camera CameraGetByAddressAndPort(string address, int port)
        {
            foreach (Device device in Devices)
            {
                foreach (Camera camera in device.Cameras)
                {
                    if (camera.IsIpCamera && !String.IsNullOrEmpty(camera.Address) && address == camera.Address && camera.Port == port)
                    {
                        return camera;
                    }
                }

                foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                {
                    foreach (Camera camera in panoramicCamera.Cameras)
                    {
                        if (camera.IsIpCamera && !String.IsNullOrEmpty(camera.Address) && address == camera.Address && camera.Port == port)
                        {
                            return camera;
                        }
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Turns a comma-separated list of camera numbers into a comma-separated list of titles.
        /// For example, "1,,x,4" on a device where 1 is "Door" and 4 is "Yard" splits into "1", "x"
        /// and "4", logs "x" as unparseable, and returns "Door,Yard".
        /// </summary>
        public string CamerasGetTitles(int deviceId, string cameras)
        {
            StringBuilder sb = new StringBuilder();

            char[] commaSplit = { ',' };
            foreach (string cameraString in cameras.Split(commaSplit, StringSplitOptions.RemoveEmptyEntries))
            {
                int cameraNumber = -1;
                if (!int.TryParse(cameraString, out cameraNumber))
                {
                    CoordinatorLogging.LogError(string.Format("Failed to parse camera number {0}", cameraString), new Exception("GetTitlesForCamerasInVideoLoss"));
                    continue;
                }

                // A parsed value of -1 is skipped as a number that needs no lookup. Numbers with
                // no matching camera are skipped silently.
                if (cameraNumber == -1)
                {
                    continue;
                }

                Camera camera = GetCamera(deviceId, cameraNumber);
                if (camera != null)
                {
                    sb.AppendFormat("{0},", camera.Title);
                }
            }

            // Each title was written with a trailing comma, so the final one is trimmed off.
            return sb.ToString().TrimEnd(new char[] { ',' });
        }

        #endregion

        #region Methods: CustomView

        /// <summary>
        /// Rebuilds the custom view list from the in-memory table on every read and stores it in
        /// _customViews. Callers get a new list each time.
        /// </summary>
        public List<CustomView> CustomViews
        {
            get
            {
                _customViews = new List<CustomView>();
                foreach (DataStore.CustomViewRow row in this.DataStore.CustomView.Rows)
                {
                    CustomView customView = GetCustomView(row);
                    _customViews.Add(customView);
                }
                return _customViews;
            }
        }

        /// <summary>
        /// A row with UserId 1 is treated as public. CustomViewUpdate writes 1 back for views
        /// marked public.
        /// </summary>
        private CustomView GetCustomView(DataStore.CustomViewRow row)
        {
            return new CustomView()
            {
                Id = row.CustomViewId,
                IsPublic = row.UserId == 1,
                Title = row.Title,
                Settings = CustomViewSettings.DeserializeFromXml(row.ViewSettingsXml)
            };
        }

        /// <summary>
        /// Finds a custom view row by Id with a filter expression and returns the first match or
        /// null.
        /// </summary>
        private DataStore.CustomViewRow GetCustomViewRow(int customViewId)
        {
            string filter = string.Format("CustomViewId={0}", customViewId);
            DataRow[] rows = this.DataStore.CustomView.Select(filter);
            if (rows == null)
            {
                return null;
            }

            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0] as DataStore.CustomViewRow;
        }

        public void CustomViewsPopulate()
        {
            DataAdapter.CustomViewsPopulate(CurrentUser.Id);
        }

        /// <summary>
        /// Builds a detached row whose owner is always the current user. The public flag is applied
        /// only by CustomViewUpdate.
        /// </summary>
        private DataStore.CustomViewRow CustomViewCreateRow(CustomView customView)
        {
            DataStore.CustomViewRow row = this.DataStore.CustomView.NewCustomViewRow();
            row.Title = customView.Title;
            row.ViewSettingsXml = customView.Settings.SerializeToXml();
            row._Active = 1;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;
            row.UserId = CurrentUser.Id;
            return row;
        }

        /// <summary>
        /// Inserts the view first to get its Id, then adds the row to memory and accepts it.
        /// </summary>
        public void CustomViewAdd(CustomView customView)
        {
            DataStore.CustomViewRow row = CustomViewCreateRow(customView);
            customView.Id = DataAdapter.CustomViewAdd(row);

            this.DataStore.CustomView.AddCustomViewRow(row);
            this.DataStore.CustomView.AcceptChanges();
        }

        /// <summary>
        /// Writes the view's title, settings XML and ownership to its row, with public views stored
        /// under UserId 1. Throws when the view is not in memory.
        /// </summary>
        public void CustomViewUpdate(CustomView customView)
        {
            DataStore.CustomViewRow row = GetCustomViewRow(customView.Id);
            if (row == null)
            {
                throw new Exception("CustomView not found");
            }

            row.UserId = customView.IsPublic ? 1 : CurrentUser.Id;
            row.Title = customView.Title;
            row.ViewSettingsXml = customView.Settings.SerializeToXml();
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            DataAdapter.CustomViewUpdate(row);
            this.DataStore.CustomView.AcceptChanges();
        }

        /// <summary>
        /// Deletes the view in the database and then removes its in-memory row. Throws when the
        /// view is not found.
        /// </summary>
        public void CustomViewDelete(CustomView customView)
        {
            DataStore.CustomViewRow row = GetCustomViewRow(customView.Id);
            if (row == null)
            {
                throw new Exception("CustomView not found");
            }

            DataAdapter.CustomViewDelete(row.CustomViewId);
            this.DataStore.CustomView.Rows.Remove(row);
            this.DataStore.CustomView.AcceptChanges();
        }

        #endregion

        #region Methods: DeviceDiagnostics

        /// <summary>
        /// Clears the cache, asks DataAdapter to load extended properties for the given devices and
        /// day, then converts each in-memory Diagnostic row, skipping rows for which
        /// DeviceDiagnosticsGet returns null.
        /// </summary>
        public List<DeviceDiagnostics> DeviceDiagnosticsPopulate(List<int> deviceIds, DateTime day)
        {
            ClearCache();
            DataAdapter.DeviceExtendedPropertiesPopulate(deviceIds, day);

            List<DeviceDiagnostics> diagnostics = new List<DeviceDiagnostics>();
            lock (this.DataStore)
            {
                foreach (DataStore.DiagnosticRow row in this.DataStore.Diagnostic.Rows)
                {
                    DeviceDiagnostics diag = DeviceDiagnosticsGet(row);
                    if (diag != null)
                    {
                        diagnostics.Add(diag);
                    }
                }
            }

            return diagnostics;
        }

        /// <summary>
        /// Builds a detached Diagnostic row from live device diagnostics. It first removes any
        /// existing rows for that device from the table, so adding the returned row leaves one row
        /// per device. Nullable values become empty strings when absent.
        /// </summary>
        private DataStore.DiagnosticRow CreateDiagnosticsRow(Hal.DeviceDiagnostics diagnostics)
        {
            DataRow[] currentDiagnosticRows = this.DataStore.Diagnostic.Select("DeviceId=" + diagnostics.Device.Id);
            if (currentDiagnosticRows != null)
            {
                for (int i = 0; i < currentDiagnosticRows.Length; i++)
                {
                    this.DataStore.Diagnostic.Rows.Remove(currentDiagnosticRows[i]);
                }
            }

            DataStore.DiagnosticRow row = this.DataStore.Diagnostic.NewDiagnosticRow();
            row.DeviceId = diagnostics.Device.Id;
            row.ArchiveStatus = diagnostics.RecordingStatus == RecordingStatus.Recording;
            row.ArchiveTimeLeft = diagnostics.RecordingTimeLeft.HasValue ? diagnostics.RecordingTimeLeft.ToString() : string.Empty;
            row.ConnectedStatus = (byte)diagnostics.ConnectedStatus;
            row.CurrentTime = diagnostics.DeviceDateTime > DateTime.MinValue ? diagnostics.DeviceDateTime.ToString() : string.Empty;
            row.IPAddress = diagnostics.IpAddress;
            row.MACAddress = diagnostics.MacAddress;
            row.ModelName = diagnostics.ModelName;
            row.NoOfConnections = diagnostics.NumberOfConnections.HasValue ? diagnostics.NumberOfConnections.ToString() : string.Empty;
            row.PowerOnDuration = diagnostics.PowerOnDuration.HasValue ? diagnostics.PowerOnDuration.ToString() : string.Empty;
            row.RecordDuration = diagnostics.RecordingDuration.HasValue ? diagnostics.RecordingDuration.ToString() : string.Empty;
            row.RecordEndTime = diagnostics.RecordingEndTime.HasValue ? diagnostics.RecordingEndTime.ToString() : string.Empty;
            row.RecordStartTime = diagnostics.RecordingStartTime.HasValue ? diagnostics.RecordingStartTime.ToString() : string.Empty;
            row.RecordTimeLeft = diagnostics.RecordingTimeLeft.HasValue ? diagnostics.RecordingTimeLeft.ToString() : string.Empty;
            row.SerialNumber = diagnostics.SerialNumber;
            row.SystemHealth = diagnostics.SystemHealthOverall;
            row.SystemTemperatureCelsius = diagnostics.SystemTemperatureC.HasValue ? diagnostics.SystemTemperatureC.ToString() : string.Empty;
            // Fahrenheit is derived from the Celsius reading, so 20 °C becomes 20 * 9 / 5 + 32 =
            // 68.
            row.SystemTemperatureFahrenheit = diagnostics.SystemTemperatureC.HasValue ? (((diagnostics.SystemTemperatureC * 9 / 5) + 32)).ToString() : string.Empty;

            StringBuilder sb = new StringBuilder();

            // Per-disk values are joined into comma-separated strings in disk order, and the
            // trailing comma is trimmed.
            foreach (Hal.DeviceDiagnostics.Disk disk in diagnostics.Disks)
            {
                sb.AppendFormat("{0},", disk.TemperatureC);
            }
            row.DiskTemperaturesCelsius = sb.ToString().TrimEnd(new char[] { ',' });

            sb.Clear();
            foreach (Hal.DeviceDiagnostics.Disk disk in diagnostics.Disks)
            {
                // Health values use a comma followed by a space, so the text is cut to 50
                // characters, trimmed of whitespace, then stripped of the trailing comma. Two
                // disks with health 1 and 2 give "1, 2, ", then "1, 2," and finally "1, 2".
                sb.AppendFormat("{0}, ", (int)disk.Health);
            }
            if (sb.ToString().Length > 50)
               row.DiskHealth = sb.ToString().Substring(0, 50).Trim().TrimEnd(new char[] { ',' });
            else
               row.DiskHealth = sb.ToString().Trim().TrimEnd(new char[] { ',' });


            sb.Clear();
            foreach (Hal.DeviceDiagnostics.Disk disk in diagnostics.Disks)
            {
                sb.AppendFormat("{0},", disk.Name);
            }
            row.PdModelNames = sb.ToString().TrimEnd(new char[] { ',' });
            row.PhysicalDiskCount = diagnostics.Disks.Count;

            sb.Clear();
            foreach (Hal.DeviceDiagnostics.Disk disk in diagnostics.Disks)
            {
                sb.AppendFormat("{0},", disk.CapacityTb.ToString());
            }
            row.PdDiskSizes = sb.ToString().TrimEnd(new char[] { ',' });

            sb.Clear();
            foreach (Hal.DeviceDiagnostics.Fan fan in diagnostics.Fans)
            {
                sb.AppendFormat("{0},", fan.Status);
            }
            row.FanStatus = sb.ToString().TrimEnd(new char[] { ',' });

            row.ResponseVersion = diagnostics.ResponseVersion;
            row.RecordStatus = diagnostics.RecordingStatus.ToString();
            row.SWVersion = diagnostics.FirmwareVersion;

            // When the device reports no logical disk sizes, one is derived from the summed
            // physical capacity. A total of 0.5 TB gives 0.5 * 1024 = "512.0 GB" and 2.25 TB gives
            // "2.25 TB". A zero total leaves it empty. The derived text is written back onto the
            // diagnostics object.
            if (string.IsNullOrEmpty(diagnostics.LogicalDiskSizes))
            {
                float totalSizeInTB = 0;
                foreach (Hal.DeviceDiagnostics.Disk diagnosticsDisk in diagnostics.Disks)
                {
                    totalSizeInTB += diagnosticsDisk.CapacityTb;
                }

                if (totalSizeInTB > 0)
                {
                    if (totalSizeInTB < 1.0)
                    {
                        diagnostics.LogicalDiskSizes = string.Format("{0:0.0#} GB", totalSizeInTB * 1024f);
                    }
                    else
                    {
                        diagnostics.LogicalDiskSizes = string.Format("{0:0.0#} TB", totalSizeInTB);
                    }
                }
            }
            row.DiskCapacity = diagnostics.LogicalDiskSizes;
            // Alarm and video-loss maps are cut to 50 characters by GetTruncatedString.
            row.CurrentAlarmMap = GetTruncatedString(diagnostics.CamerasInAlarm, 50);
            row.CurrentVideoLossMap = GetTruncatedString(diagnostics.CamerasInVideoLoss, 50);
            row.HistoryAlarmMap = GetTruncatedString(diagnostics.HistoryAlarmMap, 50);
            row.HistoryVideoLossMap = GetTruncatedString(diagnostics.HistoryVideoLossMap, 50);
            row.PlayStatus = diagnostics.PlayStatus.ToString();
            row.DHCPExpirationDate = diagnostics.DhcpExpirationDate;
            row.DDNSUpdateStatus = diagnostics.DdnsUpdateStatus;
            row.DDNSUpdateDate = diagnostics.DdnsUpdateDate.ToString();
            row.AttemptNo = 1;
            row._Active = 1;
            row.HostName = diagnostics.HostName;
            row.SubnetMask = diagnostics.SubnetMask;
            row.Gateway = diagnostics.Gateway;
            row.NicName = diagnostics.NicName;
            row.NicType = diagnostics.NicType;
            // Optional counts are assigned only when they have a value. Otherwise the row keeps
            // its column defaults.
            if (diagnostics.LogicalDiskCount.HasValue)
            {
                row.LogicalDiskCount = diagnostics.LogicalDiskCount.Value;
            }
            row.LdVolumeNames = diagnostics.LogicalDiskVolumeNames;
            row.LdDeviceNames = diagnostics.LogicalDiskDeviceNames;
            row.LdDiskNumbers = diagnostics.LogicalDiskNumbers;
            row.LdSerialNumbers = diagnostics.LogicalDiskSerialNumbers;
            row.LdTotalSpaces = diagnostics.LogicalDiskSizes;
            row.LdFreeSpaces = diagnostics.LogicalDiskFreeSpaces;
            row.PdPartitionCounts = diagnostics.PhysicalDiskPartitions;
            row.EquipmentName = diagnostics.EquipmentName;
            row.EquipmentHardwareRevision = diagnostics.EquipmentHardwareRevision;
            row.EquipmentBuildTime = diagnostics.EquipmentBuildDateTime;
            row.EquipmentMemorySize = diagnostics.EquipmentMemorySize;
            if (diagnostics.CpuCount.HasValue)
            {
                row.CpuCount = diagnostics.CpuCount.Value;
            }
            if (diagnostics.PowerSupplyCount.HasValue)
            {
                row.PowerSupplyCount = diagnostics.PowerSupplyCount.Value;
            }
            row.Voltages = diagnostics.Voltages;

            return row;
        }

        #endregion
    }
}
