using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using FenvoBex.Hal;
using Encoder = FenvoBex.Hal.Encoder;
using FenvoBex.TruNav.Common;
using System.Drawing;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// This function attaches the CameraInfo object to the panoramic camera.
        /// If the camera is the first in panoramic head, it's dewarp enabled by default.
        /// </summary>
        private void PanoramicCameraSetDefaultCameraInfo(Camera camera)
        {
            // Check if this panoramic camera doesn't have a camera info attached.
            // If so, create a new camera info.
            CameraInfo cameraInfo;
            // Reuses the CameraInfo already stored in Tag. A Tag holding some other type makes the
            // "as" cast yield null, and the Settings access below then throws.
            if (camera.Tag == null)
                cameraInfo = new CameraInfo();
            else
                cameraInfo = (camera.Tag as CameraInfo);
            if (cameraInfo.Settings == null) cameraInfo.Settings = new CameraSettings();

            // Enable dewarp if it's the first camera in panoramic group.
            if (camera.Number % 10 == 0) cameraInfo.Settings.IsDewarp = true;

            // Tag is written back even when it already held this instance, which covers the newly
            // created CameraInfo.
            camera.Tag = cameraInfo;
        }

        private string FormDeviceAdd_IsDeviceTitleUnique(string text)
        {
            // The title is validated against the device held by the form, not against the text
            // argument, which is unused.
            if (Builder.CoordinatorDataStore.DeviceTitleExists(_formDeviceAdd.Device))
            {
                return String.Format(FenvoBex.TruNav.Common.CoordinatorText.GetText(TextId.DEVICE_TITLE_ALREADY_IN_USE), _formDeviceAdd.Device.Title);
            }
            else
                return null;
        }

        private string FormDeviceAdd_IsDeviceAddressUnique(string text)
        {
            // Address and port are checked as a pair, so the same address on another port passes
            // this check.
            if (Builder.CoordinatorDataStore.DeviceAddressExists(_formDeviceAdd.Device, _formDeviceAdd.Device.Address, _formDeviceAdd.Device.Port))
            {
                return String.Format(FenvoBex.TruNav.Common.CoordinatorText.GetText(TextId.DEVICE_ADDRESS_ALREADY_IN_USE), _formDeviceAdd.Device.Address);
            }
            else
                return null;
        }

        private bool IsUserAuthorizedToAddDevice(DeviceFolder parentFolder)
        {
            // With no folder, the permission is checked at the global level
            // (DirectoryNodeType.None, id 0) rather than against a folder.
            if (parentFolder == null)
                return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.None, 0, PermissionCodeEnum.CanAddDevice);

            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.DeviceFolder, parentFolder.Id, PermissionCodeEnum.CanAddDevice);
        }

        // Adds a device under a folder in the TruNav Navigation Tree.
        private TreeNode DeviceConnectAddDeviceToNavigator(DeviceFolder parentFolder, Device device)
        {
            // -1 marks a device at the root with no folder. With a folder, the tree parent is
            // taken from the current selection, so this assumes the selected node is that folder's
            // node.
            device.ParentFolderId = (parentFolder == null) ? -1 : parentFolder.Id;
            var nodeParent = (parentFolder == null) ? this.treeNodeDevices : _navigator.SelectedNode;

            var node = _navigator.DeviceAdd(nodeParent, device);
            _navigator.DevicesExpandNode(true);

            // Cameras are listed only for connected devices; a device that is not connected
            // appears in the tree without children.
            if (device.IsConnected)
            {
                foreach (Camera camera in device.Cameras)
                    _navigator.CameraAdd(node, camera);
            }

            // node.Parent is never null here, because DeviceAdd always attaches the node under a
            // parent node.
            node.Parent.Expand();

            return node;
        }

        private void DeviceConnectEncoderAddToDevice(Device device, TreeNode deviceNode, List<Encoder> encoders)
        {
            // Encoders and panoramic cameras are placed under their device only when it is
            // connected, matching how cameras are handled in DeviceConnectAddDeviceToNavigator.
            if (!device.IsConnected) return;

            foreach (Encoder encoder in encoders)
            {
                var nodeEncoder = _navigator.DeviceAdd(deviceNode, encoder);
                foreach (Camera camera in encoder.Cameras)
                    _navigator.CameraAdd(nodeEncoder, camera);
            }
        }

        private void DeviceConnectPanoramicCameraAddToDevice(Device device, TreeNode deviceNode, List<CameraPanoramic> panoramicCameraList)
        {
            if (!device.IsConnected) return;

            foreach (var panoramicCamera in panoramicCameraList)
            {
                var nodePanoramic = _navigator.DeviceAdd(deviceNode, panoramicCamera);

                foreach (Camera camera in panoramicCamera.Cameras)
                    _navigator.CameraAdd(nodePanoramic, camera);
            }
        }

        private void DeviceConnect(Device device)
        {
            try
            {
                UseWaitCursor = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.COMMUNICATING_WITH_DEVICE));
                // The connection is synchronous and blocks the UI thread, which is why the wait
                // cursor and status message are set first.
                Builder.CoordinatorHal.ConnectSync(device);

                // Assume the cameras are connected.
                foreach (Camera camera in device.Cameras)
                    camera.IsOnline = true;

                // Assume encoders are connected
                if (device.Encoders.Count > 0)
                {
                    foreach (Encoder encoder in device.Encoders)
                        encoder.IsConnected = true;
                }

                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.CONNECT_SUCCESSFULL));
            }
            catch (NotSupportedException)
            {
                // NotSupportedException is not shown to the user; the device is marked
                // disconnected, the tree node is refreshed and nothing is rethrown.
                device.IsConnected = false;
                Navigator.DeviceUpdate(device);
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                string error = ex.Message;
                CoordinatorLogging.LogError(error, ex);

                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.CONNECT_FAILED));

                MessageBox.Show(Builder.FormMain, error, CoordinatorText.GetText(TextId.CONNECT_FAILED));
                // Every other failure is logged and shown in a message box, then rethrown, so
                // callers must still handle it.
                throw ex;
            }
        }

        #region Populate Devices

        /// <summary>
        /// Repopulate cameras in tree navigator by removing
        /// all existing devices and calling PopulateCameras
        /// </summary>
        public void RepopulateDeviceTree()
        {
            // Only the child nodes are cleared; the Devices root node is kept, unlike
            // PopulateDevices, which creates it.
            treeNodeDevices.Nodes.Clear();
            DeviceFoldersAdd(null);
            DevicesAdd(null);
        }

        /// <summary>
        /// Add Devices to navigator.
        /// </summary>
        public void PopulateDevices()
        {
            // The root node must exist before folders and devices are added under it, so this runs
            // before the two Add calls.
            this.treeNodeDevices = _navigator.DevicesNodeAdd();

            // Folders are added before devices so that each device can find its folder node; null
            // means start at the root.
            DeviceFoldersAdd(null);
            DevicesAdd(null);
            this.treeNodeDevices.Expand();
        }
        #endregion

        #region Devices events.

        // Device Add manually event.
        public void Navigator_DevicesAddDeviceManually(TreeNode node)
        {
            Builder.FormMain.Update();

            DeviceConnectAddNew(null);
        }

        /// <summary>
        /// Device Add discovered event.
        /// </summary>
        public void Navigator_DevicesAddDeviceFromList(TreeNode node)
        {
            Builder.FormMain.Update();
            // Get the device folder that the discovered device(s) are supposed to be added to.
            DeviceFolder parentFolder = _navigator.DeviceFolderGet(node);
            Navigator_DevicesAddDeviceFromList(parentFolder);
        }

        /// <summary>
        /// An API to Add Device to the TruNav Navigation Tree from Device Manager.
        /// </summary>
        // Device Add discovered event.
        public void Navigator_DevicesAddDeviceFromList(DeviceFolder parentFolder)
        {
            // Nothing is shown when the user may not add devices to this folder.
            if (!UserHasPermissionToAddDevices(parentFolder)) return;

            using (CoordinatorDevicesDiscovered dialog = new CoordinatorDevicesDiscovered())
            {
                if (dialog.ShowForm() != DialogResult.OK)
                    return;

                // Once the user ticks "save password" in the prompt, every remaining device in
                // this batch reuses those credentials without prompting.
                bool reusePassword = false;
                string reusablePassword = string.Empty;
                string reusablePasswordUserName = string.Empty;

                int count = dialog.Devices.Count;
                foreach (var deviceInfo in dialog.Devices)
                {
                    // Credentials are blanked before prompting, so the dialog always starts empty
                    // rather than showing values from discovery.
                    deviceInfo.UserName = string.Empty;
                    deviceInfo.Password = string.Empty;

                    if (reusePassword)
                    {
                        deviceInfo.Password = reusablePassword;
                        deviceInfo.UserName = reusablePasswordUserName;
                        // The third argument is false on both paths for discovered devices.
                        DeviceConnectAddNewSilently(parentFolder, deviceInfo, false);
                        continue;
                    }
                    // A cancelled prompt skips only this device; the loop goes on to prompt for
                    // the next one.
                    if (DiscoveredDevicePasswordPrompt(deviceInfo, count, out reusablePasswordUserName, out reusablePassword, out reusePassword))
                    {
                        deviceInfo.Password = reusablePassword;
                        deviceInfo.UserName = reusablePasswordUserName;
                        DeviceConnectAddNewSilently(parentFolder, deviceInfo, false);
                    }
                }

                // Code below: Network switches are licensef features.
                if (!Builder.CoordinatorNavigator.IsLicensed()) return;

                foreach (HardwareInfo networkSwitch in dialog.NetworkSwitches)
                {
                    // TruNav-6569:	Adding a manually discovery an unknown IP networkk video switch to the TruNav address book.
                    AddDiscoveredNetworkSwitch(networkSwitch);
                }
            }
        }

        private bool DiscoveredDevicePasswordPrompt(Device device, int count, out string username, out string password, out bool reusePassword)
        {
            // The out values default to the device's current credentials, so callers get defined
            // values even when the dialog is cancelled.
            password = device.Password;
            reusePassword = false;
            username = device.UserName;

            var dialog = new DeviceManager.FormUserCredentials();
            // The "save password" option is offered only when more than one device was picked,
            // since reuse has no meaning for a single device.
            dialog.EnableSavePassword = (count > 1);
            DeviceManager.Device credentialsDevice = new DeviceManager.Device();
            credentialsDevice.IPAddress = device.Address;
            credentialsDevice.SerialNumber = device.SerialNumber;
            credentialsDevice.MacAddress = device.MacAddress;
            credentialsDevice.Username = device.UserName;
            credentialsDevice.Password = device.Password;
            // The model is derived from the serial number only to show it in the credentials
            // dialog.
            credentialsDevice.Model = DeviceManager.Builder.CoordinatorDeviceManager.GetModelFromSerialNumber(device.SerialNumber);
            dialog.Device = credentialsDevice;

            if (dialog.ShowDialog(Builder.FormMain) == DialogResult.OK)
            {
                password = dialog.Password;
                reusePassword = dialog.SavePassword;
                device.UserName = dialog.Username;
                device.Password = dialog.Password;
                username = dialog.Username;
                return true;
            }
            return false;
        }

        // TruNav-6569:	Adding a manual discovery an unknown IP network video switch to the TruNav address book.
        private void AddDiscoveredNetworkSwitch(HardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null) return;
            string model = string.Format("IFS Switch {0} ({1})", hardwareInfo.Model, hardwareInfo.IpAddress);
            string uri = string.Format("http://{0}", hardwareInfo.IpAddress);
            AddWebsiteFromDiscovery(model, uri);
        }
        
        /// <summary>
        /// Add a new folder to the TruNav address book from TruNav Navigator
        /// </summary>
        /// <param name="parentNode">Parent Node for new folder</param>
        public void Navigator_DevicesAddFolder(TreeNode parentNode)
        {
            var parentFolder = _navigator.DeviceFolderGet(parentNode);
            var folder = DeviceFolderAdd(parentFolder);

            // add new node for folder to the tree
            var newNode = _navigator.DeviceFolderAdd(parentNode, folder);

            parentNode.Expand();

            // The new folder is selected and its label is put into edit mode at once, so the user
            // can type a name right after it is created.
            _navigator.SelectedNode = newNode;
            _navigator.LabelEdit = true;
            _navigator.SelectedNode.BeginEdit();
        }
        #endregion

        public void Navigator_DevicesRunHealthDiagnostics(TreeNode node)
        {
            FormDevicesDiagnostics formAddressBookImport = new FormDevicesDiagnostics();
            formAddressBookImport.ShowDialog(Builder.FormMain);
        }

        
        /// <summary>
        /// Tests if each device in the incoming AddressBook has a valid 
        /// folder. If a device does not have a valid folder (IsOrphan), 
        /// its set to the given top level import folder.
        /// </summary>
        /// <param name="addressBook">The imported address book.</param>
        /// <param name="topLevelImportFolder">The top level import folder created to put the imported devices in.</param>
        private void EnsureAllDevicesHaveParentFolder(AddressBookImport addressBook, DeviceFolder topLevelImportFolder)
        {
            // This only changes ParentFolderId in memory; it must run before
            // AddImportedDevicesToDatabase for the new folder to be saved with each device.
            foreach (AddressBookDeviceInfo adbInfo in addressBook.DevicesImported)
            {
                if (IsOrphan(adbInfo.Device))
                {
                    adbInfo.Device.ParentFolderId = topLevelImportFolder.Id;
                }
            }
        }

        /// <summary>
        /// Tests if the device has a folder according to the ParentFolderId.
        /// If the ParentFolderId is not found in the database, the device is 
        /// orphan, and assigned to the "top level import folder"
        /// </summary>
        /// <param name="device">The device we are testing for no existing parent folder.</param>
        /// <returns>True if DeviceFolderGet returns null </returns>
        private bool IsOrphan(Device device)
        {
            // A ParentFolderId of -1, as set for devices at the root, also counts as orphaned
            // whenever the data store has no folder with that id.
            return Builder.CoordinatorDataStore.DeviceFolderGet(device.ParentFolderId) == null;
        }


        private DeviceFolder CreateTopLevelImportFolder(AddressBookImport addressBook)
        {
            DeviceFolder topLevelImportFolder = new DeviceFolder();
            // The title gets the current local time down to the second, so two imports within the
            // same second produce the same folder title.
            topLevelImportFolder.Title = String.Format(CoordinatorText.GetText(TextId.ADDRESS_BOOK_IMPORT_DEFAULT_NAME), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            Builder.CoordinatorDataStore.DeviceFolderAdd(topLevelImportFolder);

            return topLevelImportFolder;
        }

        // Objects whose folder id already holds an id assigned during the current import.
        private readonly List<object> _importRemappedIds = new List<object>();

        // Records the holder and returns true only the first time it is seen in this import.
        private bool MarkRemapped(object holder)
        {
            foreach (object item in _importRemappedIds)
                if (ReferenceEquals(item, holder)) return false;
            _importRemappedIds.Add(holder);
            return true;
        }
        
        /// <summary>
        /// Adds each DeviceFolder found in AddressBook.FoldersImported to the db,
        /// if the AdressBookDeviceFolderInfo[x] does not have an ErrorMessage.
        /// </summary>
        /// <param name="addressBook">The address book imported, containing FoldersImported.</param>
        private void AddImportedFoldersToDatabase(AddressBookImport addressBook)
        {
            // Folders are added in the order FoldersImported lists them, so a child's Parent.Id is
            // remapped only if its parent's entry comes earlier in that list.
            _importRemappedIds.Clear();
            foreach(AddressBookDeviceFolderInfo adbInfo in addressBook.FoldersImported)
            {
                try
                {
                    // An entry that already carries an ErrorMessage is skipped, and a failed
                    // insert stores its exception message here, so each folder is attempted at
                    // most once per import.
                    if (!String.IsNullOrEmpty(adbInfo.ErrorMessage)) 
                        continue;

                    // The imported id must be captured before DeviceFolderAdd, which can replace
                    // it with the id assigned by the data store; AdjustFolderIds needs both values
                    // to remap references.
                    int oldFolderId = adbInfo.DeviceFolder.Id;

                    Builder.CoordinatorDataStore.DeviceFolderAdd(adbInfo.DeviceFolder);
                    MarkRemapped(adbInfo.DeviceFolder);

                    // AdjustIds() adjusts ParentFolderIds only. 
                    // Changed DeviceFolder[x].Id, no ChildFolders, lets not bother resetting ChildFolders.
                    AdjustFolderIds(addressBook, oldFolderId, adbInfo.DeviceFolder.Id);
                }
                catch (Exception ex)
                {
                    // Any failure on insert is logged as a duplicate folder name, but the real
                    // exception message is what is kept on the entry.
                    CoordinatorLogging.LogWarning(String.Format("Address book import: folder name ({0}) already exists.", adbInfo.DeviceFolder.Title));
                    adbInfo.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// After a folder is added to the database its Id is not equal to the imported Id 
        /// (some DeviceFolder.Ids are equal, but occupied by other devices, etc). This 
        /// method adjusts the ParentFolderIds so no device is orphan.
        /// </summary>
        /// <param name="addressBook">The imported address book.</param>
        /// <param name="oldFolderId">The ParentFolderId to adjust</param>
        /// <param name="newFolderId">The ParentFolderId that will replace oldFolderId.</param>
        private void AdjustFolderIds(AddressBookImport addressBook, int oldFolderId, int newFolderId)
        {
            // Folder ids are rewritten in place across the whole import, so any later folder whose
            // Parent pointed at the old id now points at the new one before it is inserted.
            foreach (AddressBookDeviceFolderInfo adbInfo in addressBook.FoldersImported)
            {
                if (adbInfo.DeviceFolder.Id == oldFolderId && MarkRemapped(adbInfo.DeviceFolder))
                {
                    adbInfo.DeviceFolder.Id = newFolderId;                    
                }

                // A placeholder parent is created when none is set, so the Parent.Id comparison
                // below never meets a null; that placeholder's Id is whatever a new DeviceFolder
                // holds by default.
                if (adbInfo.DeviceFolder.Parent == null)
                {
                    adbInfo.DeviceFolder.Parent = new DeviceFolder();
                }

                if (adbInfo.DeviceFolder.Parent.Id == oldFolderId && MarkRemapped(adbInfo.DeviceFolder.Parent))
                {
                    adbInfo.DeviceFolder.Parent.Id = newFolderId;
                }
            }


            // Devices are remapped in the same pass as folders, so a device whose ParentFolderId
            // held the imported id follows its folder to the id the data store assigned on insert.
            foreach (AddressBookDeviceInfo adbInfo in addressBook.DevicesImported)
            {
                if (adbInfo.Device.ParentFolderId == oldFolderId && MarkRemapped(adbInfo.Device))
                {
                    adbInfo.Device.ParentFolderId = newFolderId;
                }
            }
        }

        /// <summary>
        /// For each AddressBookDeviceInfo found in AddressBook.DevicesImported, 
        /// add that device to the database, if it does not have an ErrorMessage.
        /// </summary>
        /// <param name="addressBook">The address book imported. </param>
        private void AddImportedDevicesToDatabase(AddressBookImport addressBook)
        {
            foreach (AddressBookDeviceInfo adbInfo in addressBook.DevicesImported)
            {
                try
                {
                    // Entries already marked with an ErrorMessage are not retried; a failed insert
                    // records its message so the caller can report it per device.
                    if (!String.IsNullOrEmpty(adbInfo.ErrorMessage))
                        continue;

                    Builder.CoordinatorDataStore.DeviceAdd(adbInfo.Device);                    
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(String.Format("Address book import device {0}: the likely cause is a unique constraint violation on the ID, the Address or the Title", adbInfo.Device.Title));
                    adbInfo.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Open exported video file.
        /// </summary>
        public void Navigator_DevicesOpenExportedVideoFile(TreeNode node)
        {
            // The dialog is created once and reused, so filters and title are built on the first
            // open only, while InitialDirectory is reset on every open.
            if (_openFileDialogExportedVideoFile == null)
            {
                // Create the open file dialog.
                _openFileDialogExportedVideoFile = new OpenFileDialog();
                _openFileDialogExportedVideoFile.SupportMultiDottedExtensions = true;

                // Open file dialog title.
                _openFileDialogExportedVideoFile.Title = CoordinatorText.GetText(TextId.OPEN_VIDEO_FILE);
                
                // File filters defined based on what's supported from HAL.
                _openFileDialogExportedVideoFile.Filter = GetExportedVideoFileFilters();

                // Set extension to *.* since *.tv cannot map properly with some devices.
                _openFileDialogExportedVideoFile.FileName = "*.*";
                // The older dialog style is kept, along with the "*.*" file name, for how filters
                // are matched.
                _openFileDialogExportedVideoFile.AutoUpgradeEnabled = false;
                _openFileDialogExportedVideoFile.RestoreDirectory = true;
            }

            // Default exported video file path to what's saved in config.
            _openFileDialogExportedVideoFile.InitialDirectory = Builder.CollectorPanel.ExportFolder;

            // Only Cancel returns early; any other result goes on to playback with the chosen file
            // name.
            if (_openFileDialogExportedVideoFile.ShowDialog(Builder.FormMain) == DialogResult.Cancel) return;
            PlaybackLocalFile(_openFileDialogExportedVideoFile.FileName);
        }

        public void PlaybackLocalFile(string fullFilePath)
        {
            // A file still being written by an export task is refused, so a partial file is never
            // opened.
            if (Builder.CoordinatorTasks.IsExportingFile(fullFilePath))
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.FILE_NOT_READY));
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // Close any video currently opened on the display because we are going to use the same controller to display the opened local file.
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayers)
            {
                if (player.Video.IsLocalFilePlayback)
                {
                    Builder.CoordinatorViewer.CameraClose(player.Video.Camera);
                }
            }
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.LOADING_EXPORT_FILE));
            try
            {
                var video = Builder.CoordinatorHal.PlaybackLocalFileOpen(fullFilePath);
                // If the file does not fit in memory the method returns inside the try, so the
                // status message and wait cursor reset at the end are skipped.
                if (Builder.CoordinatorViewer.IsPlaybackFitMemory(video) == false)
                {
                    MessageBox.Show(CoordinatorText.GetText(TextId.LOCAL_FILE_NOT_ENOUGH_MEMORY));
                    return;
                }

                // Load the bookmark.
                List<BookmarkInfo> bookmarks = null;
                if (video != null)
                {
                    Builder.CoordinatorViewer.VideoOpenPlaybackLocalFile(video, fullFilePath);
                    // Set Start time and End Time
                    Builder.CoordinatorController.SetTimelineSelection(video.LocalFilePlayback.StartTime, video.LocalFilePlayback.EndTime);

                    VideoFileTag tag = new VideoFileTag();
                    tag.LoadFromFile(fullFilePath);
                    bookmarks = tag.GetBookmarks();

                    // Attach the bookmark to video display.
                    Builder.CoordinatorViewer.VideoPlayersSelected[0].Tag = bookmarks;

                    Builder.CoordinatorController.TimelineBookmarkAdd(video.Camera, bookmarks, false);
                }

                if (video is VideoView)
                {
                    VideoView videoView = (video as VideoView);
                    if (videoView.IsDewarpEnabled)
                    {
                        // Position is treated as a percentage of the drawing surface. On a 640x480
                        // surface, X=50 and Y=25 give pixel (320, 120).
                        PointF position = new PointF((float)(videoView.DrawingSurface.Width * videoView.Position.X / 100), (float)(videoView.DrawingSurface.Height * videoView.Position.Y / 100));
                        Builder.CoordinatorViewer.VideoViewOpen(video, videoView.DisplayType, position, bookmarks);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.OPEN_FILE_MESSAGE_CANT_OPEN),
                                CoordinatorText.GetText(TextId.OPEN_FILE_TITLE_CANT_OPEN),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                CoordinatorLogging.LogError(e);
            }

            Builder.FormMain.ShowStatusMessage(string.Empty);
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Get the exported video file filter to put in the open file dialog.
        /// </summary>
        private string GetExportedVideoFileFilters()
        {
            // Get the list of supported device type by HAL
            var deviceTypes = Builder.CoordinatorHal.SupportedDeviceTypes;

            StringBuilder sbFilters = new StringBuilder();
            // The result has the form "All Files (*.*) | *.* | <Type> Files (*.a;*.b) | *.a;*.b".
            // Only outer '|' characters are trimmed, so spaces next to the separators stay.
            sbFilters.AppendFormat("| All Files (*.*) | *.*");

            foreach (var type in deviceTypes)
            {
                string typeFilter = GetExportedVideoFileFilter(type);
                
                if (typeFilter != null)
                    sbFilters.AppendFormat("| {0}", typeFilter);
            }

            return sbFilters.ToString().Trim(new char[] { '|' });
        }

        /// <summary>
        /// Get the desired filter to be appended in the open file dialog.
        /// </summary>
        private string GetExportedVideoFileFilter(DeviceType deviceType)
        {
            // Get the list of supported extensions for local file playback based on device type.
            string[] extensions = Builder.CoordinatorHal.GetExportedVideoFileExtensionsForDeviceType(deviceType);
            // Device types that report no extensions get no filter entry.
            if (extensions == null) return null;

            StringBuilder sbExtensions = new StringBuilder();
            foreach (var item in extensions)
            {
                sbExtensions.AppendFormat(";*.{0}", item);
            }

            string items = sbExtensions.ToString();
            // The loop puts a ';' before each extension, so trimming leaves "*.a;*.b". An empty
            // array gives an empty pattern and is still added as an entry.
            items = items.ToString().Trim(new char[] { ';' });

            return string.Format("{0} Files ({1}) | {1}", DeviceTypeConverter.GetDisplayText(deviceType), items);
        }

        // Device to add devices to the tree navigator using devices list in the manager
        public void Navigator_DevicesDeviceManagement(TreeNode devicesNode)
        {
            Builder.FormMain.Update();

            // The management window is created once and kept for the life of this object.
            if (_coordinatorDeviceManagement == null)
            {
                _coordinatorDeviceManagement = new CoordinatorDeviceManagement();
            }

            _coordinatorDeviceManagement.ShowForm();
        }

        /// <summary>
        /// Show the Firmware upload form for multiple device selection.
        /// </summary>
        /// <param name="node"></param>
        public void Navigator_DevicesBulkFirmwareUpload(TreeNode node)
        {
            Builder.FormMain.Update();

            // Click handlers are attached only when the form is first created, so reopening it
            // never adds them twice.
            if (_formDevicesFirmwareUploadBulk == null)
            {
                _formDevicesFirmwareUploadBulk = new FormDevicesFirmwareUpload();
                _formDevicesFirmwareUploadBulk.buttonSchedule.Click += new EventHandler(BulkFirmwareUpload_ButtonSchedule_Click);
                _formDevicesFirmwareUploadBulk.buttonUploadNow.Click += new EventHandler(BulkFirmwareUpload_ButtonUploadNow_Click);
            }

            _formDevicesFirmwareUploadBulk.ShowDialog(Builder.FormMain);
        }

        void BulkFirmwareUpload_ButtonUploadNow_Click(object sender, EventArgs e)
        {
            if (_formDevicesFirmwareUploadBulk.IsValid())
            {
                // Upload now means a task scheduled at the current time that is kept after it
                // completes.
                CreateTaskForFirmwareUpload(_formDevicesFirmwareUploadBulk, DateTime.Now, false);
                _formDevicesFirmwareUploadBulk.Close();
            }
        }

        void BulkFirmwareUpload_ButtonSchedule_Click(object sender, EventArgs e)
        {
            if (_formDevicesFirmwareUploadBulk.IsValid())
            {
                FormTaskStartDate dateForm = new FormTaskStartDate(true);
                dateForm.ButtonNowText = CoordinatorText.GetText(TextId.UPDATE);
                // Cancelling the date dialog leaves the upload form open with its selections.
                if (dateForm.ShowDialog(Builder.FormMain) == DialogResult.Cancel)
                {
                    dateForm.Close();
                    return;
                }

                //create a new task for each source to destination device selection
                CreateTaskForFirmwareUpload(_formDevicesFirmwareUploadBulk, dateForm.ScheduledDateTime, dateForm.RemoveTaskOnCompleted);
                _formDevicesFirmwareUploadBulk.Close();
            }
        }

        private void CreateTaskForFirmwareUpload(FormDevicesFirmwareUpload formServerFirmwareUploadBulk, DateTime taskStartTime, bool removeTaskWhenCompleted)
        {
            // One task is created per checked device, all sharing the same firmware file and start
            // time; with nothing checked, no task is created.
            foreach (var destinationDevice in formServerFirmwareUploadBulk.CheckedDestinationDevices)
            {
                ScheduledTaskFirmwareUpload task = new ScheduledTaskFirmwareUpload();
                task.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
                task.MachineName = Environment.MachineName;
                task.Type = ScheduledTaskTypeEnum.FirmwareUpload;
                task.ScheduledTime = taskStartTime;
                task.Status = ScheduledTaskStatusEnum.Pending;
                task.StatusMessage = CoordinatorText.GetText(TextId.PENDING);
                task.RemoveTaskWhenCompleted = removeTaskWhenCompleted;
                task.CanCancelWhileInProgress = true;
                
                task.Device = destinationDevice;
                task.FirmwareFilepath = formServerFirmwareUploadBulk.FirmwareFileLocation;

                Builder.CoordinatorTasks.AddTask(task);
            }
        }

        /// <summary>
        /// Show the form for multiple device selection,
        /// send that data to the server for 'schedule for now', or
        /// to open the form for scheduling a time, then send to
        /// the server.
        /// </summary>
        /// <param name="node"></param>
        public void Navigator_DevicesBulkDeviceConfiguration(TreeNode node)
        {
            Builder.FormMain.Update();
            Builder.StatusBar.Message = CoordinatorText.GetText(TextId.GATHERING_DEVICE_DATA_FOR_CONFIG);
            UseWaitCursor = true;

            // A new bulk form is created on every call, so handlers are attached to that instance
            // only. The wait cursor set above is cleared by VisibleChanged.
            _formDeviceConfigureBulk = new FormDevicesConfigureBulk();
            _formDeviceConfigureBulk.VisibleChanged += new EventHandler(FormDeviceConfigureBulk_VisibleChanged);
            _formDeviceConfigureBulk.buttonConfigureNow.Click += new EventHandler(FormDeviceConfigureBulk_ButtonNow_Click);
            _formDeviceConfigureBulk.buttonSchedule.Click += new EventHandler(FormDeviceConfigureBulk_buttonSchedule_Click);
            _formDeviceConfigureBulk.ShowDialog(Builder.FormMain);
        }

        void FormDeviceConfigureBulk_VisibleChanged(object sender, EventArgs e)
        {
            // This fires when the form is shown and again when it is hidden, so the status and
            // wait cursor are cleared as soon as the form appears.
            Builder.StatusBar.Message = "";
            UseWaitCursor = false;
        }

        void FormDeviceConfigureBulk_ButtonNow_Click(object sender, EventArgs e)
        {
            CreateTaskForConfigureBulk(DateTime.Now, false);
            // Destination devices are refreshed in the tree only for immediate configuration;
            // scheduled runs do not refresh them here.
            foreach (Device device in _formDeviceConfigureBulk.CheckedDestinationDevices)
            {
                _navigator.DeviceUpdate(device);
            }
            _formDeviceConfigureBulk.Close();
        }

        void FormDeviceConfigureBulk_buttonSchedule_Click(object sender, EventArgs e)
        {
            FormTaskStartDate dateForm = new FormTaskStartDate(true);
            dateForm.ButtonNowText = CoordinatorText.GetText(TextId.CONFIGURE);
            if (dateForm.ShowDialog(Builder.FormMain) == DialogResult.Cancel)
            {
                dateForm.Close();
                return;
            }
            CreateTaskForConfigureBulk(dateForm.ScheduledDateTime, dateForm.RemoveTaskOnCompleted);
            _formDeviceConfigureBulk.Close();
        }

        private void CreateTaskForConfigureBulk(DateTime when, bool removeTaskOnCompleted)
        {
            //create a new task for each source to destination device selection
            foreach (Device device in _formDeviceConfigureBulk.CheckedDestinationDevices)
            {
                ScheduledTaskBulkConfiguration task = new ScheduledTaskBulkConfiguration();
                task.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
                task.MachineName = Environment.MachineName;
                task.Type = ScheduledTaskTypeEnum.BulkConfiguration;
                task.ScheduledTime = when;
                task.Status = ScheduledTaskStatusEnum.Pending;
                task.StatusMessage = CoordinatorText.GetText(TextId.PENDING);
                task.RemoveTaskWhenCompleted = removeTaskOnCompleted;
                task.CanCancelWhileInProgress = true;

                task.Device = device;
                // Every task gets the same Settings reference from the source device, so the
                // source must be chosen before the tasks are created.
                task.BulkConfigurationData = _formDeviceConfigureBulk.SourceDevice.Settings;
                Builder.CoordinatorTasks.AddTask(task);
            }
        }

        /// <summary>
        /// Recorders and access control panels are listed together. Panels carry no MAC address,
        /// and ids from the two sources are not told apart.
        /// </summary>
        public List<DeviceManager.ExistingDevice> GetExistingDevices()
        {
            var list = new List<DeviceManager.ExistingDevice>();
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                DeviceManager.ExistingDevice existingDevice = new DeviceManager.ExistingDevice();
                existingDevice.Id = device.Id;
                existingDevice.IPAddress = device.Address;
                existingDevice.Username = device.UserName;
                existingDevice.Password = device.Password;
                existingDevice.MacAddress = device.MacAddress;
                list.Add(existingDevice);
            }
            foreach (AccessControlPanel panel in Builder.CoordinatorDataStore.AccessControlPanels)
            {
                DeviceManager.ExistingDevice existingDevice = new DeviceManager.ExistingDevice();
                existingDevice.Id = panel.Id;
                existingDevice.IPAddress = panel.Address;
                existingDevice.Username = panel.UserName;
                existingDevice.Password = panel.Password;
                list.Add(existingDevice);
            }
            return list;
        }

        public void DeviceManagerRefresh(object sender, EventArgs e)
        {
            RefreshDeviceManagerList();
        }

        public void RefreshDeviceManagerList()
        {
            // cycle thru Address Book to see if devices already exist there
            // Also make sure the devices all have the necessary configuration settings
            AddDevicesToDeviceManager(Builder.CoordinatorDataStore.Devices);
            
            // Add Access Control Panels to Device Manager
            AddDevicesToDeviceManager(Builder.CoordinatorDataStore.AccessControlPanels);
        }

        // TruDeviceExplorer-1: It adds devices to the List collection of deviceManager
        public void AddDevicesToDeviceManager(List<Device> devices)
        {
            foreach (var device in devices)
            {
                AddDeviceToDeviceManager(device);
            }
        }

        // Overload to Add Access Control Panels to the List collection of deviceManager
        public void AddDevicesToDeviceManager(List<AccessControlPanel> panels)
        {
            foreach (var panel in panels)
            {
                AddAccessPanelToDeviceManager(panel);
            }
        }

        /// <summary>
        /// Add the devices to the TruDevice collection through HAL.
        /// This could be used by the other component of Application to add the devices to the TruDevice collection.
        /// </summary>
        /// <param name="device"></param>
        public void AddDeviceToDeviceManager(Device device)
        {
            DeviceManager.Device deviceManagerDevice = CreateDeviceManagerDevice(device);

            //Add existing device to Device Manager and add the devices to TruDevice collection
            DeviceManager.Builder.CoordinatorDeviceManager.AddToTruNavList(deviceManagerDevice);

            // Add all the Cameras to the Device Manager
            foreach (Camera camera in device.Cameras)
            {
                // Only IP cameras are registered; analog cameras attached to the recorder are
                // skipped.
                if (camera.IsIpCamera == false) continue;
                
                var deviceManagerIPCamera = CreateDeviceManagerDevice(camera, device.Title);
	            DeviceManager.Builder.CoordinatorDeviceManager.AddToTruNavList(deviceManagerIPCamera);
            }

            // Panoramic cameras are registered without the IP camera check.
            foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                var deviceManagerIPCamera = CreateDeviceManagerDevice(panoramicCamera, device.Title);
	            DeviceManager.Builder.CoordinatorDeviceManager.AddToTruNavList(deviceManagerIPCamera);
            }
        }

        DeviceManager.Device CreateDeviceManagerDevice(Device device)
        {
            return new DeviceManager.Device()
            {
                IPAddress = device.Address,
                Port = device.Port,
                Username = device.UserName,
                Password = device.Password,
                Model = device.Model,
                HttpPort = device.HttpPort,
                IsInTruNav = true,
                SerialNumber = device.SerialNumber,
                Firmware = device.FirmwareVersion,
                Dhcp = device.IsDhcpEnabled,
                Activated = true,
                Title = device.Title,
                MacAddress = device.MacAddress,
                XmlReset = (device.Type == DeviceType.VS500VR || device.Type == DeviceType.TP700 || device.Type == DeviceType.Vision || device.Type == DeviceType.vBoxR),
                ManualAdd = true,
                Type = DeviceManager.DeviceType.Recorder,
            };
        }

        DeviceManager.Device CreateDeviceManagerDevice(Camera camera, string parent)
        {
            return new DeviceManager.Device()
            {
                IPAddress = camera.Address,
                Port = camera.Port,
                Username = camera.UserName,
                Password = camera.Password,
                Model = camera.Model,
                HttpPort = 80, // DefaultProperties set port to 80
                IsInTruNav = true,
                SerialNumber = string.Empty,
                Firmware = camera.FirmwareVersion,
                Dhcp = camera.Dhcp,
                Activated = true,
                Title = camera.Title,
                MacAddress = camera.MacAddress,
                Type = DeviceManager.DeviceType.Camera,
                AssignedTo = parent
            };
        }
    }
}
