using System;
using System.Windows.Threading;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using System.Collections.Generic;
using DeviceDiagnostics = FenvoBex.Hal.DeviceDiagnostics;

namespace FenvoBex.TruNav.Server
{
    /// <summary>
    /// CoordinatorHal provides access to the HAL (Hardware Abstraction Layer).
    /// </summary>
    public class CoordinatorHal
    {
        /// <summary>
        /// Wraps HalFacade: forwards requests to it and raises its events again through this class,
        /// logging HAL warnings, info and exceptions.
        /// </summary>
        public delegate void NotificationsHandler(Notification notification);
        public delegate void DiagnosticsHandler(Device device, DeviceDiagnostics diagnostics);
        public delegate void FirmwareUploadedHandler(Device device, string message);
        public delegate void FirmwareUploadingHandler(Device device, int progressPercent);
        public delegate void ExceptionHandler(Exception exception);
        public delegate void DeviceHandler(Device device);
        public delegate void ProgressHandler(Video video, int percentComplete);

        public event NotificationsHandler NotificationReceived;
        public event DiagnosticsHandler DiagnosticsRetrieved;
        public event DeviceHandler ConfigurationDeviceChanged;
        public event FirmwareUploadedHandler FirmwareUploaded;
        public event FirmwareUploadingHandler FirmwareUploading;
        public event ExceptionHandler Exception;
        public event ProgressHandler ExportProgress;

        private HalFacade _hal;

        /// <summary>
        /// Dispatcher used by the HAL.
        /// </summary>
        public Dispatcher Dispatcher
        {
            // The HAL must exist first; it is created in the constructor, so this is always
            // available afterwards.
            get { return _hal.Dispatcher; }
            set { _hal.Dispatcher = value; }
        }

        /// <summary>
        /// Constructs a CoordinatorHal object.
        /// </summary>
        public CoordinatorHal()
        {
            // All HAL events are hooked once here; the handlers are never removed, so the HAL
            // keeps this object alive until it is disposed.
            _hal = new HalFacade();
            _hal.Exception += new HalFacade.ExceptionHandler(Hal_Exception);
            _hal.LogWarning += new HalFacade.StringHandler(Hal_LogWarning);
            _hal.LogInfo += new HalFacade.StringHandler(Hal_LogInfo);
            _hal.DiagnosticsRetrieved += new HalFacade.DiagnosticsHandler(FireDiagnosticsRetrieved);
            _hal.NotificationReceived += new HalFacade.NotificationHandler(FireNotificationReceived);
            _hal.ConfigurationDeviceChanged += new HalFacade.DeviceHandler(FireConfigurationDeviceChanged);
            _hal.FirmwareUploaded += new HalFacade.FirmwareUploadedHandler(FireFirmwareUploaded);
            _hal.FirmwareUploading += new HalFacade.FirmwareUploadingHandler(FireFirmwareUploading);
            _hal.ExportProgress += new HalFacade.ProgressHandler(FireExportProgress);
        }

        /// <summary>
        /// Retrieves diagnostics from a given device. DiagnosticsRetrieved will be fired
        /// when data arrives.
        /// </summary>
        /// <param name="device"></param>
        public void DiagnosticsRetrieve(Device device)
        {
            _hal.DiagnosticsRetrieve(device);
        }

        /// <summary>
        /// Starts notifications from the list of devices.
        /// Received notifications are fired through NotificationReceived.
        /// </summary>
        /// <param name="devices">list of Device</param>
        public void NotificationsStart(List<Device> devices)
        {
            _hal.NotificationsStart(devices);
        }

        /// <summary>
        /// Stops notifications from the list of devices.
        /// </summary>
        /// <param name="devices">list of Device</param>
        public void NotificationsStop(List<Device> devices)
        {
            _hal.NotificationsStop(devices);
        }

        /// <summary>
        /// Sends a new configuration to the the device.
        /// </summary>
        /// <param name="device"></param>
        public void ConfigurationDeviceBulkSet(Device device, string configXml)
        {
            _hal.ConfigurationDeviceBulkSet(device, configXml);
        }

