/*
 * Event handlers on the coordinator's navigator that connect, add, edit and delete devices,
 * encoders and panoramic cameras, and refresh the tree when the server reports device ping
 * results. Most handlers run the same way: show a status message and wait cursor, call a
 * synchronous Builder.CoordinatorHal operation, then push the changed device to
 * Builder.CoordinatorDataStore and to the _navigator tree. Connecting or adding a device must set
 * the parent's IsConnected and DeviceInfo verified flag before its encoders and panoramic cameras
 * are initialized, because the children copy those values. Deleting a device or camera can prune
 * the saved custom notification conditions that refer to its Id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region Events 
        #region Device Tree Node Events

        /// <summary>
        /// Opens a modal properties dialog for an encoder and, on OK, copies the edited connection
        /// and contact values back onto the same encoder object. It then tears down cameras, leases
        /// and the connection if the address or port changed, and saves to the data store and tree.
        /// </summary>
        public void Navigator_EncoderProperties(TreeNode node, Encoder encoder)
        {
            Builder.FormMain.Update();
            // A new dialog is built on each call and kept in the formDeviceProperties field, with
            // its status events routed to the main form.
            formDeviceProperties = new FormDeviceProperties();
            formDeviceProperties.StatusMessage       += Builder.FormMain.ShowStatusMessage;
            formDeviceProperties.StatusMessageError  += Builder.FormMain.ShowStatusMessageError;
            formDeviceProperties.TestConnection      += FormDeviceProperties_TestConnection; 
            formDeviceProperties.Device              = encoder;
     
            // Check permissions and set the form to read-only
            bool authorized = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, encoder.Id, PermissionCodeEnum.Modify);
            // Without Modify permission the whole form is read-only, and the connection fields are
            // also disabled one by one.
            formDeviceProperties.ReadOnly = !authorized;

            if (!authorized)
            {
                formDeviceProperties.deviceConnection.textBoxDeviceAddress.Enabled = false;
                formDeviceProperties.deviceConnection.numericUpDownPort.Enabled = false;
                formDeviceProperties.deviceConnection.comboBoxStreamingType.Enabled = false;
                formDeviceProperties.deviceConnection.textBoxUsername.Enabled = false;
                formDeviceProperties.deviceConnection.textBoxPassword.Enabled = false;
            }

            if (Builder.CoordinatorDataStore.IsServerOffline == true)
            {
                formDeviceProperties.SetRemoteOffline();
            }

            // Any result other than OK, including Cancel or closing the window, leaves the encoder
            // unchanged.
            if (formDeviceProperties.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }

            // Both change flags are taken before the assignments below overwrite the encoder's
            // address, port and protocol; computed afterwards they would always be false.
            Boolean addressOrPortChanged   = (encoder.Address         != formDeviceProperties.deviceConnection.DeviceAddress ||
                                              encoder.Port            != formDeviceProperties.deviceConnection.DevicePort);

            Boolean streamingTypeChanged = encoder.StreamingProtocol != formDeviceProperties.deviceConnection.StreamingProtocol;
            
            encoder.Type              = formDeviceProperties.deviceConnection.DeviceType;
            encoder.Title             = formDeviceProperties.deviceConnection.DeviceTitle;
            encoder.Address           = formDeviceProperties.deviceConnection.DeviceAddress;
            encoder.Port              = formDeviceProperties.deviceConnection.DevicePort;
            encoder.StreamingProtocol = formDeviceProperties.deviceConnection.StreamingProtocol;
            encoder.UserName          = formDeviceProperties.deviceConnection.UserName;
            encoder.Password          = formDeviceProperties.deviceConnection.Password;

            // Update device details
            (encoder.Tag as DeviceInfo).Contact.Name                = formDeviceProperties.deviceDetails.ContactName;
            (encoder.Tag as DeviceInfo).Contact.Phone               = formDeviceProperties.deviceDetails.ContactPhone;
            (encoder.Tag as DeviceInfo).Contact.Street              = formDeviceProperties.deviceDetails.ContactStreet;
            (encoder.Tag as DeviceInfo).Contact.City                = formDeviceProperties.deviceDetails.ContactCity;
            (encoder.Tag as DeviceInfo).Contact.StateOrProvince     = formDeviceProperties.deviceDetails.ContactStateOrProvince;
            (encoder.Tag as DeviceInfo).Contact.PostalCode          = formDeviceProperties.deviceDetails.ContactZipOrPostalCode;
            (encoder.Tag as DeviceInfo).Contact.Country             = formDeviceProperties.deviceDetails.ContactRegionOrCountry;
            (encoder.Tag as DeviceInfo).Notes                       = formDeviceProperties.deviceDetails.Notes;

            // A new address, port or streaming protocol makes the open camera channels stale, so
            // they are closed first.
            if (addressOrPortChanged || streamingTypeChanged)
            {
                // Close the channels
                Builder.CoordinatorViewer.CamerasClose(encoder);
            }

            // Port or Address changed, disconnect, delete cameras and leases
            if (addressOrPortChanged)
            {
                // The cameras are deleted from the data store and dropped from the encoder, so
                // they must be found again on the next connect, and the device is then
                // disconnected, its leases removed and it is marked not connected.
                foreach (Camera camera in encoder.Cameras)
                {
                    Builder.CoordinatorDataStore.CameraDelete(camera);
                }
                encoder.Cameras.Clear();
                
                Builder.CoordinatorHal.DisconnectSync(encoder);
                Builder.CoordinatorLeases.LeaseDeviceDelete(encoder);
                encoder.IsConnected = false;
            }

            // Reset all device capabilities
            encoder.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(encoder.Type);
            
            // Update database and navigator
            Builder.CoordinatorDataStore.DeviceUpdate(encoder);
            // Capabilities are reloaded from the device type each time OK is pressed, even when
            // only contact details changed, and the store and tree are updated after that.
            _navigator.DeviceUpdate(encoder);
        }

        /// <summary>
        /// Tests the values typed into the encoder configuration form without saving them: it puts
        /// them on the device for the test and puts the originals back in finally, whether the test
        /// succeeds or throws.
        /// </summary>
        private void EncoderConfigurationForm_TestConnection()
        {    
            Device device = _encoderConfigurationForm.Encoder;
            // A form with no encoder has nothing to test, so the method returns before any status
            // message is shown.
            if (device == null) return;

            // IsConnected is saved as well, because the connection test may change it and the
            // finally block puts it back.
            string     originalTitle    = device.Title;
            string     originalAddress  = device.Address;
            int        originalPort     = device.Port;
            bool       isConnected      = device.IsConnected;
            string     originalPassword = device.Password;

            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.M18_StatusConnectionTestingEncoder));

            try
            {
                device.Title    = _encoderConfigurationForm.EncoderAddUi.EncoderTitle;
                device.Address  = _encoderConfigurationForm.EncoderAddUi.EncoderAddress;
                device.Port     = _encoderConfigurationForm.EncoderAddUi.EncoderPort;
                device.Password = _encoderConfigurationForm.EncoderAddUi.EncoderPassword;

                UseWaitCursor = true;

                // Failure is reported by an exception, which goes to the catch block with the
                // logging and the error status.
                Builder.CoordinatorHal.ConnectionTestSync(device);

                // Update the device and camera capabilities
                if (device is Encoder)
                {
                    // Capabilities are updated only for encoders and are not part of what finally
                    // restores, so they keep the tested values.
                    Builder.CoordinatorHal.UpdateDeviceAndCamerasCapabilities(device);
                }

                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.M2_StatusConnectionSucceeded));
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                CoordinatorLogging.LogError("Connection test to encoder " + device.Address + " failed", ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.M1_StatusConnectionFailed));
            }
            finally
            {
                // Runs after success and failure alike, so the device always leaves this method
                // with its stored title, address, port, password and connection state.
                device.Title    = originalTitle;
                device.Address  = originalAddress;
                device.Port     = originalPort;
                device.IsConnected = isConnected;
                device.Password = originalPassword;
            }
        }

        /// <summary>
        /// Shows the panoramic configuration form supplied by the HAL and applies it on OK. It then
        /// closes views of cameras the configuration removed, refreshes permissions and updates the
        /// parent device's tree node.
        /// </summary>
        public void Navigator_CameraPanoramicConfigure(TreeNode node, CameraPanoramic panoramicCamera)
        {
            try
            {
                Builder.FormMain.Update();
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.M202_DeviceQueryingPanoramicCamerAfterProbeConfigure));

                FormCameraPanoramicConfiguration panoramicCameraUi = Builder.CoordinatorHal.CameraPanoramicConfigurationGetUiForm(panoramicCamera);

                // The copy is taken before the dialog, so that cameras no longer in the list once
                // the dialog closes can be found.
                List<Camera> oldCameras = new List<Camera>(panoramicCamera.Cameras);

                // On cancel nothing is applied and the status message already shown stays on
                // screen.
                if (panoramicCameraUi.ShowDialog(Builder.FormMain) != DialogResult.OK)
                {
                    return;
                }

                UseWaitCursor = true;

                // Views are closed before the configuration is sent to the device.
                CloseDeletedCameraViews(panoramicCamera, oldCameras);

                Builder.FormMain.ShowStatusMessage("Configuring panoramic camera...");

                Builder.CoordinatorHal.CameraPanoramicConfigurationSet(panoramicCamera);

                // Permissions are applied again to the whole tree, because the configuration can
                // change the set of cameras.
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                _navigator.DeviceUpdate(panoramicCamera.ParentDevice);

                Builder.FormMain.ShowStatusMessage("");
                UseWaitCursor = false;
            }
            catch(Exception ex)
            {
                UseWaitCursor = false;
                // The log entry uses the localized format with the camera's title, address and
                // port. The message box text adds the inner exception's message when there is one,
                // for example "Timeout: Connection refused".
                CoordinatorLogging.LogError(
                    string.Format(CoordinatorText.GetText(TextId.M203_DeviceUnableToConfigurePanoraminCamera),
                    panoramicCamera.Title,
                    panoramicCamera.Address,
                    panoramicCamera.Port),
                    ex);

                string exceptionMessage = ex.Message;
                if (ex.InnerException != null)
                {
                    exceptionMessage = String.Format("{0}: {1}", exceptionMessage, ex.InnerException.Message);
                }

                MessageBox.Show(exceptionMessage, CoordinatorText.GetText(TextId.T14_DeviceUnableToConnect));
            }
        }

        /// <summary>
        /// Closes the viewer and removes collector items for every camera in the old list that has
        /// at least one video and is no longer among the panoramic camera's cameras.
        /// </summary>
        private void CloseDeletedCameraViews(CameraPanoramic panoramicCamera, List<Camera> oldCameras)
        {
            // Because the channel IDs remain the same after panoramic configuration,
            // the channel associated with each camera will remain open if it was already 
            // open when the camera was deleted.
            foreach (Camera oldCamera in oldCameras)
            {
                // Cameras with no videos have nothing open to close, so they are skipped even if
                // removed.
                if (oldCamera.Videos.Count > 0 && !panoramicCamera.Cameras.Contains(oldCamera))
                {
                    Builder.CoordinatorViewer.CameraClose(oldCamera);
                    Builder.CoordinatorCollector.RemoveItems(oldCamera);
                }
            }
        }

        public void Navigator_CameraPanoramicDelete(TreeNode node, CameraPanoramic panoramicCamera)
        {
            // DeviceDelete decides whether the delete goes ahead; when it returns false the tree
            // is left unchanged.
            if (!DeviceDelete(panoramicCamera, true))
            {
                return;
            }

            _navigator.DeviceDelete(panoramicCamera);
        }

        /// <summary>
        /// Panoramic cameras use the general device properties handler.
        /// </summary>
        public void Navigator_CameraPanoramicProperties(TreeNode node, CameraPanoramic panoramicCamera)
        {
            Navigator_DeviceProperties(node, panoramicCamera);
        }
        #endregion
        #region Coordinator Server Events

        /// <summary>
        /// Refreshes the connection and verified state of each stored device that has a node in the
        /// tree, from the status the data store holds after a ping. A device whose tree icon would
        /// change may be reconnected or have its cameras closed.
        /// </summary>
        public void CoordinatorServer_DevicePingResponseReceived()
        {
            // Update the navigator
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                // Devices in the data store that are not shown in the tree are skipped.
                if (_navigator.ContainsDevice(device))
                {
                    TreeNode node       = _navigator.DeviceNodeFind(device);
                    bool isConnected    = Builder.CoordinatorDataStore.GetConnectedStatus(device.Id);
                    bool isVerified     = Builder.CoordinatorDataStore.GetVerifiedStatus(device.Id);
                    // A device counts as connected only when it is both connected and verified, so
                    // connected=true and verified=false gives IsConnected=false.
                    device.IsConnected  = isConnected && isVerified;
                    ((DeviceInfo)device.Tag).IsVerified = isVerified;

                    int newImageIndex = _navigator.DeviceImageIndexGet(device);
                    // Nothing further happens unless the icon for the new state differs from the
                    // one shown, which keeps unchanged devices from being reconnected on every
                    // ping.
                    if (node.ImageIndex != newImageIndex)
                    {
                        // If the device was connected prior to this ping, reconnect now
                        if (isConnected && !device.IsConnected && Builder.CoordinatorHal.TestCredentialsSync(device))
                        {
                            // The device was connected before, so try to verify that there is a new connection - credentials and verified status
                            Builder.CoordinatorNavigator.Navigator_DeviceConnect(node, device);
                            device.IsConnected = true;
                        }

                        // The node is redrawn after any reconnect attempt, so it shows the state
                        // that attempt produced.
                        _navigator.DeviceUpdate(device);
                        // A device that is still not connected has its camera views closed and
                        // SyncDeviceLogin is called for it.
                        if (!device.IsConnected)
                        {
                            Builder.CoordinatorViewer.CamerasClose(device);
                            Builder.CoordinatorHal.SyncDeviceLogin(device);
                        }
                    }
                }
            }
        }
        #endregion

        #region Device (Configure...) Properties Events

        /// <summary>
        /// Opens the HAL's network statistics form as a non-modal window owned by the main form; a
        /// null form means there is nothing to show.
        /// </summary>
        public void Navigator_DeviceRunNetworkStatistics(TreeNode node, Device device)
        {
            Builder.FormMain.Update();
            try
            {
                Form statisticsForm = Builder.CoordinatorHal.DeviceNetworkStatistics(device);
                if (statisticsForm != null)
                {
                    statisticsForm.Show(Builder.FormMain);
                }
            }
            catch (Exception ex)
            {
                // If the failure leaves the device disconnected, the tree and the store are
                // updated so that state is shown before the error message.
                if (!device.IsConnected)
                {
                    _navigator.DeviceUpdate(device);
                    Builder.CoordinatorDataStore.DeviceUpdate(device); 
                }

                CoordinatorLogging.LogError("Couldn't retrieve network statistics", ex);
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
        #endregion

        #region Navigator Event Handlers

        /// <summary>
        /// Removes every custom notification condition whose DeviceIdOrPanelId equals the device's
        /// Id, drops notifications left with no conditions, and saves the rest as new settings.
        /// </summary>
        private void TruLogixNotificationsDeviceDelete(Device device)
        {
            // Reset for every condition, so only the current condition's match decides whether it
            // is removed.
            Boolean isFound = false;

            List<CustomNotification> customNotificationGroups =
                Builder.CoordinatorDataStore.CustomNotificationGet().CustomNotifications;

            // check whether any supplemental i/o notifications
            // exist for this device, if they do delete them
            if (customNotificationGroups.Count == 0)
            {
                // With no notifications stored the method returns without saving anything.
                return;
            }
            // Removals are collected and done after each loop, because a List cannot be changed
            // while a foreach is walking it.
            List<CustomNotification> toRemoveNotification = new List<CustomNotification>();
            foreach (CustomNotification customNotification in
                customNotificationGroups)
            {
                List<CustomNotificationCondition> toRemoveNotiCond = new List<CustomNotificationCondition>();
                foreach (CustomNotificationCondition notificationCondition in
                    customNotification.NotificationConditions)
                {
                    isFound = false;

                    if (device.Id == notificationCondition.DeviceIdOrPanelId)
                    {
                        isFound = true;
                    }
                    if (isFound)
                    {
                        toRemoveNotiCond.Add(notificationCondition);
                    }
                }
                // For example, a notification with conditions for device 5 and device 7 keeps only
                // the device 7 condition when device 5 is deleted; one with only a device 5
                // condition is left empty and marked for removal.
                customNotification.NotificationConditions.RemoveAll(x => toRemoveNotiCond.Contains(x));
                if (customNotification.NotificationConditions.Count == 0)
                {
                    toRemoveNotification.Add(customNotification);
                }
            }
            // A notification whose condition list was already empty before this call is also
            // removed here.
            customNotificationGroups.RemoveAll(x => toRemoveNotification.Contains(x)); // remove empty notifications

            // The whole pruned list is saved through a new settings object, replacing the stored
            // one.
            SettingsCustomNotification settingsCustomNotification = new SettingsCustomNotification();
            settingsCustomNotification.CustomNotifications = customNotificationGroups;
            Builder.CoordinatorDataStore.SettingsCustomNotificationSave(settingsCustomNotification);            
        }

        /// <summary>
        /// Works like the device version, but matches each condition's CameraIdOrDoorId against the
        /// camera's Id.
        /// </summary>
        private void TruLogixNotificationsCameraDelete(Camera camera)
        {
            Boolean isFound = false;

            List<CustomNotification> customNotificationGroups =
                Builder.CoordinatorDataStore.CustomNotificationGet().CustomNotifications;

            // check whether any supplemental i/o notifications
            // exist for this camera, if they do delete them
            if (customNotificationGroups.Count == 0)
            {
                return;
            }
            List<CustomNotification> toRemoveNotification = new List<CustomNotification>();
            foreach (CustomNotification customNotification in
                customNotificationGroups)
            {
                List<CustomNotificationCondition> toRemoveNotiCond = new List<CustomNotificationCondition>();
                foreach (CustomNotificationCondition notificationCondition in
                    customNotification.NotificationConditions)
                {
                    isFound = false;

                    // Only an exact Id match marks the condition for removal; conditions for other
                    // cameras are kept.
                    if (camera.Id == notificationCondition.CameraIdOrDoorId)
                    {
                        isFound = true;
                    }
                    if (isFound)
                    {
                        toRemoveNotiCond.Add(notificationCondition);
                    }
                }
                customNotification.NotificationConditions.RemoveAll(x => toRemoveNotiCond.Contains(x));
                if (customNotification.NotificationConditions.Count == 0)
                {
                    toRemoveNotification.Add(customNotification);
                }
            }
            customNotificationGroups.RemoveAll(x => toRemoveNotification.Contains(x)); // remove empty notifications

            SettingsCustomNotification settingsCustomNotification = new SettingsCustomNotification();
            settingsCustomNotification.CustomNotifications = customNotificationGroups;
            Builder.CoordinatorDataStore.SettingsCustomNotificationSave(settingsCustomNotification);     
        }

        /// <summary>
        /// Connects a device in the HAL, marks it and its cameras online and initializes its
        /// encoders and panoramic cameras. When running standalone it then starts device
        /// notifications.
        /// </summary>
        public void Navigator_DeviceConnect(TreeNode node, Device device)
        {
            Builder.FormMain.Update();

            // The null check follows Update, so the main form is repainted even when there is no
            // device.
            if (device == null) return;

            // When VerifyDeviceIsOnline returns false, the device's current state is still written
            // to the store and the tree before returning.
            if (!VerifyDeviceIsOnline(device))
            {
                Builder.CoordinatorDataStore.DeviceUpdate(device);
                _navigator.DeviceUpdate(device);
                return;
            }

            // Store the device type.
            // The connect may change the DeviceType, if so the capabilities (DRS, NoAudio, etc) will need to be updated
            DeviceType deviceType = device.Type;

            // The finally block below runs on every path, including the returns inside the catch
            // blocks, so the tree, store and permissions are refreshed after failures too.
            try
            {
                UseWaitCursor = true;

                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.M35_StatusDeviceConnecting));

                // IsConnected and the verified flag are set only after ConnectSync returns, and
                // before the child loops, because EncoderInitialize and PanoramicCameraInitialize
                // copy both values.
                Builder.CoordinatorHal.ConnectSync(device);
                device.IsConnected = true;
                ((DeviceInfo)device.Tag).IsVerified  = true;
                
                // Encoders are initialized before panoramic cameras and plain cameras.
                foreach (Encoder encoder in device.Encoders)
                {
                    EncoderInitialize(device, encoder);
                }
                
                foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                {
                    PanoramicCameraInitialize(device, panoramicCamera);
                }

                // A camera that already has a Tag keeps it; only missing ones get a new
                // CameraInfo.
                foreach (Camera camera in device.Cameras)
                {
                    camera.IsOnline = true;

                    if (camera.Tag == null)
                    {
                        camera.Tag = new CameraInfo();
                    }
                }

                Builder.FormMain.ShowStatusMessage(string.Empty);

            }
            catch (NotSupportedException)
            {
                // An unsupported operation ends the connect quietly, without logging or a message
                // box.
                device.IsConnected = false;
                Builder.FormMain.ShowStatusMessage(string.Empty);
                return;
            }
            catch (DuplicateTitleException)
            {
                // Cameras found while connecting are discarded, so a device whose title or address
                // clashes keeps no cameras.
                device.IsConnected = false;
                device.Cameras.Clear();
                CoordinatorLogging.LogError(string.Format("Unable to connect to device '{0}'", device.Title), new Exception("Duplicate title or address"));
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.M44_StatusDeviceNotConnected));
                string message  = CoordinatorText.GetText(TextId.M10_ErrorDeviceAlreadyExists);
                string caption  = CoordinatorText.GetText(TextId.T1_ConfigureUnableToModify);
                MessageBox.Show(message, caption);
                return;
            }
            catch (Exception ex)
            {
                // ConnectSync may have changed the device type before it failed; capabilities are
                // reloaded in that case so they match the new type.
                if (device.Type != deviceType)
                {
                    device.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(device.Type);
                }

                // Unable to connect, disconnect to ensure there is no sessionId
                Builder.CoordinatorHal.DisconnectSync(device);
                // The HAL is disconnected first, so no session is left behind by the failed
                // connect.
                device.IsConnected = false;

                CoordinatorLogging.LogError(string.Format("Unable to connect to device '{0}'", device.Title), ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.M44_StatusDeviceNotConnected));
                string message = string.Format(CoordinatorText.GetText(TextId.M17_ErrorDeviceNotConnected), device.Address) + "\n\n" + ex.Message;
                string caption  = CoordinatorText.GetText(TextId.T14_DeviceUnableToConnect);
                MessageBox.Show(message, caption);
                return;
            }
            finally
            {
                // The tree and the store are updated before permissions are applied again, so new
                // child nodes get their permissions.
                _navigator.DeviceUpdate(device);
                Builder.CoordinatorDataStore.DeviceUpdate(device);
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                UseWaitCursor = false;
            }

            // Reached only after a successful connect. A notification failure is logged and shown
            // in the status bar but does not undo the connection.
            try
            {
                if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode)
                {
                    // If the device is polling only set notification port when connect.
                    // If the device actually supports notifications, the notification port was set during scan.
                    if (!device.Capabilities.RequiresNotificationPolling)
                    {
                        Builder.CoordinatorServer.NotificationProcessor.SetNotificationPort(device);
                    }

                    // Notifications are started for every device in standalone mode; the port is
                    // set here only for devices that need polling.
                    Builder.CoordinatorHal.NotificationStart(device);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(string.Format("Unable to start notification after connect to device '{0}'", device.Title), ex);
                string statusMessage = string.Format("Couldn't start notification listener for device {0}.{1}", device.Title, ex.Message);
                Builder.FormMain.ShowStatusMessageError(statusMessage);
            }
            
        }



        #endregion

        #region Navigator
        #region Navigator Device Actions

        /// <summary>
        /// Asks for a new device through the add dialog and hands the result to the silent add
        /// path; nothing happens without permission to add devices to the folder.
        /// </summary>
        private void DeviceConnectAddNew(DeviceFolder parentFolder)
        {
            if (!UserHasPermissionToAddDevices(parentFolder))
            {
                return;
            }
            
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.M378_StatusDeviceSearching));
            UseWaitCursor = true;

            // The dialog is given the HAL's supported types and handlers that check whether an
            // address or title is already in use.
            _formDeviceAdd = new FormDeviceAdd();
            _formDeviceAdd.DeviceTypes = new List<DeviceType>(Builder.CoordinatorHal.SupportedDeviceTypes);
            _formDeviceAdd.IsDeviceAddressUnique += FormDeviceAdd_IsDeviceAddressUnique;
            _formDeviceAdd.IsDeviceTitleUnique += FormDeviceAdd_IsDeviceTitleUnique;
            Builder.FormMain.ShowStatusMessage(string.Empty);
            UseWaitCursor = false;
            DialogResult result = _formDeviceAdd.ShowDialog(Builder.FormMain);
            Builder.FormMain.Update();

            // Only Cancel ends here; any other dialog result goes on to add the device.
            if (result == DialogResult.Cancel) return;

            DeviceConnectAddNewSilently(parentFolder, _formDeviceAdd.Device, _formDeviceAdd.AddDeviceOffline);
        }

        /// <summary>
        /// Adds and connects a device, saves it, adds it to the tree, starts notifications in
        /// standalone mode and adds any encoders and panoramic cameras as child nodes.
        /// </summary>
        private void DeviceConnectAddNewSilently(DeviceFolder parentFolder, Device device, bool addDeviceOffline)
        {
            UseWaitCursor = true;
            try
            {
                // Errors are rethrown from the inner method after logging. A duplicate title ends
                // the add with an error status; other errors show their message and the store and
                // tree steps below still run.
                DeviceConnectAddNewDoSilently(parentFolder, device, addDeviceOffline);
            }
            catch(DuplicateTitleException)
            {
                UseWaitCursor = false;
                string statusMessage = string.Format("Couldn't add device '{0}'. ", device.Title);
                statusMessage += Builder.CoordinatorNavigator.GetDuplicateAddressErrorMessage(device, device.Address, device.Port, device.Type);
                if (statusMessage != null)
                {
                    CoordinatorLogging.LogError(new Exception(statusMessage));
                    Builder.FormMain.ShowStatusMessageError(statusMessage);
                    return;
                }                
            }
            catch(Exception ex)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
            
            // Store, tree and notification errors are caught on their own, so a failure here shows
            // a status error instead of escaping to the caller.
            try
            {
                Builder.CoordinatorDataStore.DeviceUpdate(device);

                // Add new device to the navigator
                TreeNode node = DeviceConnectAddDeviceToNavigator(parentFolder, device);

                // Starting device health notifications
                if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode)
                {
                    // If the device is polling only set notification port when connect.
                    // If the device actually supports notifications, the notification port was set during scan.
                    if (!device.Capabilities.RequiresNotificationPolling)
                    {
                        Builder.CoordinatorServer.NotificationProcessor.SetNotificationPort(device);
                    }

                    // All stored devices are passed in, not only the new one.
                    Builder.CoordinatorServer.NotificationProcessor.NotificationsStart(Builder.CoordinatorDataStore.Devices);
                }

                // With no encoders and no panoramic cameras this returns, since there is nothing
                // more to add to the tree.
                if (device.Encoders.Count == 0 && device.PanoramicCameras.Count == 0)
                {
                    // No encoders or panoramic cameras to add to device, we're done here
                    return;
                }

                // Add devices to device in navigator tree
                DeviceConnectEncoderAddToDevice(device, node, device.Encoders);
                DeviceConnectPanoramicCameraAddToDevice(device, node, device.PanoramicCameras);
            }
            catch (DuplicateTitleException)
            {
                UseWaitCursor = false;
                string statusMessage = string.Format("Couldn't add device '{0}'. ", device.Title);
                statusMessage += Builder.CoordinatorNavigator.GetDuplicateAddressErrorMessage(device, device.Address, device.Port, device.Type);
                if (statusMessage != null)
                {
                    CoordinatorLogging.LogError(new Exception(statusMessage));
                    Builder.FormMain.ShowStatusMessageError(statusMessage);
                }
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
        }

        /// <summary>
        /// Gives the device a new DeviceInfo and parent folder, then decides how far to go: offline
        /// adds skip the reachability and credential checks; unreachable devices or devices with
        /// bad credentials are only added to the device manager, unverified or verified
        /// respectively.
        /// </summary>
        private void DeviceConnectAddNewDoSilently(DeviceFolder parentFolder, Device device, Boolean addDeviceOffline)
        {
            device.Tag             = new DeviceInfo();
            // Without a folder the device is stored with a parent folder Id of -1.
            device.ParentFolderId  = (parentFolder == null ? -1 : parentFolder.Id);
            try
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.M298_StatusDeviceConnecting));
                UseWaitCursor = true;

                if (!addDeviceOffline)
                {
                    // These early returns skip camera setup, DataStore.DeviceAdd and the tree
                    // update; the device goes only to the device manager.
                    if (!IsReachable(device))
                    {
                        // Device is not reachable.  Add to our list of devices, with notifications (server status) to show Not Verified
                        // It will go to reachability status, then automatic validity when reachable
                        device.IsConnected = false;
                        ((DeviceInfo)device.Tag).IsVerified = false;
                        AddDeviceToDeviceManager(device);
                        return;
                    }
                    if (!IsValidCredentials(device))
                    {
                        // Device is reachable, but login credentials are invalid.  Add to our list of devices with notifications (server status) to show Invalid Login
                        // Login credentials and/or device type will have to be fixed in Add/Configure dialog
                        device.IsConnected = false;
                        ((DeviceInfo)device.Tag).IsVerified = true;
                        // Reachable with wrong credentials is shown as verified but not connected,
                        // which tells it apart from the unreachable case above.
                        AddDeviceToDeviceManager(device);
                        return;
                    }
                    // DeviceConnect is called and the HAL session is then closed, after which the
                    // device is marked connected and verified for the steps below.
                    DeviceConnect(device);
                    Builder.CoordinatorHal.DisconnectSync(device);
                    device.IsConnected = true;
                    ((DeviceInfo)device.Tag).IsVerified  = true;
                }
                // Fisheye devices get the panoramic default camera info; all other devices get a
                // new CameraInfo per camera, replacing any existing Tag.
                foreach (Camera camera in device.Cameras)
                {
                    if (Builder.Navigator.IsFisheyeDevice(device))
                    {
                        PanoramicCameraSetDefaultCameraInfo(camera);
                    }
                    else
                    {
                        camera.Tag = new CameraInfo();
                    }
                }
                // Panoramic cameras and encoders are initialized after the parent's flags are
                // final, because both copy them.
                foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
                {
                    PanoramicCameraInitialize(device, panoramicCamera);
                }
                foreach (Encoder encoder in device.Encoders)
                {
                    EncoderInitialize(device, encoder);
                }
                // The device is stored before permissions are applied again and the tree updated,
                // so both can see it.
                Builder.CoordinatorDataStore.DeviceAdd(device);
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                Builder.Navigator.DeviceUpdate(device);
                Builder.FormMain.ShowStatusMessage("");
                AddDeviceToDeviceManager(device);
            }
            catch (Exception ex)
            {
                // Logged here and rethrown, so DeviceConnectAddNewSilently can choose how to
                // report it; finally still clears the wait cursor.
                CoordinatorLogging.LogError(ex);
                throw;
            }
            finally
            {
                UseWaitCursor = false;
            }
         }

        /// <summary>
        /// Any exception from the credential test counts as invalid credentials, so callers get
        /// true or false and nothing is thrown.
        /// </summary>
        private bool IsValidCredentials(Device device)
        {
            try
            {
                if (Builder.CoordinatorHal.TestCredentialsSync(device))
                {
                    // Connection made, return true
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Like IsValidCredentials, but based on the HAL's reachability test; an exception counts
        /// as unreachable.
        /// </summary>
        private bool IsReachable(Device device)
        {
            try
            {
                if (Builder.CoordinatorHal.TestConnectionSync(device))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ConnectionTestSync signals failure only by throwing, so returning normally is taken as a
        /// valid connection.
        /// </summary>
        private bool IsValidConnection(Device device)
        {
            try
            {
                Builder.CoordinatorHal.ConnectionTestSync(device);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets up an encoder found under a device: capabilities for its type, the camera count,
        /// the parent link, a new DeviceInfo, and connection and verified state copied from the
        /// parent.
        /// </summary>
        private void EncoderInitialize(Device parentDevice, Encoder encoder)
        {
            encoder.Capabilities       = Builder.CoordinatorHal.GetDeviceCapabilities(encoder.Type);
            // A count taken once at this point; it is not kept up to date when cameras are added
            // or removed later.
            encoder.CamerasFoundInDevice = encoder.Cameras.Count;
            encoder.ParentDevice       = parentDevice;
            encoder.Tag                = new DeviceInfo();
            encoder.IsConnected        = parentDevice.IsConnected;
            // A parent with no Tag has no verified flag, so its IsConnected value stands in for
            // it.
            if (parentDevice.Tag == null)
            {
                ((DeviceInfo)encoder.Tag).IsVerified = parentDevice.IsConnected;
            }
            else
            {
                ((DeviceInfo)encoder.Tag).IsVerified = ((DeviceInfo)parentDevice.Tag).IsVerified;
            }
            // Each camera's Tag is replaced by a new CameraInfo, which discards any earlier camera
            // info.
            foreach (Camera camera in encoder.Cameras)
            {
                camera.Tag = new CameraInfo();
            }
        }

        /// <summary>
        /// Does the same setup as EncoderInitialize for a panoramic camera, including copying the
        /// parent's state.
        /// </summary>
        private void PanoramicCameraInitialize(Device parentDevice, CameraPanoramic cameraPanoramic)
        {
            cameraPanoramic.Capabilities         = Builder.CoordinatorHal.GetDeviceCapabilities(cameraPanoramic.Type);
            cameraPanoramic.CamerasFoundInDevice = cameraPanoramic.Cameras.Count;
            cameraPanoramic.ParentDevice         = parentDevice;
            cameraPanoramic.Tag                  = new DeviceInfo();
            cameraPanoramic.IsConnected          = parentDevice.IsConnected;
            if (parentDevice.Tag == null)
            {
                ((DeviceInfo)cameraPanoramic.Tag).IsVerified = parentDevice.IsConnected;
            }
            else
            {
                ((DeviceInfo)cameraPanoramic.Tag).IsVerified = ((DeviceInfo)parentDevice.Tag).IsVerified;
            }
            // Cameras here get the panoramic default camera info instead of a plain CameraInfo.
            foreach (Camera camera in cameraPanoramic.Cameras)
            {
                PanoramicCameraSetDefaultCameraInfo(camera);
            }
        }

        #endregion
        #endregion
    }
}
