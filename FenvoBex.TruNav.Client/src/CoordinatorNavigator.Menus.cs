using System;
using System.Windows.Forms;

using FenvoBex.TruNav.Common;
using FenvoBex.Hal;






namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// Setup the Device context menu diagnostics section
        /// </summary>
        /// <param name="isLicenseValid"></param>
        /// <param name="device"></param>
        private void ConfigureDeviceMenuDiagnosticsSection(bool isLicenseValid, Device device )
        {
            // These camera check items are made visible without any check here;
            // ConfigureDeviceMenuConfigureSection and ConfigureEncoderMenuSection assign some of
            // the same items again, so their value wins if they run after this method.
            _navigator.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Visible = true;
            _navigator.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Visible = true;
            _navigator.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Visible = true;

            // The permission is checked against this specific device's Id, so the same user can
            // see health diagnostics on one device and not on another.
            bool healthAndDiagnosticsAllowed = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Device, device.Id, PermissionCodeEnum.RunHealthAndDiagnostics);

            // Health diagnostics appear only when both the per-device permission and the device's
            // Diagnostics capability are true; either one alone keeps all three family items
            // hidden.
            _navigator.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics.Visible = healthAndDiagnosticsAllowed && device.Capabilities.Diagnostics;
            _navigator.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics.Visible = healthAndDiagnosticsAllowed && device.Capabilities.Diagnostics;
            _navigator.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics.Visible = healthAndDiagnosticsAllowed && device.Capabilities.Diagnostics;

            // The disk analysis permission is decided by IsDiskAnalysisPermitted and is evaluated
            // once, then reused for all three families.
            var userCanRunDiskAnalysis = IsDiskAnalysisPermitted(device);
            _navigator.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis.Visible = userCanRunDiskAnalysis && device.Capabilities.DiskAnalysis;
            _navigator.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis.Visible = userCanRunDiskAnalysis && device.Capabilities.DiskAnalysis;
            _navigator.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis.Visible = userCanRunDiskAnalysis && device.Capabilities.DiskAnalysis;

            // The three inputs that decide the network statistics items are logged on every call,
            // which shows why an item was hidden or greyed out.
            CoordinatorLogging.LogInfo(string.Format("Network Stats Menu  DeviceSupport={0}  IsLicenseValid={1} ServerOffline={2}",
                                                     device.Capabilities.SupportNetworkStatistics,
                                                      isLicenseValid,
                                                      Builder.CoordinatorDataStore.IsServerOffline));

            // Visibility depends only on the device capability, with no user permission check, so
            // any user sees the item on a supporting device.
            _navigator.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Visible = device.Capabilities.SupportNetworkStatistics;
            _navigator.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Visible = device.Capabilities.SupportNetworkStatistics;

            // Enabled also needs a valid license and an online server. The non-short-circuit &
            // evaluates every operand, but on plain bools the result equals &&; for example,
            // capability true, license true and server offline gives false.
            _navigator.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Enabled = device.Capabilities.SupportNetworkStatistics &
                                                                                            isLicenseValid & !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Enabled = device.Capabilities.SupportNetworkStatistics &
                                                                                            isLicenseValid & !Builder.CoordinatorDataStore.IsServerOffline;
        }

        /// <summary>
        /// Configure the Device menu export video 
        /// </summary>
        /// <param name="userCanExportVideoDevice"></param>
        private void ConfigureDeviceMenuExportVideoSection(bool userCanExportVideoDevice, Device device)
        {
            // The && chain stops at the first false term, so IsCameraAvailableoOnDevice is only
            // called when the user may export and the device supports export; it can be called up
            // to three times per invocation, once per family item.
            _navigator.toolStripMenuItemDeviceOnlineDvrExportVideo.Visible = userCanExportVideoDevice && device.Capabilities.ExportVideo && IsCameraAvailableoOnDevice(device) && IsRecorderType(device);
            _navigator.toolStripMenuItemDeviceOnlineNvrExportVideo.Visible = userCanExportVideoDevice && device.Capabilities.ExportVideo && IsCameraAvailableoOnDevice(device) && IsRecorderType(device);
            _navigator.toolStripMenuItemDeviceOnlineHybridExportVideo.Visible = userCanExportVideoDevice && device.Capabilities.ExportVideo && IsCameraAvailableoOnDevice(device) && IsRecorderType(device);
        }

        /// <summary>
        /// Treats every device type except IpCamera as a recorder, so an encoder or any other
        /// non-camera type returns true.
        /// </summary>
        private bool IsRecorderType(Device device)
        {
            return device.Type != DeviceType.IpCamera;
        }

        /// <summary>
        /// Configure the Device menu search section
        /// </summary>
        /// <param name="userCanWatchPlaybackVideo"></param>
        private void ConfigureDeviceMenuSearchSection(bool userCanWatchPlaybackVideo, Device device)
        {
            // Search requires both the device's Search capability and the playback permission; the
            // result feeds the search items and their separators alike.
            var searchVisible = device.Capabilities.Search & userCanWatchPlaybackVideo;

            _navigator.toolStripMenuItemDeviceOnlineDvrSearch.Visible = searchVisible;
            _navigator.toolStripMenuItemDeviceOnlineHybridSearch.Visible = searchVisible;
            _navigator.toolStripMenuItemDeviceOnlineNvrSearch.Visible = searchVisible;

            // The separators share the search items' flag, so hiding search also removes the
            // divider around it instead of leaving an empty gap.
            _navigator.toolStripSeparatorDeviceSearchDvr.Visible = searchVisible;
            _navigator.toolStripSeparatorDeviceSearchHybrid.Visible = searchVisible;
            _navigator.toolStripSeparatorDeviceSearchNvr.Visible = searchVisible;
        }

        /// <summary>
        /// Configure the Device menu IP Camera section
        /// </summary>
        /// <param name="userCanManageDevice"></param>
        private void ConfigureDeviceMenuIpCameraSection(bool userCanManageDevice, Device device)
        {
            // See TTP 8283
            // Don't allow -need to use the VMS Web Page instead
            if (device.Capabilities.ConfigurationByWebPageOnly)
            {
                // For web-page-only devices the add and delete camera and encoder items are hidden
                // whatever the user's permissions are.
                _navigator.toolStripMenuItemDeviceOnlineNvrAddIpCameras.Visible = false;
                _navigator.toolStripMenuItemDeviceOnlineHybridAddIpCameras.Visible = false;
                _navigator.toolStripMenuItemDeviceOnlineNvrAddEncoder.Visible = false;
                _navigator.toolStripMenuItemDeviceOnlineHydridAddEncoder.Visible = false;
                _navigator.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Visible = false;
                _navigator.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Visible = false;

                // The single manage item is shown instead, and only for NVR-capable devices.
                // Visible ignores the server state while Enabled also requires the server to be
                // online, so offline it stays visible but disabled.
                _navigator.toolStripMenuItemManageIpCamera.Visible = userCanManageDevice && device.Capabilities.IsNvr;
                _navigator.toolStripMenuItemManageIpCamera.Enabled = userCanManageDevice && device.Capabilities.IsNvr && !Builder.CoordinatorDataStore.IsServerOffline;


                // The Nvr1 separator is always hidden in this branch while the Hybrid1 separator
                // follows the manage item's visibility. ConfigureDeviceMenuDeleteSection also sets
                // the Nvr1 separator, so call order matters.
                _navigator.toolStripSeparatorDeviceOnlineNvr1.Visible = false;
                _navigator.toolStripSeparatorDeviceOnlineHybrid1.Visible = userCanManageDevice && device.Capabilities.IsNvr;

            }
            else
            {
                // Normal IP Camera Management
                _navigator.toolStripMenuItemManageIpCamera.Visible = false;

                // Here the offline check is part of Visible rather than Enabled, so while the
                // server is offline these items disappear entirely instead of turning grey.
                _navigator.toolStripMenuItemDeviceOnlineNvrAddIpCameras.Visible = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
                _navigator.toolStripMenuItemDeviceOnlineHybridAddIpCameras.Visible = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;

                // Add encoder additionally needs the SupportsEncoder capability; a manager on a
                // device without it still sees add and delete camera but no add encoder.
                _navigator.toolStripMenuItemDeviceOnlineNvrAddEncoder.Visible = userCanManageDevice && device.Capabilities.SupportsEncoder && !Builder.CoordinatorDataStore.IsServerOffline;
                _navigator.toolStripMenuItemDeviceOnlineHydridAddEncoder.Visible = userCanManageDevice && device.Capabilities.SupportsEncoder && !Builder.CoordinatorDataStore.IsServerOffline;

                _navigator.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Visible = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
                _navigator.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Visible = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;

                // The separators below the camera management items use the same condition as add
                // and delete camera, so they appear exactly when those items do.
                _navigator.toolStripSeparatorDeviceOnlineNvr1.Visible = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
                _navigator.toolStripSeparatorDeviceOnlineHybrid1.Visible = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            }
        }


        /// <summary>
        /// Configure the Encoder menu section
        /// </summary>
        /// <param name="userCanManageDevice"></param>
        /// <param name="encoder"></param>
        private void ConfigureEncoderMenuSection(bool userCanManageDevice, Encoder encoder)
        {
            // An encoder whose parent device is itself of type Encoder is treated as a server
            // encoder; for it, upload and download configuration, reboot and firmware upload are
            // hidden even when capabilities allow them.
            var isServerEncoder = encoder.ParentDevice.Type == DeviceType.Encoder;

            // Health diagnostics and the Dvr camera check are always hidden in the encoder menu;
            // this overwrites the true value ConfigureDeviceMenuDiagnosticsSection gives the Dvr
            // camera check if it runs first.
            _navigator.toolStripMenuItemEncoderRunHealthDiagnostics.Visible = false;
            _navigator.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Visible = false;
            _navigator.toolStripMenuItemEncoderConfigureDevice.Visible = userCanManageDevice && encoder.Capabilities.ConfigurationGet;
            _navigator.toolStripMenuItemEncoderUploadConfiguration.Visible = userCanManageDevice && encoder.Capabilities.ConfigurationFileUpload && !isServerEncoder;
            _navigator.toolStripMenuItemEncoderDownloadConfiguration.Visible = userCanManageDevice && encoder.Capabilities.ConfigurationFileDownload && !isServerEncoder;
            _navigator.toolStripMenuItemEncoderRebootDevice.Visible = userCanManageDevice && encoder.Capabilities.Reboot && !isServerEncoder;
            _navigator.toolStripMenuItemEncoderUploadFirmware.Visible = userCanManageDevice && encoder.Capabilities.FirmwareUpgrade && !isServerEncoder;
            // Delete and properties need only the manage permission, so they show even when no
            // capability flag is set.
            _navigator.toolStripMenuItemEncoderDeleteDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemEncoderProperties.Visible = userCanManageDevice;

            // Configure requires the permission, the ConfigurationGet capability and an online
            // server.
            _navigator.toolStripMenuItemEncoderConfigureDevice.Enabled = userCanManageDevice && encoder.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            // Reboot and upload configuration copy configure's Enabled, so they are enabled by
            // ConfigurationGet rather than by their own Reboot or ConfigurationFileUpload flags;
            // those flags only affect Visible. Download configuration and firmware Enabled are not
            // set here.
            _navigator.toolStripMenuItemEncoderRebootDevice.Enabled = _navigator.toolStripMenuItemEncoderConfigureDevice.Enabled;
            _navigator.toolStripMenuItemEncoderUploadConfiguration.Enabled = _navigator.toolStripMenuItemEncoderConfigureDevice.Enabled;


            // The item visibilities must be assigned before this point, because the flag is read
            // back from the menu items.
            var encoderVisible = _navigator.toolStripMenuItemEncoderRunHealthDiagnostics.Visible ||
                                 _navigator.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Visible ||
                                 _navigator.toolStripMenuItemEncoderConfigureDevice.Visible ||
                                 _navigator.toolStripMenuItemEncoderUploadConfiguration.Visible ||
                                 _navigator.toolStripMenuItemEncoderDownloadConfiguration.Visible ||
                                 _navigator.toolStripMenuItemEncoderRebootDevice.Visible ||
                                 _navigator.toolStripMenuItemEncoderUploadFirmware.Visible ||
                                 _navigator.toolStripMenuItemEncoderDeleteDevice.Visible ||
                                 _navigator.toolStripMenuItemEncoderProperties.Visible;

            // Because delete and properties are visible whenever userCanManageDevice is true,
            // encoderVisible is then always true, so in practice the separator simply follows
            // userCanManageDevice.
            _navigator.toolStripSeparatorConfigureDeviceEncoder.Visible = userCanManageDevice & encoderVisible;
        }


        /// <summary>
        /// Configure the Device menu configuration section
        /// </summary>
        /// <param name="userCanManageDevice"></param>
        private void ConfigureDeviceMenuConfigureSection(bool userCanManageDevice, Device device)
        {
            // Visible here depends on the manage permission and ConfigurationGet; the Enabled
            // values set further down also need the server to be online.
            _navigator.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;
            _navigator.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;
            // Camera check on an NVR is enabled only when DeviceHasAnyCamera finds at least one
            // camera; the Enabled assignment further down writes the same property again.
            _navigator.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Enabled = DeviceHasAnyCamera(device);
            _navigator.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;

            _navigator.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;
            _navigator.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;
            _navigator.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;

            _navigator.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;
            _navigator.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;
            _navigator.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet;

            // Upload and download configuration, configure camera, firmware and factory defaults
            // are all hidden for web-page-only devices; configure, camera check, report and reboot
            // are not.
            _navigator.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Visible = userCanManageDevice && device.Capabilities.ConfigurationFileUpload && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Visible = userCanManageDevice && device.Capabilities.ConfigurationFileUpload && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Visible = userCanManageDevice && device.Capabilities.ConfigurationFileUpload && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Visible = userCanManageDevice && device.Capabilities.ConfigurationFileDownload && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Visible = userCanManageDevice && device.Capabilities.ConfigurationFileDownload && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Visible = userCanManageDevice && device.Capabilities.ConfigurationFileDownload && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemCameraConfigureCamera.Visible = userCanManageDevice && device.Capabilities.ConfigurationGet && !device.Capabilities.ConfigurationByWebPageOnly;

            _navigator.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Visible = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Visible = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Visible = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly;

            // The encoder firmware item is also set here from the device's capabilities;
            // ConfigureEncoderMenuSection sets it from the encoder's own capabilities, so the
            // later call decides it.
            _navigator.toolStripMenuItemEncoderUploadFirmware.Visible = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly;

            // Only the Dvr item checks the ConfigurationFactoryDefaults capability; the Nvr and
            // Hybrid items show for any manager on a device that is not web-page-only.
            _navigator.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Visible = userCanManageDevice && device.Capabilities.ConfigurationFactoryDefaults && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Visible = userCanManageDevice && !device.Capabilities.ConfigurationByWebPageOnly;
            _navigator.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Visible = userCanManageDevice && !device.Capabilities.ConfigurationByWebPageOnly;

            // Reboot has no web-page-only condition, so it stays available on such devices when
            // the Reboot capability is set.
            _navigator.toolStripMenuItemDeviceOnlineDvrRebootDevice.Visible = userCanManageDevice && device.Capabilities.Reboot;
            _navigator.toolStripMenuItemDeviceOnlineNvrRebootDevice.Visible = userCanManageDevice && device.Capabilities.Reboot;
            _navigator.toolStripMenuItemDeviceOnlineHybridRebootDevice.Visible = userCanManageDevice && device.Capabilities.Reboot;

            //// Enabled/Disabled ////
            _navigator.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            // Each Enabled rule repeats its Visible rule and adds an online server, so offline,
            // visible items are shown greyed out.
            _navigator.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Enabled = userCanManageDevice && device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Enabled = userCanManageDevice && device.Capabilities.ConfigurationFileUpload && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Enabled = userCanManageDevice && device.Capabilities.ConfigurationFileUpload && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Enabled = userCanManageDevice && device.Capabilities.ConfigurationFileUpload && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Enabled = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Enabled = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Enabled = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemEncoderUploadFirmware.Enabled = userCanManageDevice && device.Capabilities.FirmwareUpgrade && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Enabled = userCanManageDevice && device.Capabilities.ConfigurationFactoryDefaults && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;
            // As with Visible, Nvr and Hybrid factory defaults Enabled does not depend on the
            // ConfigurationFactoryDefaults capability.
            _navigator.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Enabled = userCanManageDevice && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Enabled = userCanManageDevice && !device.Capabilities.ConfigurationByWebPageOnly && !Builder.CoordinatorDataStore.IsServerOffline;

            _navigator.toolStripMenuItemDeviceOnlineDvrRebootDevice.Enabled = userCanManageDevice && device.Capabilities.Reboot && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrRebootDevice.Enabled = userCanManageDevice && device.Capabilities.Reboot && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridRebootDevice.Enabled = userCanManageDevice && device.Capabilities.Reboot && !Builder.CoordinatorDataStore.IsServerOffline;



            // The download items appear twice in this chain, which does not change the result.
            // Camera check, device report and factory defaults do not count toward it, so those
            // items alone do not bring up the separator.
            var configurationManagementVisible = _navigator.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Visible ||
                                                 _navigator.toolStripMenuItemCameraConfigureCamera.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineDvrRebootDevice.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineNvrRebootDevice.Visible ||
                                                 _navigator.toolStripMenuItemDeviceOnlineHybridRebootDevice.Visible;

            // One combined flag drives all three family separators, so one visible item in any
            // family shows the separator in every family's menu.
            _navigator.toolStripSeparatorConfigureDeviceDvr.Visible = userCanManageDevice & configurationManagementVisible;
            _navigator.toolStripSeparatorConfigureDeviceNvr.Visible = userCanManageDevice & configurationManagementVisible;
            _navigator.toolStripSeparatorConfigureDeviceHybrid.Visible = userCanManageDevice & configurationManagementVisible;

        }

        /// <summary>
        /// Counts cameras attached directly to the device, to each of its encoders and to each
        /// panoramic camera. For example, 0 direct cameras and two encoders with 0 and 3 cameras
        /// give 3, so the result is true. An empty device with no encoders or panoramic cameras
        /// gives 0 and false.
        /// </summary>
        private bool DeviceHasAnyCamera(Device device)
        {
            var cameraCount = device.Cameras.Count;
            foreach (var enc in device.Encoders)
            {
                cameraCount += enc.Cameras.Count;
            }
            foreach (var pano in device.PanoramicCameras)
            {
                cameraCount += pano.Cameras.Count;
            }
            return (cameraCount > 0);
        }


        /// <summary>
        /// Configure the Device menu delete section
        /// </summary>
        /// <param name="userCanManageDevice"></param>
        private void ConfigureDeviceMenuDeleteSection(bool userCanManageDevice, Device device)
        {

            // Delete and rename need only the manage permission to be visible; the Enabled values
            // below also require the server to be online.
            _navigator.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemEncoderDeleteDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineDvrRenameDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineNvrRenameDevice.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineHybridRenameDevice.Visible = userCanManageDevice;

            // This also writes the Nvr1 separator that ConfigureDeviceMenuIpCameraSection sets, so
            // the last of the two calls decides it.
            _navigator.toolStripSeparatorDeviceOnlineNvr1.Visible = userCanManageDevice;
            _navigator.toolStripSeparatorDeviceOnline2.Visible = userCanManageDevice;
            _navigator.toolStripSeparatorDeviceOnlineNvr3.Visible = userCanManageDevice;
            _navigator.toolStripSeparatorDeviceOnlineHybrid3.Visible = userCanManageDevice;
            _navigator.toolStripSeparatorDeviceOnlineEncoder2.Visible = userCanManageDevice;


            _navigator.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemEncoderDeleteDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineDvrRenameDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineNvrRenameDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;
            _navigator.toolStripMenuItemDeviceOnlineHybridRenameDevice.Enabled = userCanManageDevice && !Builder.CoordinatorDataStore.IsServerOffline;

        }
        /// <summary>
        /// ConfigureDeviceMenuPropertiesSection
        /// </summary>
        /// <param name="userCanManageDevice"></param>
        private void ConfigureDeviceMenuPropertiesSection(bool userCanManageDevice, Device device)
        {
            // The offline device's properties item is included, so the same rule applies whether
            // or not the device is online.
            _navigator.toolStripMenuItemDeviceOnlineHybridProperties.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineNvrProperties.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOfflineProperties.Visible = userCanManageDevice;
            _navigator.toolStripMenuItemDeviceOnlineDvrProperties.Visible = userCanManageDevice;

            _navigator.toolStripSeparatorDeviceOnline3.Visible = userCanManageDevice;
            _navigator.toolStripSeparatorDeviceOnlineNvr4.Visible = userCanManageDevice;
            _navigator.toolStripSeparatorDeviceOnlineHybrid4.Visible = userCanManageDevice;
        }


        /// <summary>
        /// Returns false without changing any menu item when the node is not a camera that can be
        /// used: no parent, a parent with no Tag, a disconnected parent device, a parent that is
        /// neither a Device nor a LogicalView, a Tag that is not a Camera, or a virtual stream.
        /// </summary>
        private bool ConfigureCameraMenu( TreeNode node )
        {

            // Cameras are expected to hang under a parent node, so a root-level node cannot show
            // this menu.
            if ( node.Parent == null )
            {
                return false;
            }

            if ( node.Parent.Tag == null )
            {
                return false;
            }

            // The parent may be a Device or a LogicalView; for a LogicalView, device stays null
            // and the connection check is skipped.
            var device = node.Parent.Tag as Device;

            if ( device != null )
            {
                // A camera under a disconnected device gets no menu.
                if ( !device.IsConnected )
                {
                    return false;
                }
            }
            else if ( !( node.Parent.Tag is LogicalView ) )
            {
                return false;
            }

            var camera = node.Tag as Camera;

            if ( camera == null )
            {
                return false;
            }

            // Virtual streams never get this menu, even for users with every permission.
            if ( camera.IsVirtualStream )
            {
                return false;
            }


            // Every permission is checked against this camera's Id, not the device's, so rights
            // granted on a single camera apply here.
            var allowViewLiveVideo = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id,
                PermissionCodeEnum.PreviewLiveVideo);

            var allowExportVideo = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id,
                PermissionCodeEnum.ExportVideo);

            var allowSearchVideo = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id,
                PermissionCodeEnum.SearchPlaybackVideo);

            // This flag comes from the AssignCamerasToPanoramicCameras permission code and gates
            // deleting and configuring the camera below.
            var allowManageCamera = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id,
                PermissionCodeEnum.AssignCamerasToPanoramicCameras);

            var allowEventMonitor = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id,
                PermissionCodeEnum.SearchEventLogs);


            // Capabilities come from camera.Device, which for a LogicalView parent is the camera's
            // own device, not the tree parent.
            var isENL = camera.Device.Capabilities.ConfigurationByWebPageOnly;
            // ////////////////
            // //
            // // Search Video 
            // //
            // //
            _navigator.toolStripMenuItemCameraSearch.Visible = camera.Device.Capabilities.Search & allowSearchVideo;
            // The search separator first follows the search item, but the web-page-only block
            // below may hide it again.
            _navigator.toolStripSeparatorCameraSearch.Visible = camera.Device.Capabilities.Search & allowSearchVideo;


            // // Delete camera
            if ( device is Encoder )
            {
                _navigator.toolStripMenuItemCameraDeleteCamera.Visible = false;
            }
            else
            {
                // Deleting needs the manage permission, an IP camera, a device that is not
                // web-page-only, and an online server.
                _navigator.toolStripMenuItemCameraDeleteCamera.Visible =
                    allowManageCamera && camera.IsIpCamera && !isENL && !Builder.CoordinatorDataStore.IsServerOffline;
            }

            // // Configure Camera
            if ( camera.IsIpCamera )
            {
                // IP cameras need only the manage permission and an online server; other cameras
                // also need their device's ConfigurationGet capability.
                _navigator.toolStripMenuItemCameraConfigureCamera.Visible = allowManageCamera && !Builder.CoordinatorDataStore.IsServerOffline;
            }
            else
            {
                _navigator.toolStripMenuItemCameraConfigureCamera.Visible = allowManageCamera && camera.Device.Capabilities.ConfigurationGet && !Builder.CoordinatorDataStore.IsServerOffline;
            }

            // Web-page-only devices override the choice above and hide configure, even for a
            // manager with the server online.
            if ( camera.Device.Capabilities.ConfigurationByWebPageOnly )
            {
                _navigator.toolStripMenuItemCameraConfigureCamera.Visible = false;
                _navigator.toolStripSeparatorCameraSearch.Visible = false;
            }

            // Export Video
            _navigator.toolStripMenuItemCameraExportVideo.Visible = allowExportVideo && camera.Device.Capabilities.ExportVideo && IsRecorderType(camera.Device);

            // // Assign to Event Monitor
            _navigator.toolStripMenuItemCameraAssignToEventMonitor.Visible = allowViewLiveVideo & allowEventMonitor;
            _navigator.toolStripMenuItemCameraAssignToEventMonitor.Enabled = allowViewLiveVideo & allowEventMonitor & !Builder.CoordinatorDataStore.IsServerOffline;

            // Export and event monitor permissions do not count here, so a user who may only
            // export video still gets false even though the export item may be visible.
            return allowManageCamera || allowSearchVideo || allowViewLiveVideo;
        }
    }
}