        /// <summary>
        /// Sends a firmware upload request to the given device.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="firmwareFilePath"></param>
        public void FirmwareUpload(Device device, string firmwareFilePath)
        {
            _hal.FirmwareUpload(device, firmwareFilePath);
        }

        /// <summary>
        /// Starts the asynchronous export of video
        /// </summary>
        public void ExportVideoStart(Video video, string filepath, DateTime startTime, DateTime endTime)
        {
            // The HAL takes a list of videos; a single video is wrapped in a one-item list.
            List<Video> videos = new List<Video>();
            videos.Add(video);
            _hal.ExportVideo(videos, filepath, startTime, endTime);
        }

        /// <summary>
        /// Stop the export of video
        /// </summary>
        public void ExportVideoStop(Video video)
        {
            _hal.ExportVideoAbort(video);
        }

        /// <summary>
        /// Returns a DeviceCapabilities object that describes the capabilities of the
        /// given device type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public DeviceCapabilities GetDeviceCapabilities(DeviceType type)
        {
            return _hal.GetDeviceCapabilities(type);
        }

        /// <summary>
        /// The exception is logged here and again in FireException, so each HAL exception appears
        /// twice in the log.
        /// </summary>
        protected void Hal_Exception(Exception exception)
        {
            CoordinatorLogging.LogError("HAL Exception", exception);
            FireException(exception);
        }

        protected void Hal_LogWarning(string text)
        {
            CoordinatorLogging.LogWarning(text);
        }

        protected void Hal_LogInfo(string text)
        {
            CoordinatorLogging.LogInfo(text);
        }

        /// <summary>
        /// Disconnects the given device.
        /// </summary>
        /// <param name="device"></param>
        public void Disconnect(Device device)
        {
            _hal.DisconnectSync(device);
        }

        /// <summary>
        /// Dispose the HAL
        /// </summary>
        public void Dispose()
        {
            _hal.Dispose();
        }

        /// <summary>
        /// A device that can't be reached is reported by its CouldntConnectRecorderException (the
        /// caller counts it offline); any other exception from the credential test is reported as
        /// false.
        /// </summary>
        public bool TestCredentialsSync(Device device)
        {
            try
            {
                return _hal.TestCredentialsSync(device);
            }
            catch (CouldntConnectRecorderException)
            {
                throw;
            }
            catch
            {
                return false;
            }
        }

        public bool IsDriverInstalled(DeviceType type)
        {
            return _hal.IsDriverInstalled(type);
        }

        #region FireEvent Methods

        /// <summary>
        /// Listeners are called synchronously on the HAL's raising thread; the null check skips
        /// raising when none are attached.
        /// </summary>
        protected void FireException(Exception exception)
        {
            CoordinatorLogging.LogError("HAL Exception", exception);
            if (Exception != null) Exception(exception);
        }

        protected void FireNotificationReceived(Notification notification)
        {
            if (NotificationReceived != null) NotificationReceived(notification);
        }

        protected void FireDiagnosticsRetrieved(Device device, DeviceDiagnostics diagnostics)
        {
            if (DiagnosticsRetrieved != null) DiagnosticsRetrieved(device, diagnostics);
        }

        protected void FireConfigurationDeviceChanged(Device device)
        {
            if (ConfigurationDeviceChanged != null) ConfigurationDeviceChanged(device);
        }

        protected void FireFirmwareUploaded(Device device, string message)
        {
            if (FirmwareUploaded != null) FirmwareUploaded(device, message);
        }

        protected void FireFirmwareUploading(Device device, int progressPercent)
        {
            if (FirmwareUploading != null) FirmwareUploading(device, progressPercent);
        }

        protected void FireExportProgress(Video video, int percentComplete)
        {
            if (ExportProgress != null) ExportProgress(video, percentComplete);
        }

        #endregion
    }
}
