/*
 * Runs device-level actions from the navigator tree and keeps the tree, the data store and open
 * viewers in step with each device's state. Disk analysis works in two steps:
 * Navigator_DeviceRunDiskAnalysis starts a retrieval and blocks on a wait dialog, then
 * CoordinatorHal_DiskAnalysisResultsRetrieved builds and shows the analysis form, whose track
 * double-clicks open playback. DeviceUpdate is the central reconciliation: it removes tree nodes
 * for encoders, panoramic cameras and cameras the device no longer owns, gives new children
 * default tags, copies connection and verification state down to children, and then refreshes the
 * navigator and data store. Firmware, reboot, offline, report and encoder handlers mostly change
 * device state and then call DeviceUpdate or its navigator and data-store counterparts.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Events and methods regarding primary NAVIGATOR/TRUVISION interaction.
    /// </summary>
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// Right click->Disk Analysis
        /// </summary>
        /// <param name="node"></param>
        /// <param name="device"></param>
        public void Navigator_DeviceRunDiskAnalysis(TreeNode node, Device device)
        {
            // Closes any analysis form still open and clears the field, so that only the form
            // about to be created is tracked.
            if (_formDiskAnalysis != null)
            {
                _formDiskAnalysis.Close();
                _formDiskAnalysis = null;
            }

            try
            {
                // When this check is true, the user must confirm first, because the device's open
                // cameras are closed before the analysis runs; any answer other than Yes cancels
                // with nothing changed.
                if (Builder.CoordinatorController.IsAnyVideoDrvmeCsCd(device))
                {
                    string message = CoordinatorText.GetText(TextId.Navigator_TextClosingRemotePlaybackOnYourCurrentWindowsLogonMayCauseAnotherUserToExperienceAFailureDuringTheOperationYouAreAboutToPerform);
                    string title = CoordinatorText.GetText(TextId.Common_TextWarning);
                    if (MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    Builder.CoordinatorViewer.CamerasClose(device);
                }                    
                
                // Devices with the CameraAnalysis capability are handed straight to the disk
                // analysis client; the others go through the asynchronous HAL retrieval, whose
                // results arrive in CoordinatorHal_DiskAnalysisResultsRetrieved.
                if (device.Capabilities.CameraAnalysis)
                {
                    Builder.CoordinatorDiskAnalysisClient.DiskAnalysisShow(device);
                }
                else
                {
                    // The wait cursor set here is cleared by the results handler or by the catch
                    // below; ShowDialog then blocks this method until the modal wait form is
                    // closed.
                    UseWaitCursor = true;
                    Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Common_MessageRetrievingDiskAnalysis));
                    Builder.CoordinatorHal.DiskAnalysisRetrieve(device);
                    _formWaitRetrievingDiskAnalysis.ShowDialog();
                    _formWaitRetrievingDiskAnalysis.Update();
                }
            }
            catch (Exception exception)
            {
                // A failure may mean the device has dropped off, so a disconnected device is
                // refreshed in the tree and the store before the error is reported.
                if (!device.IsConnected)
                {
                    _navigator.DeviceUpdate(device);
                    Builder.CoordinatorDataStore.DeviceUpdate(device);
                }

                UseWaitCursor = false;
                CoordinatorLogging.LogError("Couldn't run disk analysis", exception);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.Common_MessageErrorRetrievingDiskAnalysis));
                FormWaitClose();
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Show the DiskAnalysis form.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="results"></param>
        public void CoordinatorHal_DiskAnalysisResultsRetrieved(Device device, System.Collections.Generic.List<SearchResult> results)
        {
            // Closes the wait dialog first, so the blocked ShowDialog in
            // Navigator_DeviceRunDiskAnalysis returns whatever the outcome.
            FormWaitClose();

            // Nothing is shown if the device has been removed from the data store while results
            // were pending, or if the result list is empty; only the cursor and status line are
            // reset.
            if (Builder.CoordinatorDataStore.GetDevice(device.Id) == null || results.Count == 0)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(String.Empty);
                return;
            }

            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Common_MessageRetrievingDiskAnalysisUi));

            try
            {
                // The finally block below resets the cursor and status text both on success and on
                // the early return from the catch.
                _formDiskAnalysis = Builder.CoordinatorHal.DiskAnalysisGetUi(device, results);
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Couldn't retrieve Disk Analysis Ui", exception);
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.Common_MessageUnableToRetrieveDiskAnalysisUi), device.Title), CoordinatorText.GetText(TextId.Common_TextDiskAnalysis));
                return;
            }
            finally
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(String.Empty);
            }

            // A null return without an exception is reported to the user with the same message as
            // a thrown failure.
            if (_formDiskAnalysis == null)
            {
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.Common_MessageUnableToRetrieveDiskAnalysisUi), device.Title), CoordinatorText.GetText(TextId.Common_TextDiskAnalysis));
                return;
            }
            _formDiskAnalysis.Icon = Builder.FormMain.Icon;
            _formDiskAnalysis.Owner = Builder.FormMain;
            // The FormClosed handler clears _formDiskAnalysis, and double-clicked tracks are
            // routed to OpenCamerasForPlayback with the device, start time and camera numbers.
            _formDiskAnalysis.FormClosed += FormDiskAnalysis_FormClosed;
            _formDiskAnalysis.TracksDoubleClicked += OpenCamerasForPlayback;
            _formDiskAnalysis.Show();
        }

        /// <summary>
        /// Resolves each camera number against the device itself and then against every encoder,
        /// and opens all matches together in playback at the given start time; numbers that match
        /// nothing are skipped.
        /// </summary>
        public void OpenCamerasForPlayback(Device device, DateTime startTime, System.Collections.Generic.List<int> cameraNumbers)
        {
            System.Collections.Generic.List<Camera> camerasInTracks = new System.Collections.Generic.List<Camera>();

            foreach (int cameraNumber in cameraNumbers)
            {
                Camera camera = GetCameraByNumber(device, cameraNumber);
                if(camera != null)
                {
                    camerasInTracks.Add(camera);
                }
            }
            // A number is looked up on every encoder, so one number can add several cameras, e.g.
            // number 2 matched by a direct camera and by a camera on each of two encoders adds
            // three cameras.
            foreach (int cameraNumber in cameraNumbers)
            {
                foreach (Encoder encoder in device.Encoders)
                {
                    Camera camera = GetCameraByNumber(encoder, cameraNumber);
                    if (camera != null)
                    {
                        camerasInTracks.Add(camera);
                    }
                }
            }
            try
            {
                Builder.CoordinatorViewer.CamerasOpenPlayback(camerasInTracks, startTime);
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Couldn't open video from disk analysis screen", exception);
                Builder.FormMain.Cursor = Cursors.Default;
                Builder.FormMain.ShowStatusMessage(string.Empty);
            }
        }

        /// <summary>
        /// Checks direct cameras by Number first, then the child cameras of each panoramic camera
        /// by Slot, and returns the first match or null. For example, with a direct camera numbered
        /// 3 and a panoramic child in slot 3, number 3 returns the direct camera.
        /// </summary>
        private Camera GetCameraByNumber(Device device, int cameraNumber)
        {
            foreach (Camera candidate in device.Cameras)
            {
                if (candidate.Number == cameraNumber)
                    return candidate;
            }
            foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                foreach (Camera candidate in panoramicCamera.Cameras)
                {
                    if (candidate.Slot == cameraNumber)
                        return candidate;
                }
            }
            return null;
        }

        /// <summary>
        /// Clearing the field lets the next run start without trying to close a form that is
        /// already gone.
        /// </summary>
        private void FormDiskAnalysis_FormClosed(object sender, FormClosedEventArgs e)
        {
            _formDiskAnalysis = null;
        }

        /// <summary>
        /// After a move, permissions are reapplied to every folder, device and camera, not only the
        /// moved device.
        /// </summary>
        public void Navigator_DeviceMoved(TreeNode node, Device device)
        {
            Builder.CoordinatorDataStore.DeviceUpdate(device);
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
        }

        private void HideDiskAnalysis(Device device)
        {
            Builder.CoordinatorDiskAnalysisClient.DiskAnalysisHide(device);
        }

        /// <summary>
        /// Closes the camera search form only when it exists, is bound to a device, and that device
        /// has the same Id as the given one.
        /// </summary>
        private void HideSearch(Device device)
        {
            if (Builder.FormCameraSearch == null)
                return;
            if (Builder.FormCameraSearch.Device == null)
                return;
            if (Builder.FormCameraSearch.Device.Id != device.Id)
                return;
            Builder.FormCameraSearch.Close();
        }

        /// <summary>
        /// Before firmware installs, the device's analysis and search views and its cameras are
        /// closed. Non-encoder devices are marked disconnected, so the DeviceUpdate that follows
        /// passes the disconnected state on to their encoders and panoramic cameras.
        /// </summary>
        public void CoordinatorTasks_FirmwareUploadStarted(Device device)
        {
            Builder.StatusBar.Message = CoordinatorText.GetText(TextId.Navigator_TextInstallingFirmware);
            Builder.CoordinatorNavigator.HideDiskAnalysis(device);
            Builder.CoordinatorNavigator.HideSearch(device);
            Builder.CoordinatorViewer.CamerasClose(device);
            if(!(device is Encoder)) device.IsConnected = false;
            DeviceUpdate(device);
        }


        /// <summary>
        /// Only clears the status text set when the upload started; the device itself is not
        /// refreshed here.
        /// </summary>
        public void FirmwareTaskFinish(Device device)
        {
            Builder.StatusBar.Message = string.Empty;
        }
        
        public void BulkConfigurationUploadFinish(Device device)
        {
            DeviceUpdate(device);
        }

        /// <summary>
        /// Rebooting the device is usually a sign that you failed to connect to a device, e.g under HTTPS
        /// it returns multiple times, Update its connected state and verify state. 
        /// Encoder updates are do not need device info.
        /// </summary>
        /// <param name="device"></param>
        public void DeviceUpdateForReboot(Device device)
        {
            // Only disconnected devices go on; a connected device is left untouched.
            if (device.IsConnected) return;

            HideDiskAnalysis(device);
            HideSearch(device);

            // A disconnected encoder is marked connected again and returned without resetting
            // verification or refreshing the tree or store.
            if (device is Encoder)
            {
                device.IsConnected = true;
                return;
            }
            
            ((DeviceInfo)device.Tag).IsVerified = false;

            // Non-encoder devices are marked unverified and then refreshed in both the navigator
            // and the data store.
            _navigator.DeviceUpdate(device);
            Builder.CoordinatorDataStore.DeviceUpdate(device);

        }

        /// <summary>
        /// Handles a disconnected non-encoder device: closes its cameras, deletes its lease, hides
        /// its analysis and search views, and refreshes the tree and store; connected devices and
        /// encoders are ignored.
        /// </summary>
        public void DeviceUpdateOffline(Device device)
        {
            if (device.IsConnected) return;

            if (device is Encoder) return;

            Builder.CoordinatorViewer.CamerasClose(device);
            Builder.CoordinatorLeases.LeaseDeviceDelete(device);

            HideDiskAnalysis(device);
            HideSearch(device);

            _navigator.DeviceUpdate(device);
            Builder.CoordinatorDataStore.DeviceUpdate(device);
        }

        /// <summary>
        /// Update dataset and navigator with new/old/missing cameras and update tags accordingly.
        /// </summary>
        /// <param name="device"></param>
        public void DeviceUpdate(Device device)
        {
            try
            {
                // A device with no tree node is not in the navigator, so there is nothing to
                // reconcile.
                TreeNode deviceNode = _navigator.DeviceNodeFind(device.Id);
                if (deviceNode == null)
                    return;

                // clear out encoders no longer associated with this device
                TreeNode[] toRemove = new TreeNode[deviceNode.Nodes.Count];
                // The child nodes are copied into an array first because the deletions below
                // remove nodes from deviceNode.Nodes while the loop runs.
                deviceNode.Nodes.CopyTo(toRemove, 0);
                foreach (TreeNode node in toRemove)
                {
                    // Each encoder or panoramic node is reconciled recursively first; the delete
                    // helper then removes it only if the device no longer lists it.
                    if (_navigator.IsEncoderNode(node))
                    {
                        DeviceUpdate(node.Tag as Encoder);
                        DeleteEncoderAndCloseCameras(device, node.Tag as Encoder);
                    }
                    else if (_navigator.IsPanoramicCameraNode(node))
                    {
                        DeviceUpdate(node.Tag as CameraPanoramic);
                        DeletePanoramicCameraAndCloseCameras(device, node.Tag as CameraPanoramic);
                    }

                    if (_navigator.IsCameraNode(node))
                    {
                        Camera camera = (Camera)node.Tag;
                        // A camera node whose camera the data store no longer has on this device
                        // is removed everywhere it is referenced: viewer, map, logical view, event
                        // monitor counts, tasks, tree and notifications.
                        if (!Builder.CoordinatorDataStore.DeviceContainsCamera(device, camera.Id))
                        {
                            CameraClose(camera);
                            Builder.CoordinatorNavigator.MapDeleteCamera(camera);
                            Builder.CoordinatorNavigator.LogicalViewDeleteCamera(camera);
                            Builder.CoordinatorNavigator.UpdateEventMonitorCountOnCameraDelete(camera);
                            Builder.CoordinatorTasks.RemoveAllTasks(camera);
                            _navigator.CameraDelete(camera);
                            TruLogixNotificationsCameraDelete(camera);
                        }
                    }

                }

                // verify that all cameras have CameraInfo
                foreach (Camera camera in device.Cameras)
                {
                    // Cameras added since the last update have no tag yet; code elsewhere in this
                    // method casts tags to their info types, so missing tags are filled with
                    // defaults.
                    if (camera.Tag == null)
                    {
                        camera.Tag = new CameraInfo();
                    }
                }

                // verify that all encoders and their child cameras have DeviceInfo and CameraInfo
                foreach (Encoder encoder in device.Encoders)
                {
                    if (encoder.Tag == null)
                    {
                        encoder.Tag = new DeviceInfo();
                    }

                    // Encoders take the parent's connection state. Their verified flag copies the
                    // parent's DeviceInfo when the parent has one, and otherwise follows
                    // IsConnected, e.g. a connected parent with no tag gives verified encoders.
                    encoder.IsConnected = device.IsConnected;
            
                    if (device.Tag == null)
                    {
                        ((DeviceInfo)encoder.Tag).IsVerified = device.IsConnected;
                    }
                    else
                    {
                        ((DeviceInfo)encoder.Tag).IsVerified = ((DeviceInfo)device.Tag).IsVerified;    
                    }
                    
                    foreach (Camera camera in encoder.Cameras)
                    {
                        if (camera.Tag == null)
                        {
                            camera.Tag = new CameraInfo();
                        }
                    }
                }

                // verify that all panoramic cameras and their child cameras have DeviceInfo and CameraInfo
                foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                {
                    // Panoramic cameras get the same treatment as encoders: a default DeviceInfo,
                    // the parent's connection state, and verification from the parent's tag or,
                    // when that is missing, from IsConnected.
                    if (panoramicCamera.Tag == null)
                    {
                        panoramicCamera.Tag = new DeviceInfo();
                    }

                    panoramicCamera.IsConnected = device.IsConnected;

                    if (device.Tag == null)
                    {
                        ((DeviceInfo)panoramicCamera.Tag).IsVerified = device.IsConnected;
                    }
                    else
                    {
                        ((DeviceInfo)panoramicCamera.Tag).IsVerified = ((DeviceInfo)device.Tag).IsVerified;
                    }

                    foreach (Camera camera in panoramicCamera.Cameras)
                    {
                        // Panoramic child cameras get their defaults from
                        // PanoramicCameraSetDefaultCameraInfo rather than a bare new CameraInfo.
                        PanoramicCameraSetDefaultCameraInfo(camera);
                    }
                }

                // update navigator's device and encoders
                _navigator.DeviceUpdate(device);
                // Each child with a tree node is pruned of cameras it no longer owns; children
                // without a node are skipped.
                if (device.Encoders.Count > 0)
                {
                    foreach (Encoder encoder in device.Encoders)
                    {
                        TreeNode encoderNode = _navigator.DeviceNodeFind(encoder.Id);
                        if (encoderNode != null)
                        {
                            encoder.IsConnected = device.IsConnected;
                            EncoderUpdate(encoderNode, encoder);
                        }
                    }
                }

                // update navigator's panoramic camera
                if (device.PanoramicCameras.Count > 0)
                {
                    foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                    {
                        TreeNode panoramicCameraNode = _navigator.DeviceNodeFind(panoramicCamera.Id);
                        if (panoramicCameraNode != null)
                        {
                            panoramicCamera.IsConnected = device.IsConnected;
                            PanoramicCameraUpdate(panoramicCameraNode, panoramicCamera);
                        }
                    }
                }

                // The data store is updated last, after the tree has been reconciled.
                Builder.CoordinatorDataStore.DeviceUpdate(device);
            }
            catch (DuplicateTitleException)
            {
            }
            catch (Exception exception)
            {
                // Any other failure is shown on the status line only. A DuplicateTitleException,
                // caught above, is ignored with no message at all.
                Builder.FormMain.ShowStatusMessageError(exception.Message);
            }
        }

        /// <summary>
        /// Deletion only happens when the device no longer lists the encoder; its cameras are
        /// closed before its node is removed.
        /// </summary>
        private void DeleteEncoderAndCloseCameras(Device device, Encoder encoder)
        {
            if (device.Encoders.Contains(encoder))
                return;
            CamerasClose(encoder.Cameras);
            _navigator.DeviceDelete(encoder);
        }

        private void DeletePanoramicCameraAndCloseCameras(Device device, CameraPanoramic panoramicCamera)
        {
            if (device.PanoramicCameras.Contains(panoramicCamera))
                return;
            CamerasClose(panoramicCamera.Cameras);
            _navigator.DeviceDelete(panoramicCamera);
        }

        /// <summary>
        /// Removes camera nodes under an encoder whose camera is no longer in its Cameras list,
        /// closing the camera and deleting it from the data store, collector and tree.
        /// </summary>
        private void EncoderUpdate(TreeNode deviceNode, Device encoder)
        {
            TreeNode[] toRemove = new TreeNode[deviceNode.Nodes.Count];
            deviceNode.Nodes.CopyTo(toRemove, 0);
            foreach (TreeNode node in toRemove)
            {
                if (_navigator.IsCameraNode(node))
                {
                    Camera camera = (Camera)node.Tag;
                    if (!encoder.Cameras.Contains(camera))
                    {
                        Builder.CoordinatorViewer.CameraClose(camera);
                        Builder.CoordinatorDataStore.CameraDelete(camera);
                        Builder.CoordinatorCollector.RemoveItems(camera);
                        _navigator.CameraDelete(camera);
                    }
                }
            }
        }

        /// <summary>
        /// Same pruning as EncoderUpdate, applied to a panoramic camera's node and camera list.
        /// </summary>
        private void PanoramicCameraUpdate(TreeNode deviceNode, Device panoramicCamera)
        {
            TreeNode[] toRemove = new TreeNode[deviceNode.Nodes.Count];
            deviceNode.Nodes.CopyTo(toRemove, 0);
            foreach (TreeNode node in toRemove)
            {
                if (_navigator.IsCameraNode(node))
                {
                    Camera camera = (Camera)node.Tag;
                    if (!panoramicCamera.Cameras.Contains(camera))
                    {
                        Builder.CoordinatorViewer.CameraClose(camera);
                        Builder.CoordinatorDataStore.CameraDelete(camera);
                        Builder.CoordinatorCollector.RemoveItems(camera);
                        _navigator.CameraDelete(camera);
                    }
                }
            }
        }

        public void CoordinatorDataStore_DeviceLicenseChanged(Device device)
        {
            _navigator.DeviceUpdate(device);
        }

        public void Navigator_DeviceCameraCheck(TreeNode node, Device device)
        {
            // Repaints the main form before the camera check is shown.
            Builder.FormMain.Update();
            Builder.CoordinatorCameraCheck.ShowCameraCheck(device);
        }

        public void Navigator_DeviceRunReport(TreeNode node, Device device)
        {
            Builder.FormMain.Update();
            // If verification fails, the device is marked disconnected and refreshed in the tree
            // and store, and no report is run.
            if (!VerifyDeviceIsOnline(device))
            {
                device.IsConnected = false;
                _navigator.DeviceUpdate(device);
                Builder.CoordinatorDataStore.DeviceUpdate(device);
                return;
            }

            // Only one report can run at a time; a busy report service leaves only a status
            // message.
            if (Builder.CoordinatorDeviceReport.IsBusy)
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceReport_MessageUnableToRunDeviceReportBusy));
                return;
            }

            //For Device Report, close all cameras, if drvme/cmss CANNOT use Remote Playback
            if (!Builder.CoordinatorViewer.IsMultiStreamSupport(device))
            {
                // Without multi-stream support, every camera on the device, its encoders and its
                // panoramic cameras must pass the recording-status check; the first failure
                // cancels the report before any camera is closed.
                if (!CamerasCheckRecordingStatus(device.Cameras)) return;

                foreach (Encoder encoder in device.Encoders)
                {
                    if (!CamerasCheckRecordingStatus(encoder.Cameras)) return;
                }

                foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                {
                    if (!CamerasCheckRecordingStatus(panoramicCamera.Cameras)) return;
                }
                Builder.CoordinatorViewer.CamerasClose(device);
            }

            UseWaitCursor = true;
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceReport_MessageRetrievingDeviceReport));
            // The report is retrieved asynchronously; CoordinatorNavigator_DeviceReportCompleted
            // clears the wait cursor and shows it.
            Builder.CoordinatorDeviceReport.DeviceReportRetrieve(device);
        }

        /// <summary>
        /// Returns true only when the device is reachable and its credentials are valid. Each
        /// failure, including any exception, clears the cursor and status text and shows a message
        /// before returning false.
        /// </summary>
        private bool VerifyDeviceIsOnline(Device device)
        {
            try
            {
                string message = CoordinatorText.GetText(TextId.Navigator_TextVerifyingDevice);
                Builder.FormMain.ShowStatusMessage(message);
                UseWaitCursor = true;

                if (!IsReachable(device))
                {
                    // An unreachable device is marked disconnected and unverified.
                    device.IsConnected = false;
                    (device.Tag as DeviceInfo).IsVerified = false;
                    UseWaitCursor = false;
                    Builder.FormMain.ShowStatusMessage(string.Empty);
                    MessageBox.Show(CoordinatorText.GetText(TextId.Navigator_MessageUnableToVerifyThisDevice), CoordinatorText.GetText(TextId.Common_TextDiskAnalysis));
                    return false;
                }

                if (!IsValidCredentials(device))
                {
                    // Invalid credentials leave the device disconnected but with IsVerified set to
                    // true, unlike the unreachable case above.
                    device.IsConnected = false;
                    (device.Tag as DeviceInfo).IsVerified = true;
                    UseWaitCursor = false;
                    Builder.FormMain.ShowStatusMessage(string.Empty);
                    MessageBox.Show(CoordinatorText.GetText(TextId.Navigator_MessageUnableToVerifyThisDevice), CoordinatorText.GetText(TextId.Common_TextDiskAnalysis));
                    return false;
                }

                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(string.Empty);
                return true;
            }
            catch
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(string.Empty);
                MessageBox.Show(CoordinatorText.GetText(TextId.Navigator_MessageUnableToVerifyThisDevice), CoordinatorText.GetText(TextId.Common_TextDiskAnalysis));
                return false;
            }
        }

        public void CoordinatorNavigator_DeviceReportCompleted(Device device)
        {
            // The retrieved-report status text is cleared again right after the report is shown.
            UseWaitCursor = false;
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceReport_MessageRetrievedDeviceReport));
            Builder.CoordinatorDeviceReport.DeviceReportShow();
            Builder.FormMain.ShowStatusMessage(string.Empty);
        }

        public void Navigator_EncodersDelete(TreeNode node, Encoder encoder)
        {
            // The encoder is removed from its parent's list before DeviceUpdate runs, so the
            // reconciliation finds its node stale and DeleteEncoderAndCloseCameras deletes it from
            // the tree.
            Builder.CoordinatorViewer.CamerasClose(encoder);
            Device parentDevice = encoder.ParentDevice;
            parentDevice.Encoders.Remove(encoder);

            Builder.CoordinatorHal.EncoderDelete(encoder);
            DeviceUpdate(parentDevice);

        }

        public void Navigator_EncoderAdd(TreeNode node, Device device)
        {
            // The IsValidIpAddress handler lets the form check the entered address against
            // encoders already in the data store; the encoder is added only when the dialog
            // returns OK.
            FormEncoderAdd formEncoderAdd = Builder.CoordinatorHal.EncoderAddGetUiForm(device);
            formEncoderAdd.IsValidIpAddress += FormEncoderAdd_IsValidIpAddress;
            if (formEncoderAdd.ShowDialog(Builder.FormMain) != DialogResult.OK)
                return;
            EncoderAdd(node, device, formEncoderAdd.Encoder, formEncoderAdd.SelectedEncoderChannelNumbers);
        }

        private void EncoderAdd(TreeNode node, Device device, Encoder encoder, System.Collections.Generic.List<int> encoderCameraNumbers)
        {
            if (encoder == null)
                return;

            // if none specified, select first encoder channel by default
            if (encoderCameraNumbers.Count == 0)
            {
                // This adds channel 0 to the caller's list itself, so the list passed in is
                // changed.
                encoderCameraNumbers.Add(0);
            }

            try
            {
                // A non-null return means the encoder is already present; the returned text is
                // shown as the error and nothing is added.
                string ipAddress = EncoderAlreadyAdded(encoder);

                if (ipAddress != null)
                {
                    Builder.FormMain.ShowStatusMessageError(ipAddress);
                    return;
                }

                // The encoder gets a fresh DeviceInfo, is marked connected and receives the
                // capabilities for its type before the HAL adds it to the device.
                encoder.Tag = new DeviceInfo();

                encoder.IsConnected = true;
                encoder.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(encoder.Type);

                Builder.CoordinatorHal.EncoderAdd(device, encoder, encoderCameraNumbers);
            }
            catch (HalException exception)
            {
                UseWaitCursor = false;
                var message = string.Format(CoordinatorText.GetText(TextId.Navigator_MessageUnableToAddEncoderDevice), encoder.Title, encoder.Address, encoder.Port, exception.Message);
                Builder.FormMain.ShowStatusMessageError(message);
                MessageBox.Show(message, CoordinatorText.GetText(TextId.Navigator_TextCreateAnEncoder));
            }
            catch (Exception exception)
            {
                UseWaitCursor = false;
                var message = string.Format("{0}", exception.Message);
                CoordinatorLogging.LogError(message, exception);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.Navigator_TextCreateAnEncoder));
                MessageBox.Show(message, CoordinatorText.GetText(TextId.Navigator_TextCreateAnEncoder));
            }
        }

        /// <summary>
        /// Returns an empty string when no encoder in any data-store device has this address,
        /// compared ignoring case, and otherwise a message naming the address.
        /// </summary>
        private string FormEncoderAdd_IsValidIpAddress(string ipAddress)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                if (device.Encoders.Count == 0)
                {
                    continue;
                }

                foreach (Encoder encoder in device.Encoders)
                {
                    if (encoder.Address.Equals(ipAddress, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return string.Format(CoordinatorText.GetText(TextId.Navigator_MessageEncoderHasAlreadyBeenAddedIpAddressIs0), ipAddress);
                    }
                }
            }

            return string.Empty;
        }

        public void Navigator_EncoderConfiguration(TreeNode node, Encoder encoder)
        {
            try
            {
                // The form is kept in a field; a null form ends the action quietly, and settings
                // are applied only when the dialog returns OK.
                _encoderConfigurationForm = Builder.CoordinatorHal.ConfigurationEncoderGetUi(encoder);
                if (_encoderConfigurationForm == null)
                    return;
                _encoderConfigurationForm.TestConnection += EncoderConfigurationForm_TestConnection;
                if (_encoderConfigurationForm.ShowDialog(Builder.FormMain) != DialogResult.OK)
                    return;

                Builder.CoordinatorHal.ConfigurationEncoderSet(encoder.ParentDevice, _encoderConfigurationForm);
                
                // Only the parent's navigator node is refreshed after the configuration is set;
                // the data store is not updated here.
                _navigator.DeviceUpdate(encoder.ParentDevice);
            }
            catch (Exception exception)
            {
                UseWaitCursor = false;
                var message = string.Format("{0}", exception.Message);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.Navigator_TextCreateAnEncoder));
                MessageBox.Show(message, CoordinatorText.GetText(TextId.Navigator_TextCreateAnEncoder));
            }
        }
    }
}
