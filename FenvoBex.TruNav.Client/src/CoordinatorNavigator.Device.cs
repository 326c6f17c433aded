/*
 * Handles the device commands from the navigator tree: configuring a device, saving and loading
 * configuration files, firmware upload, renaming and removing devices. Most commands are split in
 * two. A Navigator_ method shows the wait cursor and a status message and starts the work through
 * CoordinatorHal, and a separate public method finishes it and clears the wait state. The
 * _retrievingDeviceConfiguration field is shared by the configure and download paths. A device
 * holds cameras directly and also through its encoders and panoramic cameras, so the walks here
 * usually cover all three groups.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region Configuration

        /// <summary>
        /// Starts an interactive configuration session for one device. It refuses when
        /// CoordinatorViewer reports memory in the limited range. Otherwise it shows the wait
        /// cursor and a status message, raises _retrievingDeviceConfiguration and asks
        /// CoordinatorHal to retrieve the configuration. The configuration form is shown by
        /// DeviceConfigurationRetrieved, which acts only while that flag is set.
        /// </summary>
        public void Navigator_DeviceConfigure(TreeNode node, Device device)
        {
            try
            {
                // make sure the display is updated before processing new command, otherwise update doesn't happen until user closing the config window. This is causing TVN crash.
                Builder.FormMain.Update();

                // In cases where memory is running low, do not allow devices to be configured, so that
                // memory resources are freed up as much as possible.  This should help
                // make sure the app doesn't crash due to an out of memory exception later.
                if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
                {
                    // The memory check comes before any state is changed, so returning here leaves
                    // the cursor, status bar and flag untouched.
                    MessageBox.Show(CoordinatorText.GetText(TextId.PleaseFreeMemoryBeforeConfiguringDevices));
                    return;
                }

                UseWaitCursor = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.RetrievingDeviceConfiguration));
                // Raised before the request is made. DeviceConfigurationRetrieved returns without
                // doing anything while it is false, and Navigator_DeviceConfigurationDownload will
                // not start while it is true.
                _retrievingDeviceConfiguration = true;
                Builder.CoordinatorHal.ConfigurationDeviceRetrieve(device);
            }
            catch (Exception ex)
            {
                // Any failure undoes the flag and wait cursor set above, so a later retrieval
                // result is ignored and new downloads are not blocked.
                _retrievingDeviceConfiguration = false;
                UseWaitCursor = false;
                // For a device that is not connected, its tree node and stored record are
                // refreshed before the error is logged and reported.
                if (!device.IsConnected)
                {
                    _navigator.DeviceUpdate(device);
                    Builder.CoordinatorDataStore.DeviceUpdate(device);
                }
                CoordinatorLogging.LogError("Couldn't retrieve configuration", ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.ConfigurationFailed));

                // The raw exception text is shown in a message box in addition to the localized
                // error in the status bar.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Finishes the session begun by Navigator_DeviceConfigure. A call made while
        /// _retrievingDeviceConfiguration is false is dropped. The flag is cleared before any work,
        /// so only one result per request gets through. The retrieved configuration is saved, the
        /// tree refreshed and permissions reapplied, and then the device's configuration form is
        /// shown modally.
        /// </summary>
        public void DeviceConfigurationRetrieved(Device device)
        {
            if (!_retrievingDeviceConfiguration)
            {
                return;
            }
            _retrievingDeviceConfiguration = false;

            // save the changed configuration
            Builder.CoordinatorDataStore.DeviceUpdate(device);

            // update the encoder node
            // if you don't update the entire tree you are updating
            // the wrong device.
            DeviceUpdate(device);

            // apply to permissions after the device has been updated on disk.
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

            // The HAL may return no form for a device, and that case ends with an information
            // message naming the device title. The status text and wait cursor are cleared before
            // either branch, so neither stays up while a modal window is open.
            Form form = Builder.CoordinatorHal.ConfigurationDeviceGetUi(device);
            Builder.FormMain.ShowStatusMessage("");
            UseWaitCursor = false;
            if (form == null)
            {
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DeviceHasNoSpecialConfigurationActionsAvailable),device.Title), CoordinatorText.GetText(TextId.Information));
                return;
            }
            // ShowDialog blocks until the user closes the form. A form shown modally is not
            // disposed when it closes, so it is disposed explicitly here.
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Runs before configuration changes are saved. It shows the wait cursor and a saving
        /// message. All video from the device is closed when the device is disconnected or when its
        /// capabilities say video is lost after a configuration change.
        /// </summary>
        public void DeviceConfigurationChanging(Device device)
        {
            UseWaitCursor = true;
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.ConfigurationChangesBeingSaved));

            if (!device.IsConnected || device.Capabilities.LosesVideoAfterConfigurationChanged)
            {
                Builder.CoordinatorViewer.CamerasClose(device);
            }
        }

        /// <summary>
        /// Brings the client in line with a device whose configuration has just changed. It closes
        /// video that no longer applies and fills in missing Tag objects. It prunes cameras removed
        /// from encoders and panoramic cameras, and refreshes the tree, viewer, controls and
        /// permissions. Last it writes an audit entry. The wait cursor and status message from
        /// DeviceConfigurationChanging are cleared first.
        /// </summary>
        public void ConfigurationDeviceChanged(Device device)
        {
            try
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage("");

                // A device that is no longer connected has all its video closed and its stored
                // notifications deleted by device id.
                if (!device.IsConnected)
                {
                    Builder.CoordinatorViewer.CamerasClose(device);
                    //Cleanup notifications on camera deletion 
                    Builder.CoordinatorDataStore.NotificationsDeleteForDevice(device.Id);
                }

                // Cameras hidden by the new configuration but still open are closed. Every camera
                // without a Tag gets a new CameraInfo, which later code such as
                // UpdateEventMonitorCountOnDeviceDelete reads with an as cast.
                foreach (Camera camera in device.Cameras)
                {
                    if (!camera.IsVisible && camera.IsOpen)
                    {
                        Builder.CoordinatorViewer.CameraClose(camera);
                    }
                    if (camera.Tag == null)
                    {
                        camera.Tag = new CameraInfo();
                    }
                }
                foreach (Encoder encoder in device.Encoders)
                {
                    HandleDeletedCameras(encoder);
                }
                foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
                {
                    HandleDeletedPanoramicCamera(cameraPanoramic);
                }

                // When the device has encoders, an open player is closed if it shows a camera of
                // this device that can no longer be found among the device's own, encoder or
                // panoramic cameras. The Device check keeps players showing other devices open.
                if (device.Encoders.Count > 0)
                {
                    foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayers)
                    {
                        if (!IsPlayerCameraAvailableInDevice(device, player.Video.Camera) && player.Video.Camera.Device == device)
                            Builder.CoordinatorViewer.CameraClose(player.Video.Camera);
                    }
                }

                // The same check runs when the device has panoramic cameras, so a device with
                // panoramic cameras but no encoders still gets its stale players closed.
                if (device.PanoramicCameras.Count > 0)
                {
                    foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayers)
                    {
                        if (!IsPlayerCameraAvailableInDevice(device, player.Video.Camera) && player.Video.Camera.Device == device)
                            Builder.CoordinatorViewer.CameraClose(player.Video.Camera);
                    }
                }

                // The device is updated and permissions reapplied before its tree node is rebuilt.
                // The node is then expanded together with each encoder and panoramic camera node,
                // so their updated camera lists are visible.
                DeviceUpdate(device);

                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                RefreshDeviceTreeNode(device);
                _navigator.DeviceExpandNode(device, true);
                foreach (Encoder encoder in device.Encoders)
                {
                    _navigator.DeviceExpandNode(encoder, true);
                }
                foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
                {
                    _navigator.DeviceExpandNode(cameraPanoramic, true);
                }

                //update viewer
                Builder.CoordinatorViewer.DeviceUpdate(device);
                Builder.CoordinatorController.UpdateControls();


                // The audit entry is written only when every step above has completed; any
                // exception skips it.
                string description = CoordinatorText.GetText(TextId.DeviceConfigurationChanged);
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.DeviceConfigurationChanged, device.Title, description);
            }
            catch (DuplicateTitleException)
            {
                // A duplicate title only resets the cursor, with no status error, unlike the other
                // failures below.
                UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                // Other failures appear in the status bar with their raw message.
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
        }

        /// <summary>
        /// The tree's trigger-alarm-output command goes straight to
        /// NavigatorCaption_ShowTriggerOutputs.
        /// </summary>
        public void Navigator_DeviceTriggerAlarmOutput(TreeNode node, Device device)
        {
            NavigatorCaption_ShowTriggerOutputs(device);
        }

        /// <summary>
        /// Delete camera nodes from tree if they no longer exist for the encoder
        /// </summary>
        private void HandleDeletedCameras(Encoder encoder)
        {
            // The encoder and each of its cameras get a default Tag object if one is missing, and
            // cameras the configuration made invisible are closed.
            if (encoder.Tag == null)
            {
                encoder.Tag = new DeviceInfo();
            }
            foreach (Camera camera in encoder.Cameras)
            {
                if (camera.Tag == null)
                {
                    camera.Tag = new CameraInfo();
                }
                if (!camera.IsVisible)
                {
                    Builder.CoordinatorViewer.CameraClose(camera);
                }
            }

            // With no tree node for the encoder there is nothing to compare against, so pruning
            // stops here.
            TreeNode deviceNode = _navigator.DeviceNodeFind(encoder);
            if (deviceNode == null)
            {
                return;
            }

            // Each child node holds its Camera in Tag. A camera that is still in the tree but
            // missing from encoder.Cameras has its video closed and its map, logical-view and
            // collector entries removed. The tree nodes themselves are left in place, and
            // ConfigurationDeviceChanged refreshes the device node afterwards.
            foreach (TreeNode cameraNode in deviceNode.Nodes)
            {
                Camera camera = cameraNode.Tag as Camera;

                if (!encoder.Cameras.Contains(camera))
                {
                    Builder.CoordinatorViewer.CameraClose(camera);
                    Builder.CoordinatorNavigator.MapDeleteCamera(camera);
                    Builder.CoordinatorNavigator.LogicalViewDeleteCamera(camera);
                    Builder.CoordinatorCollector.RemoveItems(camera);
                }
            }
        }

        /// <summary>
        /// Delete camera nodes from tree if they no longer exist for the panoramic camera
        /// </summary>
        private void HandleDeletedPanoramicCamera(CameraPanoramic cameraPanoramic)
        {
            // Works the same way as HandleDeletedCameras, applied to the camera list of a
            // panoramic camera device.
            if (cameraPanoramic.Tag == null)
            {
                cameraPanoramic.Tag = new DeviceInfo();
            }

            foreach (Camera camera in cameraPanoramic.Cameras)
            {
                if (camera.Tag == null)
                {
                    camera.Tag = new CameraInfo();
                }
                if (!camera.IsVisible)
                {
                    Builder.CoordinatorViewer.CameraClose(camera);
                }
            }

            TreeNode deviceNode = _navigator.DeviceNodeFind(cameraPanoramic);
            if (deviceNode == null)
            {
                return;
            }

            // For example, a panoramic device whose tree shows three camera nodes but whose
            // Cameras list now holds two has the missing camera closed and removed from maps,
            // logical view and collector.
            foreach (TreeNode cameraNode in deviceNode.Nodes)
            {
                Camera camera = cameraNode.Tag as Camera;

                if (!cameraPanoramic.Cameras.Contains(camera))
                {
                    Builder.CoordinatorViewer.CameraClose(camera);
                    Builder.CoordinatorNavigator.MapDeleteCamera(camera);
                    Builder.CoordinatorNavigator.LogicalViewDeleteCamera(camera);
                    Builder.CoordinatorCollector.RemoveItems(camera);
                }
            }
        }

        /// <summary>
        /// Returns true when playerCamera equals any camera held directly by the device, by one of
        /// its encoders or by one of its panoramic cameras. The search stops at the first match and
        /// returns false only after all three groups are checked. The comparison uses
        /// playerCamera's Equals.
        /// </summary>
        private bool IsPlayerCameraAvailableInDevice(Device device, Camera playerCamera)
        {
            foreach (Camera camera in device.Cameras)
            {
                if (playerCamera.Equals(camera))
                {
                    return (true);
                }
            }
            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if (playerCamera.Equals(camera))
                    {
                        return (true);
                    }
                }
            }
            foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
            {
                foreach (Camera camera in cameraPanoramic.Cameras)
                {
                    if (playerCamera.Equals(camera))
                    {
                        return (true);
                    }
                }
            }
            return (false);
        }

        /// <summary>
        /// Walks the same three camera groups. Encoder and panoramic cameras are passed with their
        /// own owner rather than with the top device.
        /// </summary>
        private void CamerasHideShow(Device device)
        {
            foreach (Camera cameraActive in device.Cameras)
            {
                CameraHideShow(device, cameraActive);
            }

            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera cameraSelected in encoder.Cameras)
                {
                    CameraHideShow(encoder, cameraSelected);
                }
            }

            foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
            {
                foreach (Camera cameraSelected in cameraPanoramic.Cameras)
                {
                    CameraHideShow(cameraPanoramic, cameraSelected);
                }
            }
        }

        /// <summary>
        /// Only invisible cameras are closed, while every camera, visible or not, has its navigator
        /// entry updated.
        /// </summary>
        private void CameraHideShow(Device device, Camera camera)
        {
            if (!camera.IsVisible)
            {
                Builder.CoordinatorViewer.CameraClose(camera);
            }
            _navigator.CameraUpdate(camera);
        }

        /// <summary>
        /// Handles an inline rename in the tree and returns the title the device ends up with. If
        /// DeviceTitleExists reports the name as taken, a duplicate message is shown and the old
        /// title is returned without saving. Otherwise the title comes from NodeTextEdited, which
        /// is given the device's MaxTitleLength, and is saved to the data store and pushed to the
        /// viewer.
        /// </summary>
        public string Navigator_DeviceTitleEdited(TreeNode node, Device device, string newName)
        {
            if (Builder.CoordinatorDataStore.DeviceTitleExists(device, newName))
            {
                string caption = CoordinatorText.GetText(TextId.DuplicateEntry);
                MessageBox.Show(CoordinatorText.GetText(TextId.DeviceNameExists), caption);
                return (device.Title);
            }
            device.Title = NodeTextEdited(node, device.Title, newName, device.Capabilities.MaxTitleLength);

            Builder.CoordinatorDataStore.DeviceUpdate(device);
            Builder.CoordinatorViewer.DeviceUpdate(device);
            return (device.Title);
        }

        /// <summary>
        /// Opens the single-device firmware upload dialog. The form is created once and kept in
        /// _formServerFirmwareUploadDevice. Its button handlers are attached only when it is
        /// created, so reopening it does not subscribe them again. Each opening sets the target
        /// device and device type and then shows the form modally over the main form.
        /// </summary>
        public void Navigator_DeviceUploadFirmware(TreeNode node, Device device)
        {
            // make sure the display is updated before processing new command, otherwise update doesn't happen until user closing the config window. This is causing TVN crash.
            Builder.FormMain.Update();
            if (_formServerFirmwareUploadDevice == null)
            {
                _formServerFirmwareUploadDevice = new FormDevicesFirmwareUpload();
                _formServerFirmwareUploadDevice.buttonSchedule.Click += FormServerFirmwareUploadSingleDevice_ButtonSchedule_Click;
                _formServerFirmwareUploadDevice.buttonUploadNow.Click += FormServerFirmwareUploadSingleDevice_ButtonUploadNow_Click;
            }
            _formServerFirmwareUploadDevice.CheckedDestinationDevice = device;
            _formServerFirmwareUploadDevice.DeviceType = device.Type;
            _formServerFirmwareUploadDevice.ShowDialog(Builder.FormMain);
        }

        /// <summary>
        /// Only when the form's IsValid passes is a task created to run at DateTime.Now, not
        /// removed on completion, and the form closed. An invalid form stays open.
        /// </summary>
        private void FormServerFirmwareUploadSingleDevice_ButtonUploadNow_Click(object sender, EventArgs e)
        {
            if (_formServerFirmwareUploadDevice.IsValid())
            {
                DeviceFirmwareUpload(DateTime.Now, false);
                _formServerFirmwareUploadDevice.Close();
            }
        }

        /// <summary>
        /// After validation, a start time is chosen in FormTaskStartDate, whose now button is
        /// relabeled as upload. Cancelling returns and keeps the firmware form open. Otherwise the
        /// chosen time and remove-on-completion choice are passed to the task.
        /// </summary>
        private void FormServerFirmwareUploadSingleDevice_ButtonSchedule_Click(object sender, EventArgs e)
        {
            if (_formServerFirmwareUploadDevice.IsValid())
            {
                FormTaskStartDate form = new FormTaskStartDate(true);
                form.buttonNow.Text = CoordinatorText.GetText(TextId.Upload);
                if (form.ShowDialog(Builder.FormMain) == DialogResult.Cancel)
                {
                    form.Close();
                    return;
                }
                DeviceFirmwareUpload(form.ScheduledDateTime, form.RemoveTaskOnCompleted);
                _formServerFirmwareUploadDevice.Close();
            }
        }

        /// <summary>
        /// Saves a device's configuration to a file the user picks. It returns at once while
        /// _retrievingDeviceConfiguration is set, so a new download is not started while a
        /// retrieval or download is pending. The flag and wait cursor are raised only after a file
        /// name is chosen, and DeviceConfigurationFileDownloaded clears them.
        /// </summary>
        public void Navigator_DeviceConfigurationDownload(TreeNode node, Device device)
        {
            try
            {
                // make sure the display is updated before processing new command, otherwise update doesn't happen until user closing the config window. This is causing TVN crash.
                Builder.FormMain.Update();
                if (_retrievingDeviceConfiguration)
                {
                    return;
                }
                // Status text and cursor are cleared before the modal save dialog opens.
                Builder.FormMain.ShowStatusMessage("");
                UseWaitCursor = false;

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.RestoreDirectory = true;
                dialog.Filter = GetOpenDialogFilter(device);
                // The default name is the device type's display text, the title and the current
                // time. A type text T and the title Lobby give "T Lobby " followed by the time as
                // yyyy-MM-dd HH-mm-ss. Dashes replace colons, which Windows file names do not
                // allow.
                dialog.FileName = string.Format("{0} {1} {2:yyyy-MM-dd HH-mm-ss}", DeviceTypeConverter.GetDisplayText(device.Type), device.Title, DateTime.Now);
                dialog.Title = CoordinatorText.GetText(TextId.SaveConfiguration);
                DialogResult dialogResult = dialog.ShowDialog(Builder.FormMain);
                // Abort and Cancel end the command with nothing sent; any other result is taken as
                // a chosen file.
                if (dialogResult == DialogResult.Abort || dialogResult == DialogResult.Cancel)
                {
                    return;
                }

                UseWaitCursor = true;
                _retrievingDeviceConfiguration = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.RetrievingConfiguration));
                Builder.CoordinatorHal.ConfigurationDeviceFileDownload(device, dialog.FileName);
            }
            catch (Exception ex)
            {
                // On failure the flag is cleared so later downloads are not blocked.
                _retrievingDeviceConfiguration = false;
                UseWaitCursor = false;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Ends a download started by Navigator_DeviceConfigurationDownload. It clears the pending
        /// flag, reports the configuration as retrieved and removes the wait cursor. The file name
        /// is not used here.
        /// </summary>
        public void DeviceConfigurationFileDownloaded(Device device, string filename)
        {
            _retrievingDeviceConfiguration = false;
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.ConfigurationRetrieved));

            UseWaitCursor = false;
        }

        /// <summary>
        /// Sends a configuration file to a device. After a file is picked, the device's disk
        /// analysis and search windows are hidden and its video closed before CoordinatorHal
        /// uploads the file. The finally block clears the wait cursor whenever this method exits,
        /// including right after the upload call returns and after a cancelled dialog.
        /// </summary>
        public void Navigator_DeviceConfigurationUpload(TreeNode node, Device device)
        {
            try
            {
                // make sure the display is updated before processing new command, otherwise update doesn't happen until user closing the config window. This is causing TVN crash.
                Builder.FormMain.Update();

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = GetOpenDialogFilter(device);
                dialog.Title = CoordinatorText.GetText(TextId.OpenConfiguration);
                // With AutoUpgradeEnabled false, OpenFileDialog uses the older dialog style
                // instead of the Vista-style one.
                dialog.AutoUpgradeEnabled = false;
                dialog.RestoreDirectory = true;
                DialogResult dialogResult = dialog.ShowDialog(Builder.FormMain);

                if (dialogResult == DialogResult.Abort || dialogResult == DialogResult.Cancel)
                {
                    return;
                }

                HideDiskAnalysis(device);
                HideSearch(device);
                UseWaitCursor = true;
                Builder.CoordinatorViewer.CamerasClose(device);
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.UploadingConfiguration));
                Builder.CoordinatorHal.ConfigurationDeviceFileUpload(device, dialog.FileName);
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessageError(ex.Message);
                MessageBox.Show(ex.Message);
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        public void DeviceConfigurationFileUploaded(Device device, string filename)
        {
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.ConfigurationUploaded));
            // An encoder is marked connected at once. Any other device is marked disconnected and
            // disconnected synchronously, and its tree node, store record and permissions are
            // refreshed; it is stored as rebooting (not verified), so the ping brings it back.
            if (device is Encoder)
            {
                device.IsConnected = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceIsAvailable));
                return;
            }
            else
            {
                if (!device.IsConnected)
                {
                    Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceIsAvailable));

                }
                device.IsConnected = false;
                Builder.CoordinatorHal.DisconnectSync(device);
                DeviceUpdateForReboot(device);
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            }
            UseWaitCursor = false;
        }

        /// <summary>
        /// Builds the Filter string for the open and save dialogs from the device's configuration
        /// file extensions. A null device gives only the all-files filter. A null extension list
        /// gives a pattern from the device type name, so type name X gives "Configuration files
        /// (*.X.config)|*.X.config". Otherwise non-empty extensions are joined, so {"cfg", "",
        /// "bin"} gives "Configuration Files (*.cfg;*.bin)|*.cfg;*.bin|All files (*.*)|*.*".
        /// </summary>
        private string GetOpenDialogFilter(Device device)
        {
            if (device == null)
            {
                return ("All files (*.*)|*.*");
            }
            if (device.Capabilities.ConfigurationFileExtension == null)
            {
                return (string.Format("Configuration files (*.{0}.config)|*.{0}.config", device.Type.ToString()));
            }
            string deviceTypesAsString = string.Empty;
            string filter = string.Empty;
            foreach (string extension in device.Capabilities.ConfigurationFileExtension)
            {
                if (extension != null && extension!= string.Empty)
                {
                    deviceTypesAsString = deviceTypesAsString + "*." + extension + ";";
                }
            }
            // Removes the trailing separator left by the loop, turning "*.cfg;*.bin;" into
            // "*.cfg;*.bin". If no extension was usable the string stays empty and the all-files
            // filter is used.
            deviceTypesAsString = deviceTypesAsString.TrimEnd(';');
            if (deviceTypesAsString.Length > 0)
            {
                filter = string.Format("{0} ({1})|{2}|{3}", "Configuration Files", deviceTypesAsString, deviceTypesAsString, "All files (*.*)|*.*");
            }
            else
            {
                filter = "All files (*.*)|*.*";
            }

            return (filter);
        }
        #endregion Configuration

        #region Firmware

        /// <summary>
        /// Passes the cached firmware upload form, which holds the chosen device and upload
        /// settings, to CreateTaskForFirmwareUpload along with the start time and the completion
        /// option.
        /// </summary>
        private void DeviceFirmwareUpload(DateTime when, bool removeTaskWhenCompleted)
        {
            CreateTaskForFirmwareUpload(_formServerFirmwareUploadDevice, when, removeTaskWhenCompleted);
        }

        #endregion Firmware

        #region Device

        /// <summary>
        /// The tree node is deleted only after DeviceDelete returns true; a false leaves the tree
        /// unchanged.
        /// </summary>
        public void Navigator_DeviceRemove(TreeNode node, Device device)
        {
            if (!DeviceDelete(device, true))
            {
                return;
            }
            _navigator.DeviceDelete(device);
        }

        /// <summary>
        /// Works like Navigator_DeviceRemove but skips the yes/no delete prompt. The task and
        /// recording checks in DeviceDelete still run and may show messages.
        /// </summary>
        public void Navigator_DeviceRemoveSilently(Device device)
        {
            if (!DeviceDelete(device, false))
            {
                return;
            }
            _navigator.DeviceDelete(device);
        }
        /// <summary>
        /// Deletes a device.  If doPromptUser is true, the
        /// routine will prompt the user to confirm this action,
        /// click no and you will be returned with a false value.
        /// </summary>
        /// <param name="device">Device to delete</param>
        /// <param name="doPromptUser">True to allow the user to cancel the operation</param>
        private bool DeviceDelete(Device device, bool doPromptUser)
        {
            // The task check, the optional confirmation and the recording check each return false
            // before DeviceDeleteDoSilently is reached.
            if (!UserApprovesRemovingScheduledTasks(device))
            {
                return (false);
            }

            if (doPromptUser)
            {
                // Panoramic cameras get camera wording in both the caption and the message; all
                // other devices get the DVR/NVR device wording.
                string deviceLabel = device is CameraPanoramic ? CoordinatorText.GetText(TextId.CameraDevice) : CoordinatorText.GetText(TextId.DvrNvrDevice);
                if (MessageBox.Show(device is CameraPanoramic ? CoordinatorText.GetText(TextId.DeleteCameraMessage) : CoordinatorText.GetText(TextId.DeleteDeviceMessage), deviceLabel, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return (false);
                }
            }

            if (!DeviceCheckRecordingStatus(device))
            {
                return (false);
            }
            try
            {
                UseWaitCursor = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Searching));
                // The status and cursor are reset here only if the delete completes; on failure
                // the catch blocks reset the cursor.
                DeviceDeleteDoSilently(device);
                Builder.FormMain.ShowStatusMessage("");
                UseWaitCursor = false;

                TruLogixNotificationsDeviceDelete(device);

                // The device manager entry is removed by MAC address, or by serial number when the
                // MAC is null or empty.
                string macaddress = device.MacAddress;
                if (string.IsNullOrEmpty(macaddress))
                {
                    macaddress = device.SerialNumber;
                }

                DeviceManager.Builder.CoordinatorDeviceManager.RemoveDeviceFromList(macaddress);

                return (true);
            }
            catch (CameraNotAllowedToBeDeletedException ex)
            {
                // A camera that may not be deleted has the exception message shown under its own
                // caption, and false is returned, so the tree node stays.
                UseWaitCursor = false;
                string caption = CoordinatorText.GetText(TextId.CameraDeleteNotAllowed);
                MessageBox.Show(ex.Message, caption);
                return (false);
            }
            catch (Exception e)
            {
                UseWaitCursor = false;
                string message = CoordinatorText.GetText(TextId.FailedToRemoveDevice);
                CoordinatorLogging.LogError(message, e);
                MessageBox.Show(message);
                return (true);
            }
        }

        /// <summary>
        /// Returns false as soon as CamerasCheckRecordingStatus rejects the device's own cameras or
        /// the cameras of any encoder or panoramic camera. Deletion continues only when every group
        /// passes.
        /// </summary>
        private bool DeviceCheckRecordingStatus(Device device)
        {
            if (!CamerasCheckRecordingStatus(device.Cameras))
            {
                return (false);
            }
            foreach (Encoder encoder in device.Encoders)
            {
                if (!CamerasCheckRecordingStatus(encoder.Cameras))
                {
                    return (false);
                }
            }
            foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
            {
                if (!CamerasCheckRecordingStatus(cameraPanoramic.Cameras))
                {
                    return (false);
                }
            }
            return (true);
        }

        /// <summary>
        /// An active task blocks removal outright, and scheduled tasks need a yes from the user.
        /// Once both checks pass, all tasks of the device are removed, even when none existed.
        /// </summary>
        private bool UserApprovesRemovingScheduledTasks(Device device)
        {
            string caption = device is CameraPanoramic ? CoordinatorText.GetText(TextId.CameraDevice) : CoordinatorText.GetText(TextId.DvrNvrDevice);
            if (Builder.CoordinatorTasks.IsTaskInProgress(device))
            {
                MessageBox.Show( CoordinatorText.GetText(TextId.ThisDeviceHasAnActiveTask), caption);
                return (false);
            }
            if (Builder.CoordinatorTasks.HasTasksScheduled(device))
            {
                if (MessageBox.Show( CoordinatorText.GetText(TextId.DeleteExistingTaskForDevice), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return (false);
                }
            }
            Builder.CoordinatorTasks.RemoveAllTasks(device);
            return (true);

        }
        /// <summary>
        /// Deletes without any prompt or check: all tasks are removed first, followed by the same
        /// cleanup as a confirmed delete.
        /// </summary>
        private void DeviceDeleteSilently(Device device)
        {
            Builder.CoordinatorTasks.RemoveAllTasks(device);
            DeviceDeleteDoSilently(device);
        }
        /// <summary>
        /// Deletes a device without user interaction. Windows, bookmarks, open video, collector
        /// items and the device manager registration tied to the device go first. The store and HAL
        /// records are then handled by kind. An encoder or panoramic camera has its cameras deleted
        /// one by one and its parent saved again. Any other device is deleted as a whole and
        /// disconnected. Notification polling is stopped last.
        /// </summary>
        private void DeviceDeleteDoSilently(Device device)
        {
            HideDiskAnalysis(device);
            HideSearch(device);
            HideDigitalOutputForm(device);
            Builder.CoordinatorBookmarks.BookmarksDelete(device);
            Builder.CoordinatorViewer.CamerasClose(device);
            Builder.CoordinatorCollector.RemoveItems(device);
            UnRegisterWithDeviceManager(device);

            if (device is Encoder)
            {
                Encoder encoder = device as Encoder;
                Builder.CoordinatorNavigator.MapDeleteDevice(encoder);
                Builder.CoordinatorNavigator.LogicalViewDeleteDevice(encoder);
                // The event monitor count is taken before the camera list is cleared below;
                // clearing first would leave hot-tile cameras uncounted.
                UpdateEventMonitorCountOnDeviceDelete(device);
                foreach (Camera camera in encoder.Cameras)
                {
                    Builder.CoordinatorDataStore.CameraDelete(camera);
                }
                Builder.CoordinatorHal.EncoderDelete(encoder);
                encoder.Cameras.Clear();
                // After the encoder's cameras are emptied, the parent device is saved again.
                Builder.CoordinatorDataStore.DeviceUpdate(encoder.ParentDevice);
            }
            else if (device is CameraPanoramic)
            {
                CameraPanoramic cameraPanoramic = device as CameraPanoramic;
                Builder.CoordinatorNavigator.MapDeleteDevice(cameraPanoramic);
                Builder.CoordinatorNavigator.LogicalViewDeleteDevice(cameraPanoramic);
                UpdateEventMonitorCountOnDeviceDelete(device);
                foreach (Camera camera in cameraPanoramic.Cameras)
                {
                    // Each camera of a panoramic device has its video tasks cancelled, video
                    // closed and collector items removed before its stored record is deleted.
                    Builder.CoordinatorTasks.VideoTasksCancel(camera);
                    Builder.CoordinatorViewer.CameraClose(camera);
                    Builder.CoordinatorCollector.RemoveItems(camera);
                    Builder.CoordinatorDataStore.CameraDelete(camera);
                }
                Builder.CoordinatorHal.CameraPanoramicDelete(cameraPanoramic);
                cameraPanoramic.Cameras.Clear();
                // The panoramic camera is taken out of its parent's list before the parent is
                // saved, so the saved parent no longer contains it.
                cameraPanoramic.ParentDevice.PanoramicCameras.Remove(cameraPanoramic);
                Builder.CoordinatorDataStore.DeviceUpdate(cameraPanoramic.ParentDevice);
            }
            else
            {
                Builder.CoordinatorNavigator.MapDeleteDevice(device);
                Builder.CoordinatorNavigator.LogicalViewDeleteDevice(device);
                UpdateEventMonitorCountOnDeviceDelete(device);
                // Child camera lists are emptied in memory before the whole device is deleted from
                // the store and disconnected synchronously.
                foreach (Encoder encoder in device.Encoders)
                {
                    encoder.Cameras.Clear();
                }
                foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
                {
                    cameraPanoramic.Cameras.Clear();
                }
                Builder.CoordinatorDataStore.DeviceDelete(device);
                Builder.CoordinatorHal.DisconnectSync(device);
            }

            // Polling is stopped only in standalone mode, and only for devices whose capabilities
            // say they need notification polling.
            if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode && device.Capabilities.RequiresNotificationPolling)
            {
                Builder.CoordinatorHal.NotificationStop(device);
            }
        }

        /// <summary>
        /// Removes the device and its networked children from the device manager's list, using the
        /// MAC address in lowercase with dashes. For example, 0A:1B:2C:3D:4E:5F becomes
        /// 0a-1b-2c-3d-4e-5f. IP cameras without a MAC are removed by address and port instead.
        /// Nothing is removed when the device itself has no MAC.
        /// </summary>
        private void UnRegisterWithDeviceManager(Device device)
        {
            if (!string.IsNullOrEmpty(device.MacAddress))
            {
                string macAddressStrDashSep = device.MacAddress.ToLower().Replace(':', '-');
                DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(macAddressStrDashSep);

                foreach (Camera c in device.Cameras)
                {
                    if (c.IsIpCamera)
                    {
                        if (string.IsNullOrEmpty(c.MacAddress))
                        {
                            DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(c.Address, c.Port);
                        }
                        else
                        {
                            macAddressStrDashSep = c.MacAddress.ToLower().Replace(':', '-');
                            DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(macAddressStrDashSep);
                        }
                    }
                }

                foreach (Encoder e in device.Encoders)
                {
                    macAddressStrDashSep = e.MacAddress.ToLower().Replace(':', '-');
                    DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(macAddressStrDashSep);
                }

                foreach (CameraPanoramic cp in device.PanoramicCameras)
                {
                    macAddressStrDashSep = cp.MacAddress.ToLower().Replace(':', '-');
                    DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(macAddressStrDashSep);
                }
            }
        }

        /// <summary>
        /// Calls EventMonitorCameraRemove once per hot-tile camera and recurses into encoders and
        /// panoramic cameras. Two hot tiles on the device and one on an encoder make three calls.
        /// Cameras whose Tag is not a CameraInfo are skipped.
        /// </summary>
        private void UpdateEventMonitorCountOnDeviceDelete(Device device)
        {
            foreach (Camera c in device.Cameras)
            {
                CameraInfo ecc = c.Tag as CameraInfo;
                if (ecc != null && ecc.IsHotTile)
                    Builder.CoordinatorViewer.EventMonitorCameraRemove();
            }
            foreach (Encoder encoder in device.Encoders)
            {
                UpdateEventMonitorCountOnDeviceDelete(encoder);
            }
            foreach (CameraPanoramic cameraPanoramic in device.PanoramicCameras)
            {
                UpdateEventMonitorCountOnDeviceDelete(cameraPanoramic);
            }
        }

        /// <summary>
        /// Makes one EventMonitorCameraRemove call when the camera's CameraInfo marks it as a hot
        /// tile, and none when the Tag is missing or of another type.
        /// </summary>
        public void UpdateEventMonitorCountOnCameraDelete(Camera camera)
        {
            CameraInfo ecc = camera.Tag as CameraInfo;
            if (ecc != null && ecc.IsHotTile)
                Builder.CoordinatorViewer.EventMonitorCameraRemove();
        }

        #endregion Device

        /// <summary>
        /// Closes the disk analysis wait form only while it is visible; a hidden form is left as it
        /// is.
        /// </summary>
        public void FormWaitClose()
        {
            if (_formWaitRetrievingDiskAnalysis.Visible)
            {
                _formWaitRetrievingDiskAnalysis.Close();
            }
        }
    }
}
