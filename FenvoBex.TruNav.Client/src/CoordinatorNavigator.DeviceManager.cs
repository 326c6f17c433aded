/*
 * Links device-discovery events and device tree menu commands to the device data store, the
 * hardware layer and the video viewer. Discovery callbacks do one of two things. They create new
 * devices, websites or access control panels, or, for devices already in the navigator, they copy
 * the discovered address and credentials over and reconnect, tearing down cameras and sub-devices
 * first when the address or credentials differ. Most tree commands follow the same pattern:
 * confirm with the user, close open video for the device, call the hardware layer, then refresh
 * the tree node, the data store and the control panels. Diagnostics retrieval is split in two: the
 * menu command sets a shared flag and starts retrieval, and the completion callback stores the
 * result but shows the dialog only while that flag is set.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using FenvoBex.TruNav.Common;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using FenvoBex.Hal;
using DeviceDiagnostics = FenvoBex.Hal.DeviceDiagnostics;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        //=============================================================================
        #region Public Properties and Functions
        //=============================================================================

        public void Navigator_DeviceAddCamerasFromList(TreeNode node, Device device)
        {
            // Any exception that escapes the camera and encoder import is logged with the device
            // title, address and port, then shown in a message box. The wait cursor is turned off
            // so the form is not left busy.
            try
            {
                DeviceAddCamerasAndEncodersFromList(node, device);
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                CoordinatorLogging.LogError(string.Format(CoordinatorText.GetText(TextId.AddingCamerasFailedDeviceInfo), device.Title, device.Address, device.Port), ex);
                MessageBox.Show(ex.Message, CoordinatorText.GetText(TextId.AddDeviceToTruNav));
            }
        }

        //=============================================================================
        #endregion

        #region devicemanager.cs

        /// <summary>
        /// Called when device found.
        /// </summary>
        /// <param name="d">The newly added device, which may or may not be added to the tree.</param>
        /// <param name="count">Number of new devices found.</param>
        public void DeviceManager_DeviceUpdate(DeviceManager.Device d, int count)
        {
            // A null discovery record is ignored, and so is any device whose IsInTruNav flag is
            // false. This callback only refreshes entries that already exist and never creates
            // them.
            if (d == null)
                return;

            if (!d.IsInTruNav)
                return;

            // IFS devices have nothing to refresh here. Access control panels are matched by their
            // raw MAC address, and every other type by its normalized MAC address.
            switch (d.Type)
            {
                case DeviceManager.DeviceType.TruPortal:
                    // A panel unknown to the data store is skipped. Otherwise its credentials,
                    // address, port and SSL flag are overwritten from the discovery record and
                    // pushed to both the navigator tree and the data store.
                    AccessControlPanel accessControlPanel = Builder.CoordinatorDataStore.AccessControlpanelGetByMac(d.MacAddress);
                    if (accessControlPanel == null)
                        return;

                    accessControlPanel.UserName = d.Username;
                    accessControlPanel.Password = d.Password;
                    accessControlPanel.Address = d.IPAddress;
                    // The panel port here comes from the discovered HTTP port, whereas
                    // DeviceManager_DeviceAdded gives a newly discovered panel the plain
                    // discovered port.
                    accessControlPanel.Port = d.HttpPort;
                    accessControlPanel.UseSSL = d.UseSSL;
                    Builder.CoordinatorNavigator.AccessControlPanelUpdate(accessControlPanel);
                    Builder.CoordinatorDataStore.AccessControlPanelUpdate(accessControlPanel);
                    break;

                case DeviceManager.DeviceType.IFS:
                    break;

                default:
                    {
                        // The MAC is upper-cased and its hyphens are replaced by colons before
                        // lookup, so "aa-bb-cc-01-02-03" is looked up as "AA:BB:CC:01:02:03".
                        var macAddress = d.MacAddress.ToUpper().Replace('-', ':');
                        // The lookup passes an empty address along with the MAC. If no stored
                        // device is returned, nothing is changed.
                        Device device = Builder.CoordinatorDataStore.GetDeviceByAddressOrMacAddress(string.Empty, macAddress);
                        if (device == null) return;

                        // A different address, user name or password (each compared ignoring case)
                        // tears down the old connection, cameras and sub-devices before
                        // reconnecting. A change in port, model or title alone skips the teardown
                        // and just updates and reconnects.
                        if (!device.Address.Equals(d.IPAddress, StringComparison.InvariantCultureIgnoreCase) ||
                            !device.UserName.Equals(d.Username, StringComparison.InvariantCultureIgnoreCase) ||
                            !device.Password.Equals(d.Password, StringComparison.InvariantCultureIgnoreCase))
                        {
                            DeviceDisconnectAndClean(device);
                        }

                        // The stored device takes every discovered value, whether or not it
                        // changed, before it is saved and reconnected.
                        device.Address = d.IPAddress;
                        device.UserName = d.Username;
                        device.Password = d.Password;
                        device.Port = d.Port;
                        device.HttpPort = d.HttpPort;
                        device.IsDhcpEnabled = d.Dhcp;
                        device.Model = d.Model;
                        device.Title = d.Title;

                        DeviceUpdateAndConnect(device);
                    }
                    break;
            }
        }

        /// <summary>
        /// Disconnects from the device and removes all cameras and encoders connected to it.
        /// </summary>
        /// <param name="device"></param>
        private void DeviceDisconnectAndClean(Device device)
        {
            // cleanup old device
            Application.DoEvents();
            // Open video and the search and disk analysis views for the device are closed before
            // any camera or sub-device is deleted from the data store. Pending window messages are
            // pumped just before this.
            Builder.CoordinatorViewer.CamerasClose(device);
            HideSearch(device);
            HideDiskAnalysis(device);
            // Cameras are deleted from the data store one at a time, and the device's own lists
            // are cleared only after every loop has finished, so no list is emptied while it is
            // being enumerated.
            foreach (Camera camera in device.Cameras)
                Builder.CoordinatorDataStore.CameraDelete(camera);
            // Each encoder, like each panoramic sub-device below, has its collector items removed
            // and its camera list cleared, then is deleted from the data store as a device in its
            // own right.
            foreach (Encoder subDevice in device.Encoders)
            {
                Builder.CoordinatorCollector.RemoveItems(subDevice);
                subDevice.Cameras.Clear();
                Builder.CoordinatorDataStore.DeviceDelete(subDevice);
            }
            foreach (CameraPanoramic subDevice in device.PanoramicCameras)
            {
                Builder.CoordinatorCollector.RemoveItems(subDevice);
                subDevice.Cameras.Clear();
                Builder.CoordinatorDataStore.DeviceDelete(subDevice);
            }
            // After these clears the device has no cameras, encoders or panoramic cameras, so the
            // reconnect in DeviceUpdateAndConnect starts from empty lists.
            device.Cameras.Clear();
            device.Encoders.Clear();
            device.PanoramicCameras.Clear();

            // The disconnect completes here, before the caller reconnects with the new settings;
            // all the list cleanup above has already finished on the GUI thread by then.
            DisconnectThreadProc(device);
        }

        /// <summary>
        /// Disconnects the device; it blocks until the disconnect has completed.
        /// </summary>
        /// <param name="obj"></param>
        private void DisconnectThreadProc(object obj)
        {
            // The object argument is cast straight to Device, so any other type throws
            // InvalidCastException. The disconnect runs on the calling thread and returns only
            // once the hardware layer has finished.
            Device device = (Device)obj;
            Builder.CoordinatorHal.DisconnectSync(device);
        }

        /// <summary>
        /// Updates the device in the database and reconnects with new settings
        /// </summary>
        /// <param name="device"></param>
        private void DeviceUpdateAndConnect(Device device)
        {
            // The new settings are saved before connecting. After the connect, the tree node,
            // controller and PTZ controls are refreshed, the device is registered with the device
            // manager and the status bar message is cleared.
            Builder.CoordinatorDataStore.DeviceUpdate(device);
            Navigator_DeviceConnect(null, device);
            DeviceUpdate(device);
            Builder.CoordinatorController.UpdateControls();
            Builder.CoordinatorPtz.UpdateControls();
            AddDeviceToDeviceManager(device);
            Builder.FormMain.ShowStatusMessage(string.Empty);

        }

        /// <summary>
        /// Called when a new device is added or discovered.
        /// </summary>
        /// <param name="d">The newly added device</param>
        public void DeviceManager_DeviceAdded(DeviceManager.Device d)
        {
            if (d == null)
                return;

            // Each discovered type becomes a different object. IFS devices become website entries,
            // TruPortal devices become access control panels, and cameras, encoders, decoders,
            // recorders and MobileView units become devices; any other type is ignored.
            switch (d.Type)
            {
                case DeviceManager.DeviceType.IFS:
                    
                    {
                        // The website URL is plain http on the discovered address and port, and
                        // its title is the model and address joined by a hyphen. The website is
                        // added with no tree node, and the websites branch is then expanded.
                        FenvoBex.TruNav.Common.Website website = new Website
                                                                   {
                                                                       Url = string.Format("http://{0}:{1}", d.IPAddress, d.Port),
                                                                       Title = string.Format("{0}-{1}", d.Model, d.IPAddress)
                                                                   };
                        WebsiteAdd(website, null);
                        treeNodeWebsites.Expand();
                    }
                    break;

                case DeviceManager.DeviceType.TruPortal:
                    
                    {
                        // SSL is inferred from the port alone: port 443 sets UseSSL and any other
                        // port leaves it false. The MAC address is converted with the helper's
                        // MacToPhysicalAddress instead of being stored as discovered.
                        AccessControlPanel accessControlPanel = new AccessControlPanel
                                                                    {
                                                                        Address = d.IPAddress,
                                                                        UserName = d.Username,
                                                                        Password = d.Password,
                                                                        SerialNumber = d.SerialNumber,
                                                                        Port = d.Port,
                                                                        UseSSL = d.Port == 443,
                                                                        Title = string.Format("{0}-{1}", d.Model, d.IPAddress),
                                                                        MacAddress = DeviceManager.Helper.MacToPhysicalAddress(d.MacAddress),
                                                                        Manufacturer = "Elrevex",
                                                                        Model = d.Model,
                                                                        Type = AccessControlPanelType.TruPortal,
                                                                        FirmwareVersion = d.Firmware
                                                                    };
                        AccessControlPanelAddPanelViaDiscovery(null, accessControlPanel);
                        treeNodeAccessControlPanels.Expand();
                    }
                    break;

                case DeviceManager.DeviceType.Camera:
                case DeviceManager.DeviceType.Encoder:
                case DeviceManager.DeviceType.Decoder:
                case DeviceManager.DeviceType.Recorder:
                case DeviceManager.DeviceType.MobileView:
                    {
                        // New devices start marked as connected and carry the discovered network
                        // settings. The credentials and title are set after the initializer.
                        Device device = new Device
                                            {
                                                Address = d.IPAddress,
                                                MacAddress = d.MacAddress,
                                                SerialNumber = d.SerialNumber,
                                                Model = d.Model,
                                                IsDhcpEnabled = d.Dhcp,
                                                Port = d.Port,
                                                HttpPort = d.HttpPort,
                                                IsConnected = true
                                            };

                        device.Password = d.Password;
                        device.UserName = d.Username;
                        device.Title = d.Title;

                        // A null or empty discovered title falls back to the model and address
                        // joined by a hyphen, the same form used for websites and panels.
                        if (string.IsNullOrEmpty(device.Title))
                            device.Title = string.Format("{0}-{1}", d.Model, d.IPAddress);

                        // Decoders are stored as IP cameras. MobileView has no branch here, so its
                        // Type stays whatever a new Device holds.
                        if (d.Type == DeviceManager.DeviceType.Camera)
                            device.Type = DeviceType.IpCamera;
                        else if (d.Type == DeviceManager.DeviceType.Recorder)
                            device.Type = DeviceType.Recorder;
                        else if (d.Type == DeviceManager.DeviceType.Encoder)
                            device.Type = DeviceType.EncoderClassic;
                        else if (d.Type == DeviceManager.DeviceType.Decoder)
                            device.Type = DeviceType.IpCamera;

                        // A device whose address and port already exist in the data store is
                        // skipped. Otherwise it is handed to DeviceConnectAddNewSilently to be
                        // connected and added.
                        if (!Builder.CoordinatorDataStore.DeviceAddressExists(device, device.Address, device.Port))
                        {
                            DeviceConnectAddNewSilently(null, device, false);
                        }
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Lets the user choose cameras and encoders discovered on a device and adds them. The wait
        /// cursor shows while the discovery form is built, is hidden while the user works with it,
        /// and shows again while the chosen items are added. Any result other than OK adds nothing,
        /// and errors are reported in the status bar, the log and a message box.
        /// </summary>
        private void DeviceAddCamerasAndEncodersFromList(TreeNode node, Device device)
        {
            try
            {
                // Repaints the main form before the discovery form is constructed.
                Builder.FormMain.Update();
                UseWaitCursor = true;

                // The using block disposes the discovery form after the selection, including on
                // the early return when the dialog is not confirmed.
                using (CoordinatorCamerasDiscovered coord = new CoordinatorCamerasDiscovered
                                                                                    {Device = device})
                {
                    UseWaitCursor = false;
                    if (coord.ShowForm() != System.Windows.Forms.DialogResult.OK)
                        return;

                    UseWaitCursor = true;

                    CamerasAdd(device, coord.Cameras);

                    foreach (Encoder encoder in coord.Encoders)
                    {
                        // Each encoder is added with an empty list and the device node is
                        // refreshed after each one, so encoders added before a later failure stay
                        // visible in the tree.
                        EncoderAdd(node, device, encoder, new List<int>());
                        DeviceUpdate(device);
                    }
                }
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                string text = CoordinatorText.GetText(TextId.Camera);
                // The caption is the camera text with "s" appended. It is used for the status bar,
                // the log and the message box alike.
                text = text + "s";
                Builder.FormMain.ShowStatusMessageError(text);
                CoordinatorLogging.LogError(text, ex);
                MessageBox.Show(string.Format("{0}", ex.Message), text);
            }
        }

        /// <summary>
        /// Returns a message naming the camera address and the first hybrid or NVR device that
        /// already holds a matching IP camera, or an empty string when none does. Devices that are
        /// neither hybrid nor NVR are not checked.
        /// </summary>
        private string CameraAlreadyAdded(Camera cameraToAdd)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                if ((device.Capabilities.IsHybrid || device.Capabilities.IsNvr) && HasDuplicateIpCamera(device, cameraToAdd))
                {
                    return string.Format(CoordinatorText.GetText(TextId.AddedDeviceExists), cameraToAdd.Address,
                                         device.Title);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the same scan as CameraAlreadyAdded but for panoramic cameras, where a match needs
        /// both an equal address and an equal port.
        /// </summary>
        private string PanoramicCameraAlreadyAdded(CameraPanoramic panoramicCamera)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                if ((device.Capabilities.IsHybrid || device.Capabilities.IsNvr) && HasDuplicatePanoramicCamera(device, panoramicCamera))
                {
                    return string.Format(CoordinatorText.GetText(TextId.AddedDeviceExists), panoramicCamera.Address, device.Title);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns a message naming the encoder address and the first device that already owns an
        /// encoder with that address (ignoring case), or null when none does. This differs from the
        /// camera checks, which return an empty string.
        /// </summary>
        private string EncoderAlreadyAdded(Encoder encoderToAdd)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                //Ignore IpCams and DVRs
                if (device.Capabilities.IsDvr || device is Encoder || device.Encoders.Count == 0)
                    continue;

                // Only devices that are not DVRs, are not encoders themselves and have at least
                // one encoder reach this loop. The port is not compared.
                foreach (Encoder encoder in device.Encoders)
                {
                    if (encoder.Address.Equals(encoderToAdd.Address, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return string.Format(CoordinatorText.GetText(TextId.AddedDeviceExists), encoderToAdd.Address, device.Title);
                    }
                }     
            }
            return null;
        }

        /// <summary>
        /// Determine if device has a camera with the same ip address in it's camera list
        /// If camera is a wallmount , then check address and encoder address
        /// If this function returns true, then the cameraToAdd shouldn't be added to device
        /// </summary>
        /// <param name="device"></param>
        /// <param name="cameraToAdd"></param>
        /// <returns>true or false to indicate whether a matching ip</returns>
        private bool HasDuplicateIpCamera(Device device, Camera cameraToAdd)
        {
            // Returns true at the first contained IP camera with the same address and model (both
            // ignoring case), unless both cameras sit behind encoders with the same address, in
            // which case that camera is skipped. Traced: same address and model with no encoders
            // gives true; encoders at different addresses give true; encoders at the same address
            // move on; a different model never matches.
            foreach (Camera cameraContained in device.Cameras)
            {
                if (cameraContained.IsIpCamera && cameraContained.Address.Equals(cameraToAdd.Address, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (cameraContained.Model.Equals(cameraToAdd.Model, StringComparison.InvariantCultureIgnoreCase)) //sync encoder drop
                    {
                        if (cameraContained.Encoder != null && cameraToAdd.Encoder != null)
                        {
                            // This encoder address comparison is ordinal and case-sensitive,
                            // unlike the camera address comparison above.
                            if (cameraContained.Encoder.Address.Equals(cameraToAdd.Encoder.Address))
                            {
                                continue; //we've already added a different sync device through encoder                            
                            }

                            return true;
                        }

                        // Reached when either camera has no encoder, so a single match without
                        // encoders is enough to count as a duplicate.
                        return true;
                    }
                }
            }

            return false;
        }



        private bool HasDuplicatePanoramicCamera(Device device, CameraPanoramic cameraToAdd)
        {
            foreach (CameraPanoramic camera in device.PanoramicCameras)
            {
                // For example, two panoramic cameras on the same address with ports 80 and 8080
                // are not duplicates.
                if (camera.Address.Equals(cameraToAdd.Address, StringComparison.InvariantCultureIgnoreCase) &&
                    camera.Port == cameraToAdd.Port)
                {
                    return true;
                }
            }
            return false;
        }

        //=============================================================================
        #endregion
        #region fromdevicetree.cs
        //=============================================================================

        /// <summary>
        /// Invokes the device properties form for the device
        /// </summary>
        /// <param name="node"></param>
        /// <param name="device"></param>
        public void Navigator_DeviceProperties(TreeNode node, Device device)
        {
            // Opens the properties dialog for a device and applies its result. Changes fall into
            // three groups. A changed address, port or type tears down all cameras and
            // sub-devices, and a type change also re-adds the device as new. A changed streaming
            // protocol closes video and resets the camera transport. Changed credentials close
            // video, check reachability and login, and reconnect on success.
            string oldAddress;
            int oldPort;
            DeviceType oldType;
            VideoStreamingProtocol oldStreamingProtocol;
            string oldUsername, oldPassword;
            bool addressChanged, transportProtocolChanged, credentialsChanged;
            bool deviceReachable;
            bool credentialsAreValid;

            Builder.FormMain.Update();

            // Create, configure and show the form.
            formDeviceProperties = new FormDeviceProperties();
            // The dialog reports through the main form's status bar. Its connection test uses
            // FormDeviceProperties_TestConnection, which works from the dialog's unsaved fields.
            formDeviceProperties.StatusMessage += Builder.FormMain.ShowStatusMessage;
            formDeviceProperties.StatusMessageError += Builder.FormMain.ShowStatusMessageError;
            formDeviceProperties.TestConnection += FormDeviceProperties_TestConnection;
            formDeviceProperties.Device = device;

            // Without ConfigureDevice permission for this device id, the dialog is read-only and
            // its address, port, streaming type and credential fields are disabled.
            bool isUserAuthorized = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ConfigureDevice);

            formDeviceProperties.ReadOnly = !isUserAuthorized;

            if (!isUserAuthorized)
            {
                formDeviceProperties.deviceConnection.textBoxDeviceAddress.Enabled = false;
                formDeviceProperties.deviceConnection.numericUpDownPort.Enabled = false;
                formDeviceProperties.deviceConnection.comboBoxStreamingType.Enabled = false;
                formDeviceProperties.deviceConnection.textBoxUsername.Enabled = false;
                formDeviceProperties.deviceConnection.textBoxPassword.Enabled = false;
            }

            // The type is captured before the dialog opens, whereas the address, port, protocol
            // and credentials are read from the device after it closes.
            DeviceType presentDeviceType = device.Type;

            if (Builder.CoordinatorDataStore.IsServerOffline)
                formDeviceProperties.SetRemoteOffline();

            // Any result other than OK leaves the device untouched.
            if (formDeviceProperties.ShowDialog(Builder.FormMain) != System.Windows.Forms.DialogResult.OK)
                return;

            // Save the old values before changing them.
            oldAddress = device.Address;
            oldPort = device.Port;
            oldType = presentDeviceType;
            oldStreamingProtocol = device.StreamingProtocol;
            oldUsername = device.UserName;
            oldPassword = device.Password;

            // Compare the old and new values to determine if the device needs to be reconnected.
            addressChanged = (oldAddress != formDeviceProperties.deviceConnection.DeviceAddress) || (oldPort != formDeviceProperties.deviceConnection.DevicePort) || (oldType != formDeviceProperties.deviceConnection.DeviceType);
            transportProtocolChanged = (oldStreamingProtocol != formDeviceProperties.deviceConnection.StreamingProtocol);
            // The credentials comparison is ordinal, so a password that differs only in letter
            // case counts as changed.
            credentialsChanged = (oldUsername != formDeviceProperties.deviceConnection.UserName) || (oldPassword != formDeviceProperties.deviceConnection.Password);

            if (transportProtocolChanged || credentialsChanged)
            {
                // We need to go ahead and close the video so it doesn't try to reconnect the
                // stream while we're in the middle of the reconnect.
                Builder.CoordinatorViewer.CamerasClose(device);
            }

            // Port and type changes are handled as address changes. Moving from port 80 to 8080 on
            // the same address still deletes every camera and sub-device.
            if (addressChanged)
            {
                // Close all video within the device.
                Builder.CoordinatorViewer.CamerasClose(device);
                HideSearch(device);
                HideDiskAnalysis(device);

                // Clean up everything related to the old devices.
                foreach (Camera camera in device.Cameras)
                    Builder.CoordinatorDataStore.CameraDelete(camera);
                foreach (Encoder subDevice in device.Encoders)
                {
                    Builder.CoordinatorViewer.CamerasClose(subDevice);
                    Builder.CoordinatorCollector.RemoveItems(subDevice);
                    subDevice.Cameras.Clear();
                    Builder.CoordinatorDataStore.DeviceDelete(subDevice);
                }
                foreach (CameraPanoramic subDevice in device.PanoramicCameras)
                {
                    Builder.CoordinatorViewer.CamerasClose(subDevice);
                    Builder.CoordinatorCollector.RemoveItems(subDevice);
                    subDevice.Cameras.Clear();
                    Builder.CoordinatorDataStore.DeviceDelete(subDevice);
                }
                device.Cameras.Clear();
                device.Encoders.Clear();
                device.PanoramicCameras.Clear();

                // The old connection is disconnected synchronously only when the address itself is
                // unchanged, that is, when only the port or type differs.
                if (device.Address == formDeviceProperties.deviceConnection.DeviceAddress)
                {
                    Builder.CoordinatorHal.DisconnectSync(device);
                }

                // The device's lease is deleted whenever the address, port or type changed.
                Builder.CoordinatorLeases.LeaseDeviceDelete(device);

                if (oldType != formDeviceProperties.deviceConnection.DeviceType)
                {
                    // The device type has been changed.
                    // Delete the device from the database,
                    // it will be treated as a new device
                    // in order to ensure that new capabilities
                    // are handled by the connection process.
                    Builder.CoordinatorDataStore.DeviceDelete(device);
                }
            }

            // The new connection values are copied onto the device only after the cleanup, so the
            // teardown above ran against the old settings.
            device.Title = formDeviceProperties.deviceConnection.DeviceTitle;
            device.Address = formDeviceProperties.deviceConnection.DeviceAddress;
            device.Port = formDeviceProperties.deviceConnection.DevicePort;
            device.StreamingProtocol = formDeviceProperties.deviceConnection.StreamingProtocol;

            // Every camera's transport follows the streaming protocol: TCP and adaptive streaming
            // map to TCP, and anything else maps to UDP.
            foreach (Camera camera in device.Cameras)
                camera.VideoProtocol = GetTransportProtocol(device.StreamingProtocol);

            // The contact and notes assignments that follow cast device.Tag to DeviceInfo, so a
            // device whose Tag holds anything else throws InvalidCastException there.
            device.UserName = formDeviceProperties.deviceConnection.UserName;
            device.Password = formDeviceProperties.deviceConnection.Password;

            ((DeviceInfo)device.Tag).Contact.Name = formDeviceProperties.deviceDetails.ContactName;
            ((DeviceInfo)device.Tag).Contact.Phone = formDeviceProperties.deviceDetails.ContactPhone;
            ((DeviceInfo)device.Tag).Contact.Street = formDeviceProperties.deviceDetails.ContactStreet;
            ((DeviceInfo)device.Tag).Contact.City = formDeviceProperties.deviceDetails.ContactCity;
            ((DeviceInfo)device.Tag).Contact.StateOrProvince = formDeviceProperties.deviceDetails.ContactStateOrProvince;
            ((DeviceInfo)device.Tag).Contact.PostalCode = formDeviceProperties.deviceDetails.ContactZipOrPostalCode;
            ((DeviceInfo)device.Tag).Contact.Country = formDeviceProperties.deviceDetails.ContactRegionOrCountry;
            ((DeviceInfo)device.Tag).Notes = formDeviceProperties.deviceDetails.Notes;

            if (credentialsChanged)
            {
                // Test the device for validity since the credentials changed.
                deviceReachable = false;
                credentialsAreValid = false;
                
                // Reachability is checked first and credentials only on a reachable device. An
                // unreachable device ends up disconnected and unverified, and a reachable device
                // with rejected credentials ends up verified but disconnected.
                deviceReachable = IsReachable(device);
                if (deviceReachable)
                {
                    credentialsAreValid = IsValidCredentials(device);
                }

                device.IsConnected = credentialsAreValid;
                ((DeviceInfo)device.Tag).IsVerified = deviceReachable;

                if (credentialsAreValid)
                    Navigator_DeviceConnect(null, device);
            }

            // After a type change the device starts over as a new record. Its Id is set to -1, its
            // capabilities are loaded for the new type, and its settings, serial number, firmware
            // and model are cleared.
            if (oldType != formDeviceProperties.deviceConnection.DeviceType)
            {
                device.Id = -1;
                device.Type = formDeviceProperties.deviceConnection.DeviceType;
                device.Capabilities = Builder.CoordinatorHal.GetDeviceCapabilities(device.Type);
                device.Settings = string.Empty;
                device.SettingsObject = null;
                device.SerialNumber = string.Empty;
                device.FirmwareVersion = string.Empty;
                device.Model = string.Empty;

                if (IsValidConnection(device))
                    Navigator_DeviceConnect(null, device);

                // If the Id is still negative after the optional connect, the device is added to
                // the data store as a new record.
                if (device.Id < 0)
                    Builder.CoordinatorDataStore.DeviceAdd(device);
            }
            else
            {
                // Without a type change, the existing record is updated in place.
                Builder.CoordinatorDataStore.DeviceUpdate(device);
            }

            // The tree, viewer and control panels are refreshed on every OK path, whether or not
            // any value changed.
            DeviceUpdate(device);
            Builder.CoordinatorViewer.DeviceUpdate(device);
            Builder.CoordinatorController.UpdateControls();
            Builder.CoordinatorPtz.UpdateControls();
        }

        /// <summary>
        /// Only Tcp and AdaptiveStreaming give TCP; every other protocol value gives UDP.
        /// </summary>
        private TransportProtocol GetTransportProtocol(VideoStreamingProtocol protocol)
        {
            switch (protocol)
            {
                case VideoStreamingProtocol.Tcp:
                case VideoStreamingProtocol.AdaptiveStreaming:
                    return TransportProtocol.Tcp;
                default:
                    return TransportProtocol.Udp;
            }
        }

        /// <summary>
        /// Runs the connection test on a fresh Device filled from the dialog's current, unsaved
        /// fields instead of the device argument, so the stored device is not altered. The result
        /// appears in the status bar. A failure is also logged with the tested address and shown in
        /// a message box.
        /// </summary>
        private void FormDeviceProperties_TestConnection(Device device)
        {
            Device test = new Device();
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.ConnectingMessage));
            try
            {
                test.Type = formDeviceProperties.deviceConnection.DeviceType;
                test.Title = formDeviceProperties.deviceConnection.DeviceTitle;
                test.Address = formDeviceProperties.deviceConnection.DeviceAddress;
                test.Port = formDeviceProperties.deviceConnection.DevicePort;
                test.StreamingProtocol = formDeviceProperties.deviceConnection.StreamingProtocol;
                test.UserName = formDeviceProperties.deviceConnection.UserName;
                test.Password = formDeviceProperties.deviceConnection.Password;
                UseWaitCursor = true;
                // Blocks until the test finishes; an exception from this call is what signals
                // failure.
                Builder.CoordinatorHal.ConnectionTestSync(test);
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.ConnectionTestSucceeded));
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                CoordinatorLogging.LogError("Connection test to device " + test.Address + " failed", ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.ConnectionTestFailed));
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Asks for up to two confirmations. The first is for NVR or hybrid devices, whose message
        /// warns that all cameras will be deleted. The second is for devices able to reboot.
        /// Answering No to either cancels before anything is closed.
        /// </summary>
        public void Navigator_DeviceRestoreFactoryDefaults(TreeNode node, Device device)
        {
            Builder.FormMain.Update();

            if (device.Capabilities.IsNvr || device.Capabilities.IsHybrid)
            {
                string message = CoordinatorText.GetText(TextId.ConfirmationAreYouSureYouWantToDeleteAllCamerasFromDevice);
                string caption = CoordinatorText.GetText(TextId.ConfirmationRestoreFactoryDefault);
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                result = MessageBox.Show(message, caption, buttons, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    return;
                }
            }

            if (device.Capabilities.Reboot)
            {
                string message = CoordinatorText.GetText(TextId.ConfirmationAreYouSureYouWantToRebootDevice);
                string caption = CoordinatorText.GetText(TextId.ConfirmationRebootDevice);
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                result = MessageBox.Show(message, caption, buttons, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    return;
                }
            }

            // Disk analysis, search and video for the device are closed before the reset is sent.
            HideDiskAnalysis(device);
            HideSearch(device);
            Builder.CoordinatorViewer.CamerasClose(device);
            try
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.RestoringDeviceToFactoryDefaults));
                Builder.CoordinatorHal.RestoreDeviceToFactoryDefaults(device);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't restore device", ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.FactoryDefaultRestoreFailed));
                // A failed reset is logged and shown, and the device is marked disconnected.
                device.IsConnected = false;
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // Whether or not the reset succeeded, the device loses its camera and encoder
                // lists and a configuration change is signalled.
                device.Cameras.Clear();
                device.Encoders.Clear();
                ConfigurationDeviceChanged(device);
            }

            // Collector items are removed only for a device already marked disconnected, which
            // includes one whose reset just failed.
            if (!device.IsConnected)
                Builder.CoordinatorCollector.RemoveItems(device);

            // Then, in every case, the device is marked disconnected, disconnected synchronously
            // and updated for the reboot.
            device.IsConnected = false;
            Builder.CoordinatorHal.DisconnectSync(device);

            DeviceUpdateForReboot(device);
        }

        /// <summary>
        /// After a Yes, open video is closed, the hardware layer deletes all IP cameras and the
        /// tree node is refreshed. Any exception resets the cursor, is logged and is shown.
        /// </summary>
        public void Navigator_DeviceDeleteCamerasIp(TreeNode node, Device device)
        {
            Builder.FormMain.Update();
            try
            {
                string message;
                string caption;
                MessageBoxButtons buttons;
                DialogResult result;

                message = CoordinatorText.GetText(TextId.ConfirmationAreYouSureYouWantToDeleteAllCamerasIpFromDevice);
                caption = CoordinatorText.GetText(TextId.ConfirmationDeleteAllCameras);
                buttons = MessageBoxButtons.YesNo;
                result = MessageBox.Show(message, caption, buttons, MessageBoxIcon.Question);

                if (result == DialogResult.No)
                {
                    return;
                }

                UseWaitCursor = true;                
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeletingCameras));
                Builder.CoordinatorViewer.CamerasClose(device);
                Builder.CoordinatorHal.CameraIpDeleteAll(device);
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeletingCamerasSucceeded));
                DeviceUpdate(device);
                UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                CoordinatorLogging.LogError("Couldn't delete cameras", ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.DeletingCamerasFailed));
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Starts a diagnostics retrieval whose result arrives in
        /// CoordinatorHal_DiagnosticsRetrieved. The wait cursor stays on until that callback or the
        /// catch block turns it off.
        /// </summary>
        public void Navigator_DeviceRunHealthDiagnostics(TreeNode node, Device device)
        {
            Builder.FormMain.Update();
            try
            {
                UseWaitCursor = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.RetrievingDiagnostics));
                // Setting the flag before the call tells the completion callback to show the
                // dialog for this request.
                _showDiagnosticsDialog = true;
                Builder.CoordinatorHal.DiagnosticsRetrieve(device);
            }
            catch (Exception ex)
            {
                // When the failure left the device disconnected, the tree node and the data store
                // record are refreshed.
                if (!device.IsConnected)
                {
                    _navigator.DeviceUpdate(device);
                    Builder.CoordinatorDataStore.DeviceUpdate(device);
                }
                CoordinatorLogging.LogError("Couldn't retrieve diagnostics", ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.RetrievingDiagnosticsFailed));
                MessageBox.Show(ex.Message);
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Updates the diagnostics dialog on completion of the background device
        /// diagnostics retrieval thread.
        /// </summary>
        /// <param name="device">The device the diagnostics were retrieved from.</param>
        /// <param name="diagnostics">The diagnostics retrieved.</param>
        public void CoordinatorHal_DiagnosticsRetrieved(Device device, DeviceDiagnostics diagnostics)
        {
            // The diagnostics are linked to the device and stored, and the device record is
            // updated, even when no dialog is wanted.
            try
            {
                diagnostics.Device = device;
                Builder.CoordinatorDataStore.DiagnosticsAdd(diagnostics);
                Builder.FormMain.ShowStatusMessage("");
                Builder.CoordinatorDataStore.DeviceUpdate(device);

                UseWaitCursor = false;

                // Only Navigator_DeviceRunHealthDiagnostics sets this flag. Without it the method
                // stops after storing the diagnostics.
                if (!_showDiagnosticsDialog)
                    return; // We shouldn't display the dialog

                // The diagnostics form is created once and reused for later results.
                if (_formDiagnostics == null)
                    _formDiagnostics = new FormDeviceDiagnostics();

                // Replace the camera ids with the camera titles
                if (!string.IsNullOrEmpty(diagnostics.CamerasInVideoLoss))
                    diagnostics.CamerasInVideoLoss = Builder.CoordinatorDataStore.CamerasGetTitles(diagnostics.Device.Id, diagnostics.CamerasInVideoLoss);
                if (!string.IsNullOrEmpty(diagnostics.CamerasInAlarm))
                    diagnostics.CamerasInAlarm = Builder.CoordinatorDataStore.CamerasGetTitles(diagnostics.Device.Id, diagnostics.CamerasInAlarm);

                _formDiagnostics.Device = device;
                _formDiagnostics.Diagnostics = diagnostics;
                _formDiagnostics.ShowDialog(Builder.FormMain);
                // The flag is cleared only after the modal dialog closes, so later results are
                // stored without a dialog until the next request.
                _showDiagnosticsDialog = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.ShowingDiagnosticsFailed));
                CoordinatorLogging.LogError(CoordinatorText.GetText(TextId.ShowingDiagnosticsFailed), ex);
            }
        }

        /// <summary>
        /// After a Yes, video is closed, the reboot is sent, the device is updated for the reboot
        /// and its lease is deleted. A failure at any step is logged and shown, and the steps after
        /// it are skipped.
        /// </summary>
        public void Navigator_DeviceReboot(TreeNode node, Device device)
        {
            string message;
            string caption;
            MessageBoxButtons buttons;
            DialogResult result;

            message = CoordinatorText.GetText(TextId.ConfirmationAreYouSureYouWantToRebootDevice);
            caption = CoordinatorText.GetText(TextId.ConfirmationRebootDevice);
            buttons = MessageBoxButtons.YesNo;
            result = MessageBox.Show(message, caption, buttons, MessageBoxIcon.Question);

            if (result == DialogResult.No)
            {
                return;
            }

            try
            {
                Builder.CoordinatorViewer.CamerasClose(device);
                Builder.CoordinatorHal.RebootDevice(device);
                DeviceUpdateForReboot(device);
                Builder.CoordinatorLeases.LeaseDeviceDelete(device);
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceRebootSucceeded));
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error rebooting device " + device.Address, ex);
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.DeviceRebootFailed));
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Only one camera search runs at a time. While one is in progress the request is refused
        /// and the search target stays as it was.
        /// </summary>
        public void Navigator_DeviceSearch(TreeNode node, Device device)
        {
            if (Builder.FormCameraSearch.IsSearchInProgress)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.ActionIsInProgressMessage),
                        CoordinatorText.GetText(TextId.CameraSearch));
                return;
            }
            Builder.FormCameraSearch.Device = device;
            // An already visible search form is only retargeted to this device. Otherwise it is
            // shown and owned by the main form.
            if (Builder.FormCameraSearch.Visible)
                return;

            Builder.FormCameraSearch.Show();
            Builder.FormCameraSearch.Owner = Builder.FormMain;
        }

        public void Navigator_DeviceExportVideo(TreeNode node, Device device)
        {
            // Marks this as a device export rather than a single-camera export, covering every
            // camera the export coordinator returns for the device.
            Builder.CoordinatorExportVideo.IsCameraExport = false;

            // The range runs from one hour ago to ten minutes ago, a 50-minute window. Both ends
            // come from local time at the moment of the call.
            DateTime startTime = System.DateTime.Now.AddHours(-1);
            DateTime endTime = System.DateTime.Now.AddMinutes(-10);
            List<Camera> cameras = Builder.CoordinatorExportVideo.GetDeviceCameras(device);

            Builder.CoordinatorExportVideo.DoExportVideo(device, cameras, startTime, endTime, true);
        }

        //=============================================================================
        #endregion
    }
}
