/*
 * Gives the client one object for driving video hardware: it holds a single HAL facade, passes
 * most calls straight to it, and re-raises the facade's events through its own events, all wired
 * in the constructor. Commands go down as direct facade calls, while results and state changes
 * come back up as facade events that reach subscribers through the matching Fire method. A few
 * members add their own rules on top of the facade. These cover resetting the playback speed
 * index, throwing on failed connection tests, filtering the supported device list, returning a
 * black fallback image when a snapshot is missing, and tracking notification ports in a static
 * table shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using FenvoBex.Hal;
using DeviceDiagnostics = FenvoBex.Hal.DeviceDiagnostics;
using FenvoBex.Hal.DeviceDriver;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorHal
    {
        /// <summary>
        /// The one facade that every forwarding method calls and every re-raised event comes from;
        /// created in the constructor and released by Dispose.
        /// </summary>
        private Hal.HalFacade _hal;
        private Control       _uiControl;

        /// <summary>
        /// Maps each notification port claimed by a connected device that does not need
        /// notification polling to that device's type. Being static, it is shared by every instance
        /// of the class, so a port recorded through one instance also blocks a second start on the
        /// same port through another.
        /// </summary>
        private static Dictionary<int, DeviceType> _notificationPorts = new Dictionary<int, DeviceType>();

        /// <summary>
        /// Attaches this instance's Fire methods directly to the facade events whose delegate
        /// signatures match. Log, exception and command-failure events go through the Hal_ handlers
        /// instead, so they can be logged. Each subscription makes the facade hold a reference to
        /// this instance.
        /// </summary>
        public CoordinatorHal()
        {
            _hal = new Hal.HalFacade();

            // Facade log text goes only to CoordinatorLogging; no public event of this class
            // carries it.
            _hal.LogInfo += new Hal.HalFacade.StringHandler(Hal_LogInfo);
            _hal.LogWarning += new Hal.HalFacade.StringHandler(Hal_LogWarning);
            _hal.Exception += new Hal.HalFacade.ExceptionHandler(Hal_Exception);
            _hal.DeviceConnecting += new Hal.HalFacade.DeviceConnectingHandler(FireDeviceConnecting);
            _hal.DeviceConnected += new Hal.HalFacade.DeviceConnectedHandler(FireDeviceConnected);
            _hal.DeviceDisconnected += new Hal.HalFacade.DeviceDisconnectedHandler(FireDeviceDisconnected);
            _hal.VideoOpening += new Hal.HalFacade.VideoOpeningHandler(FireVideoOpening);
            _hal.VideoOpened += new Hal.HalFacade.VideoOpenedHandler(FireVideoOpened);
            _hal.VideoClosed += new Hal.HalFacade.VideoClosedHandler(FireVideoClosed);

            _hal.CommandCompleted += new Hal.HalFacade.CommandHandler(FireCommandCompleted);
            // These two facade events use the driver-level delegate types rather than delegates
            // nested in the facade.
            _hal.CommandVideoCompleted += new Hal.DeviceDriver.CommandVideoCompletedHandler(FireCommandVideoCompleted);
            // Failures go through Hal_CommandVideoFailed rather than straight to
            // FireCommandVideoFailed, so each one is written to the warning log before subscribers
            // hear of it.
            _hal.CommandVideoFailed += new Hal.DeviceDriver.CommandVideoFailedHandler(Hal_CommandVideoFailed);
            _hal.ConfigurationDeviceRetrieved += new Hal.HalFacade.DeviceHandler(FireConfigurationDeviceRetrieved);
            _hal.ConfigurationDeviceBulkRetrieved += new Hal.HalFacade.DeviceHandler(FireConfigurationDeviceBulkRetrieved);
            _hal.ConfigurationDeviceFileDownloaded += new Hal.HalFacade.DeviceStringHandler(FireConfigurationDeviceFileDownloaded);
            _hal.ConfigurationDeviceFileUploaded += new Hal.HalFacade.DeviceStringHandler(FireConfigurationDeviceFileUploaded);
            _hal.ConfigurationDeviceChanging += new Hal.HalFacade.DeviceHandler(FireConfigurationDeviceChanging);
            _hal.ConfigurationDeviceChanged += new Hal.HalFacade.DeviceHandler(FireConfigurationDeviceChanged);
            _hal.ConfigurationCameraRetrieved += new Hal.HalFacade.CameraHandler(FireConfigurationCameraRetrieved);
            _hal.ConfigurationCameraChanging += new Hal.HalFacade.CameraHandler(FireConfigurationCameraChanging);
            _hal.ConfigurationCameraChanged += new Hal.HalFacade.CameraHandler(FireConfigurationCameraChanged);
            _hal.VideoStateChanged += new Hal.HalFacade.VideoHandler(FireVideoStateChanged);
            _hal.VideoTimeChanged += new Hal.HalFacade.VideoTimeHandler(FireVideoTimeChanged);
            _hal.VideoIndicatorChanged += new HalFacade.VideoIndicatorHandler(FireVideoIndicatorChanged);
            _hal.StreamSelectedChanged += new Hal.HalFacade.VideoHandler(FireStreamSelectedChanged);
            // The facade's BandwidthChanged is re-raised under a different name,
            // BandwidthSelectedChanged, via FireBandwidthStateChanged.
            _hal.BandwidthChanged += new Hal.HalFacade.VideoHandler(FireBandwidthStateChanged);
            _hal.DiagnosticsRetrieved += new Hal.HalFacade.DiagnosticsHandler(FireDiagnosticsRetrieved);
            _hal.DiskAnalysisRetrieved += new Hal.HalFacade.DiskAnalysisResultsHandler(FireDiskAnalysisRetrieved);
            _hal.CameraAnalysisRetrieved += new HalFacade.CameraAnalysisHandler(FireCameraAnalysisRetrieved);
            _hal.SearchResultsRetrieved += new Hal.HalFacade.SearchResultsHandler(FireSearchResultsRetrieved);
            _hal.SearchProgress += new Hal.HalFacade.SearchProgressHandler(FireSearchProgress);
            _hal.SearchAborted += new Hal.HalFacade.SearchAbortedHandler(FireSearchAborted);
            _hal.PosTextChanged += new Hal.HalFacade.PosTextHandler(FirePosTextChanged);
            _hal.NotificationReceived += new HalFacade.NotificationHandler(FireNotificationReceived);

            // A plain control with no parent; CreateControl asks WinForms to create its window
            // handle now, on the thread that runs this constructor.
            _uiControl = new Control();
            _uiControl.CreateControl();
        }

        /// <summary>
        /// Logs a warning and then raises CommandVideoFailed with the same three arguments.
        /// Building the message reads video.Camera.Device.Title, so the video, its camera and its
        /// device must all be non-null for subscribers to be reached. Example: device "Lobby",
        /// camera "Door" and message "timeout" give "CommandFailed (Device [Lobby], Camera [Door],
        /// Command Type[&lt;command&gt;]): timeout".
        /// </summary>
        void Hal_CommandVideoFailed(Video video, Command commandType, string errorMessage)
        {
            CoordinatorLogging.LogWarning(string.Format("CommandFailed (Device [{0}], Camera [{1}], Command Type[{2}]): {3}",
                                                        video.Camera.Device.Title, video.Camera.Title, commandType, errorMessage));

            this.FireCommandVideoFailed(video, commandType, errorMessage);
        }

        /// <summary>
        /// Disposes the facade; callers must invoke this themselves, since nothing in this class
        /// calls it.
        /// </summary>
        public void Dispose()
        {
            _hal.Dispose();
        }

        #region delegates

        /// <summary>
        /// The delegate types below give subscribers the same argument lists the facade's events
        /// carry, so each Fire method can be attached to a facade event as is and pass its
        /// arguments on unchanged.
        /// </summary>
        public delegate void BandwidthSelectedChangedHandler(Video video);
        public delegate void CameraAnalysisResultsHandler(Camera camera, List<SearchResult> results);
        public delegate void CameraHandler(Camera camera);
        public delegate void CommandHandler(Device device, Command command);
        public delegate void CommandVideoCompletedHandler(Video video, Command commanType);
        public delegate void CommandVideoFailedHandler(Video video, Command commandType, string errorMessage);
        public delegate void DeviceConnectedHandler(Device device, ConnectionType connectionType);
        /// <summary>
        /// The CancelEventArgs reaching subscribers is the same object the facade passed in, so a
        /// subscriber that sets Cancel changes the instance the facade still holds.
        /// VideoOpeningHandler below works the same way.
        /// </summary>
        public delegate void DeviceConnectingHandler(Device device, ConnectionType connectionType, CancelEventArgs e);
        public delegate void DeviceDisconnectedHandler(Device device, ConnectionType connectionType);
        public delegate void DeviceHandler(Device device);
        public delegate void DeviceStringHandler(Device device, string text);
        public delegate void DiagnosticsHandler(Device device, DeviceDiagnostics diagnostics);
        public delegate void DiskAnalysisResultsHandler(Device device, List<SearchResult> results);
        public delegate void ExceptionHandler(Exception ex);
        public delegate void NotificationReceivedHandler(Notification notification);
        public delegate void PosTextChangedHandler(Video video, string text);
        public delegate void SearchAbortedHandler(Device device, SearchRequest searchRequest);
        public delegate void SearchProgressHandler(Device device, int percentComplete);
        public delegate void SearchResultsHandler(Device device, List<SearchResult> results);
        public delegate void StreamSelectedChangedHandler(Video video);
        public delegate void VideoClosedHandler(Video Video, ConnectionType connectionType);
        public delegate void VideoHandler(Video video);
        public delegate void VideoIndicatorHandler(Video video, VideoIndicator videoIndicators);
        public delegate void VideoOpenedHandler(Video video, ConnectionType connectionType);
        public delegate void VideoOpeningHandler(Video video, ConnectionType connectionType, CancelEventArgs e);
        public delegate void VideoTimeHandler(Video video, DateTime time);

        #endregion

        #region logging event handling

        void Hal_LogWarning(string text)
        {
            CoordinatorLogging.LogWarning(text);
        }

        void Hal_LogInfo(string text)
        {
            CoordinatorLogging.LogInfo(text);
        }
        #endregion

        #region exception event handling

        /// <summary>
        /// Subscribers to Exception are notified first and the exception is written to the error
        /// log only after they have all returned.
        /// </summary>
        void Hal_Exception(Exception exception)
        {
            this.FireException(exception);
            CoordinatorLogging.LogError(exception);
        }

        public event ExceptionHandler Exception;
        /// <summary>
        /// Every Fire method in this class follows this pattern: with no subscribers the event
        /// field is null and the call simply returns. Otherwise the handlers run synchronously, in
        /// subscription order, on the thread that raised the facade event.
        /// </summary>
        protected void FireException(Exception ex)
        {
            if (this.Exception == null) return;
            this.Exception(ex);
        }
        #endregion

        #region device/camera configuration

        public void ConfigurationDeviceRetrieve(Device device)
        {
            _hal.ConfigurationDeviceRetrieve(device);
        }

        /// <summary>
        /// Returns the Form the facade builds; this class keeps no reference to it, so showing and
        /// disposing it are up to the caller.
        /// </summary>
        public Form ConfigurationDeviceGetUi(Device device)
        {
            return _hal.ConfigurationDeviceGetUi(device);
        }

        public void ConfigurationDeviceFileDownload(Device device, string filename)
        {
            _hal.ConfigurationDeviceFileDownload(device, filename);
        }

        public void ConfigurationDeviceFileUpload(Device device, string filename)
        {
            _hal.ConfigurationDeviceFileUpload(device, filename);
        }

        public void ConfigurationDeviceBulkRetrieve(Device device)
        {
            _hal.ConfigurationDeviceBulkRetrieve(device);
        }

        /// <summary>
        /// Hands the caller's configuration control to the facade and returns the facade's bool
        /// unchanged.
        /// </summary>
        public bool ConfigurationDeviceBulkSaveState(Device device, UserControl configControl)
        {
            return _hal.ConfigurationDeviceBulkSaveState(device, configControl);
        }

        /// <summary>
        /// The device state is passed as an XML string, unchanged.
        /// </summary>
        public void ConfigurationDeviceBulkSet(Device device, string deviceStateXML)
        {
            _hal.ConfigurationDeviceBulkSet(device, deviceStateXML);
        }

        /// <summary>
        /// The device state is typed as object here, so any value is accepted and handed to the
        /// facade as given.
        /// </summary>
        public UserControl ConfigurationDeviceBulkGetUi(Device device, object deviceState)
        {
            return _hal.ConfigurationDeviceBulkGetUi(device, deviceState);
        }

        public void ConfigurationCameraRetrieve(Camera camera)
        {
            _hal.ConfigurationCameraRetrieve(camera);
        }

        public Form ConfigurationCameraGetUi(Camera camera)
        {
            return _hal.ConfigurationCameraGetUi(camera);
        }

        public event DeviceHandler ConfigurationDeviceRetrieved;
        protected void FireConfigurationDeviceRetrieved(Device device)
        {
            if (this.ConfigurationDeviceRetrieved == null) return;
            this.ConfigurationDeviceRetrieved(device);
        }

        public event DeviceHandler ConfigurationDeviceBulkRetrieved;
        protected void FireConfigurationDeviceBulkRetrieved(Device device)
        {
            if (this.ConfigurationDeviceBulkRetrieved == null) return;
            this.ConfigurationDeviceBulkRetrieved(device);
        }

        public event DeviceStringHandler ConfigurationDeviceFileDownloaded;
        protected void FireConfigurationDeviceFileDownloaded(Device device, string filename)
        {
            if (this.ConfigurationDeviceFileDownloaded == null) return;
            this.ConfigurationDeviceFileDownloaded(device, filename);
        }

        public event DeviceStringHandler ConfigurationDeviceFileUploaded;
        protected void FireConfigurationDeviceFileUploaded(Device device, string filename)
        {
            if (this.ConfigurationDeviceFileUploaded == null) return;
            this.ConfigurationDeviceFileUploaded(device, filename);
        }

        public event DeviceHandler ConfigurationDeviceChanging;
        protected void FireConfigurationDeviceChanging(Device device)
        {
            if (this.ConfigurationDeviceChanging == null) return;
            this.ConfigurationDeviceChanging(device);
        }

        public event DeviceHandler ConfigurationDeviceChanged;
        protected void FireConfigurationDeviceChanged(Device device)
        {
            if (this.ConfigurationDeviceChanged == null) return;
            this.ConfigurationDeviceChanged(device);
        }

        public event CameraHandler ConfigurationCameraRetrieved;
        protected void FireConfigurationCameraRetrieved(Camera camera)
        {
            if (this.ConfigurationCameraRetrieved == null) return;
            this.ConfigurationCameraRetrieved(camera);
        }

        public event CameraHandler ConfigurationCameraChanging;
        protected void FireConfigurationCameraChanging(Camera camera)
        {
            if (this.ConfigurationCameraChanging == null) return;
            this.ConfigurationCameraChanging(camera);
        }

        public event CameraHandler ConfigurationCameraChanged;
        protected void FireConfigurationCameraChanged(Camera camera)
        {
            if (this.ConfigurationCameraChanged == null) return;
            this.ConfigurationCameraChanged(camera);
        }
        #endregion

        #region playback

        public void LiveVideoShow(Video video)
        {
            _hal.LiveVideoShow(video);
        }

        public void LiveVideoPause(Video video)
        {
            _hal.LiveVideoPause(video);
        }

        public void VideoClose(Video video)
        {
            _hal.VideoClose(video);
        }

        /// <summary>
        /// The target time is passed to the facade as given, with no conversion or range check
        /// here.
        /// </summary>
        public void PlaybackSeek(Video video, DateTime time)
        {
            _hal.PlaybackSeek(video, time);
        }

        public void PlaybackFramePrevious(Video video)
        {
            _hal.PlaybackFramePrevious(video);
        }

        /// <summary>
        /// Speed is passed unchanged as a float; PlaybackFastForward below handles its speed the
        /// same way.
        /// </summary>
        public void PlaybackRewind(Video video, float speed)
        {
            _hal.PlaybackRewind(video, speed);
        }

        /// <summary>
        /// Sets PlaybackSpeedIndex to the default index from the device's capabilities before
        /// starting play. This reads video.Camera.Device.Capabilities, so each link must be
        /// non-null.
        /// </summary>
        public void PlaybackPlay(Video video)
        {
            // always set playback speed to the default for playback video
            video.PlaybackSpeedIndex = video.Camera.Device.Capabilities.PlaybackPlaySpeedsDefaultIndex;

            _hal.PlaybackPlay(video);
        }

        /// <summary>
        /// Unlike the overload above, this one leaves PlaybackSpeedIndex at whatever value it last
        /// had and forwards only the explicit speed.
        /// </summary>
        public void PlaybackPlay(Video video, float speed)
        {
            _hal.PlaybackPlay(video, speed);
        }

        /// <summary>
        /// Applies the same reset as PlaybackPlay(Video), so a video last played faster or slower
        /// resumes at the default speed index.
        /// </summary>
        public void PlaybackResume(Video video)
        {
            // always set playback speed to the default for playback video
            video.PlaybackSpeedIndex = video.Camera.Device.Capabilities.PlaybackPlaySpeedsDefaultIndex;

            _hal.PlaybackResume(video);
        }

        public void PlaybackPause(Video video)
        {
            _hal.PlaybackPause(video);
        }

        public void PlaybackFastForward(Video video, float speed)
        {
            _hal.PlaybackFastForward(video, speed);
        }

        public void PlaybackFrameNext(Video video)
        {
            _hal.PlaybackFrameNext(video);
        }

        /// <summary>
        /// The recording target path is passed to the facade as given.
        /// </summary>
        public void LocalRecordingStart(Video video, string filepath)
        {
            _hal.LocalRecordingStart(video, filepath);
        }

        public void LocalRecordingStop(Video video)
        {
            _hal.LocalRecordingStop(video);
        }

        /// <summary>
        /// Takes both the path of the recorded file and the destination path, forwarding them in
        /// that order.
        /// </summary>
        public void LocalRecordingExport(Video video, string fromFilepath, string destinationFilepath)
        {
            _hal.LocalRecordingExport(video, fromFilepath, destinationFilepath);
        }

        /// <summary>
        /// Returns the facade's time for the video; GetDeviceDateTime below also takes a video but
        /// calls a separate facade method.
        /// </summary>
        public DateTime VideoGetTime(Video video)
        {
            return _hal.VideoGetTime(video);
        }

        public DateTime GetDeviceDateTime(Video video)
        {
            return _hal.GetDeviceDateTime(video);
        }

        /// <summary>
        /// The same Video carries both audio switches; input and output are enabled or disabled
        /// through separate facade calls.
        /// </summary>
        public void AudioInputEnable(Video video, bool isEnabled)
        {
            _hal.AudioInputEnable(video, isEnabled);
        }

        public void AudioOutputEnable(Video video, bool isEnabled)
        {
            _hal.AudioOutputEnable(video, isEnabled);
        }

        /// <summary>
        /// Bandwidth and stream selection return nothing; any resulting change surfaces through
        /// BandwidthSelectedChanged and StreamSelectedChanged.
        /// </summary>
        public void BandwidthSetHigh(Video video)
        {
            this._hal.BandwidthSetHigh(video);
        }

        public void BandwidthSetLow(Video video)
        {
            this._hal.BandwidthSetLow(video);
        }

        public void StreamSetPrimary(Video video)
        {
            this._hal.StreamSetPrimary(video);
        }

        public void StreamSetAlternate(Video video)
        {
            this._hal.StreamSetAlternate(video);
        }

        public event VideoOpenedHandler VideoOpened;
        protected void FireVideoOpened(Video video, ConnectionType connectionType)
        {
            if (this.VideoOpened == null) return;
            this.VideoOpened(video, connectionType);
        }

        public event VideoOpeningHandler VideoOpening;
        /// <summary>
        /// With no subscribers the CancelEventArgs goes back to the facade exactly as it arrived.
        /// </summary>
        protected void FireVideoOpening(Video video, ConnectionType connectionType, CancelEventArgs e)
        {
            if (this.VideoOpening == null) return;
            this.VideoOpening(video, connectionType, e);
        }

        public event VideoClosedHandler VideoClosed;
        protected void FireVideoClosed(Video video, ConnectionType connectionType)
        {
            if (this.VideoClosed == null) return;
            this.VideoClosed(video, connectionType);
        }

        public event VideoHandler VideoStateChanged;
        protected void FireVideoStateChanged(Video video)
        {
            if (this.VideoStateChanged == null) return;
            this.VideoStateChanged(video);
        }

        public event VideoTimeHandler VideoTimeChanged;
        private void FireVideoTimeChanged(Video video, DateTime time)
        {
            if (this.VideoTimeChanged == null) return;
            this.VideoTimeChanged(video, time);
        }

        public event VideoIndicatorHandler VideoIndicatorChanged;
        private void FireVideoIndicatorChanged(Video video, VideoIndicator videoIndicators)
        {
            if (this.VideoIndicatorChanged == null) return;
            this.VideoIndicatorChanged(video, videoIndicators);
        }
        #endregion

        #region connect/disconnect

        /// <summary>
        /// Runs the connection test and then the credentials test, returning normally only when
        /// both pass. The credentials test runs only if the connection test succeeds, so an
        /// unreachable device always reports the connection message, never the credentials one.
        /// Each failure throws a plain Exception carrying a fixed message.
        /// </summary>
        public void ConnectionTestSync(Device device)
        {
            if (!_hal.TestConnectionSync(device)) throw new Exception("Unable to connect to the device.");
            if (!_hal.TestCredentialsSync(device)) throw new Exception("Invalid credentials.");
        }

        /// <summary>
        /// Unlike ConnectionTestSync, this and TestConnectionSync return the facade's bool instead
        /// of throwing.
        /// </summary>
        public bool TestCredentialsSync(Device device)
        {
            return _hal.TestCredentialsSync(device);
        }

        public bool TestConnectionSync(Device device)
        {
            return _hal.TestConnectionSync(device);
        }

        public void ConnectSync(Device device)
        {
            _hal.ConnectSync(device);
        }

        public void DisconnectSync(Device device)
        {
            _hal.DisconnectSync(device);
        }

        public void SyncDeviceLogin(Device device)
        {
            _hal.SyncDeviceLogin(device);
        }

        public event DeviceConnectingHandler DeviceConnecting;
        /// <summary>
        /// As with video opening, subscribers receive the facade's own CancelEventArgs; with none
        /// attached it is left as it arrived.
        /// </summary>
        private void FireDeviceConnecting(Device device, ConnectionType connectionType, CancelEventArgs e)
        {
            if (this.DeviceConnecting == null) return;
            this.DeviceConnecting(device, connectionType, e);
        }

        public event DeviceConnectedHandler DeviceConnected;
        protected void FireDeviceConnected(Device device, ConnectionType connectionType)
        {
            if (this.DeviceConnected == null) return;
            this.DeviceConnected(device, connectionType);
        }

        public event DeviceDisconnectedHandler DeviceDisconnected;
        protected void FireDeviceDisconnected(Device device, ConnectionType connectionType)
        {
            if (this.DeviceDisconnected == null) return;
            this.DeviceDisconnected(device, connectionType);
        }
        #endregion

        #region capabilities

        /// <summary>
        /// Builds the device type list offered to the client from the facade's list, minus a fixed
        /// set of types. Each get starts from the facade again and returns a new array, so changes
        /// callers make to the result do not carry into later reads.
        /// </summary>
        public DeviceType[] SupportedDeviceTypes
        {
            get
            {
                // Copies the facade's array into a new list so the removals below change only this
                // copy.
                List<FenvoBex.Hal.DeviceType> types = new List<DeviceType>(_hal.SupportedDeviceTypes);

                // remove driver for installer that PRIDEVIO trainers should not be using
                types.Remove(DeviceType.IqEtherGuard4X);
                // List.Remove deletes just the first matching entry and returns false when the
                // type is absent, so a type the facade does not report is skipped without error,
                // and the remaining types keep the facade's order.
                types.Remove(DeviceType.IqEtherGuard8X);
                types.Remove(DeviceType.Sps514002X);
                types.Remove(DeviceType.Sps728008X);
                types.Remove(DeviceType.IqEtherGuard4XTransponder);
                types.Remove(DeviceType.IqEtherGuard8XTransponder);
                types.Remove(DeviceType.Eg4XTransponder);
                types.Remove(DeviceType.Sps514002XTransponder);
                types.Remove(DeviceType.Eg4XTransponderRevA);
                types.Remove(DeviceType.IqEtherGuard4XTransponderRevA);
                types.Remove(DeviceType.Sps514002XTransponderRevA);
                types.Remove(DeviceType.Eg4XTransponderRevB);
                types.Remove(DeviceType.IqEtherGuard4XTransponderRevB);
                types.Remove(DeviceType.Sps514002XTransponderRevB);
                types.Remove(DeviceType.IqEtherGuard8XTransponderRevA);
                types.Remove(DeviceType.Sps728008XTransponderRevA);
                types.Remove(DeviceType.Eg8XTransponderRevA);
                
                // Removed apart from the group above but with the same effect: it is simply left
                // out of the returned array.
                types.Remove(DeviceType.IqBridgeLevel2);
                
                return types.ToArray();
            }
        }

        /// <summary>
        /// Encoder types are passed through without filtering, copied into a fresh array on each
        /// get.
        /// </summary>
        public DeviceType[] SupportedEncoderTypes
        {
            get
            {
                List<FenvoBex.Hal.DeviceType> types = new List<DeviceType>(_hal.SupportedEncoderTypes);
                return types.ToArray();
            }
        }

        /// <summary>
        /// Device types, already filtered, come first and encoder types follow. A type reported in
        /// both lists appears twice, and the filter is applied only to the device part. For
        /// example, device types {A, B} and encoder types {B, C} give {A, B, B, C}.
        /// </summary>
        public DeviceType[] SupportedDeviceAndEncoderTypes
        {
            get
            {
                List<FenvoBex.Hal.DeviceType> types = new List<DeviceType>();
                types.AddRange(SupportedDeviceTypes);
                types.AddRange(SupportedEncoderTypes);
                return types.ToArray();
            }
        }

        /// <summary>
        /// Returns the facade's array for the given type directly, with no copy made here.
        /// </summary>
        public VideoStreamingProtocol[] SupportedStreamingProtocols(DeviceType type)
        {
            return _hal.SupportedStreamingProtocols(type);
        }

        /// <summary>
        /// Returns the facade property's list as is; this method makes no copy of it.
        /// </summary>
        public List<NotificationType> SupportedVcaNotificationTypes()
        {
            return _hal.SupportedVcaNotificationTypes;
        }
        #endregion

        #region upgrade/reboot
        public void RebootDevice(Device device)
        {
            _hal.RebootDevice(device);
        }

        public void RestoreDeviceToFactoryDefaults(Device device)
        {
            _hal.RestoreDeviceToFactoryDefaults(device);
        }
        #endregion

        #region snapshot/video exporting

        /// <summary>
        /// The size estimate for the span from startTime to endTime comes from the facade; the long
        /// is returned unchanged.
        /// </summary>
        public long ExportVideoEstimatedFileSize(Video video, DateTime startTime, DateTime endTime)
        {
            return _hal.ExportVideoEstimatedFileSize(video, startTime, endTime);
        }

        /// <summary>
        /// Never returns null. When the facade yields no bitmap, a black one takes its place, and
        /// the caller owns whichever bitmap comes back.
        /// </summary>
        public Bitmap ExportSnapshot(Video video)
        {
            Bitmap snapshotBitmap = _hal.ExportSnapshot(video);

            if (null == snapshotBitmap)
            {
                // The fallback is 352 by 240 pixels; the rectangle below covers it fully, from
                // (0,0) to (352,240). The Graphics object is disposed by the using block, while
                // the bitmap itself is returned.
                snapshotBitmap = new Bitmap(352, 240);
                using (Graphics g = Graphics.FromImage(snapshotBitmap))
                {
                    // We have to fill it with some bogus image since this causes weird exceptions in the UI when exporting the record to Pdf
                    g.FillRectangle(Brushes.Black, 0, 0, snapshotBitmap.Width, snapshotBitmap.Height);
                }
            }

            return snapshotBitmap;
        }

        /// <summary>
        /// Works like ExportSnapshot but for a live camera, with the same black 352 by 240
        /// fallback, so it also never returns null.
        /// </summary>
        public Image ExportSnapshotLive(Camera camera)
        {
            // Seeds the ref argument with the current local time. Whatever the facade writes back
            // stays in this local and is not passed on to the caller.
            DateTime snapshotTimestamp = DateTime.Now;
            Image snapshotBitmap = _hal.ExportSnapshotLive(camera, ref snapshotTimestamp);

            if (null == snapshotBitmap)
            {
                snapshotBitmap = new Bitmap(352, 240);
                using (Graphics g = Graphics.FromImage(snapshotBitmap))
                {
                    // We have to fill it with some bogus image since this causes weird exceptions in the UI 
                    //   when exporting the record to Pdf
                    g.FillRectangle(Brushes.Black, 0, 0, snapshotBitmap.Width, snapshotBitmap.Height);
                }
            }

            return snapshotBitmap;
        }

        #endregion

        #region camera ip add

        /// <summary>
        /// Returns the facade's typed FormCameraIpAdd; CameraIpAddGetWebUiForm below returns a
        /// plain Form from a separate facade call.
        /// </summary>
        public FormCameraIpAdd CameraIpAddGetUiForm(Device device)
        {
            return _hal.CameraIpAddGetUiForm(device);
        }

        public Form CameraIpAddGetWebUiForm(Device device)
        {
            return _hal.CameraIpAddGetWebUiForm(device);
        }

        /// <summary>
        /// The list of new cameras goes to the facade as given; this class adds no cameras itself.
        /// </summary>
        public void CameraIpAdd(Device device, List<Camera> newCameras)
        {
            _hal.CameraIpAdd(device, newCameras);
        }

        public void CameraIpDelete(Camera camera)
        {
            _hal.CameraIpDelete(camera);
        }

        public void CameraIpDeleteAll(Device device)
        {
            _hal.CameraIpDeleteAll(device);
        }

        /// <summary>
        /// The manufacturer and model string are passed through unchanged, and the facade's answer
        /// is returned as is.
        /// </summary>
        public bool DeviceSupportsIpCameraModel(Device device, EquipmentManufacturer manufacturer, string cameraModel)
        {
            return _hal.DeviceSupportsIpCameraModel(device, manufacturer, cameraModel);
        }
            
        /// <summary>
        /// Returns the facade's string for the camera without parsing or formatting it.
        /// </summary>
        public string CameraDynamicChannelIndexString(Camera camera)
        {
            return _hal.CameraDynamicChannelIndexString(camera);
        }
        #endregion

        #region encoders

        /// <summary>
        /// Returns the facade's list of manufacturers for the device directly.
        /// </summary>
        public List<EquipmentManufacturer> CameraIpGetManufacturers(Device device)
        {
            return _hal.CameraIpGetManufacturers(device);
        }       

        /// <summary>
        /// Two overloads: this one hands over a filled-in encoder form, while the next one passes
        /// an encoder object together with the camera numbers to attach to it.
        /// </summary>
        public void EncoderAdd(Device device, Form encoderAddForm)
        {
            _hal.EncoderAdd(device, encoderAddForm);
        }

        public void EncoderAdd(Device device, Encoder encoder, List<int> encoderCameraNumbers)
        {
            _hal.EncoderAdd(device, encoder, encoderCameraNumbers);
        }

        public void EncoderDelete(Encoder encoder)
        {
            _hal.EncoderDelete(encoder);
        }

        public FormEncoderAdd EncoderAddGetUiForm(Device device)
        {
            return _hal.EncoderAddGetUiForm(device);
        }

        /// <summary>
        /// The "as" cast yields null, rather than throwing, when the facade's form is not a
        /// FormEncoderConfiguration.
        /// </summary>
        public FormEncoderConfiguration ConfigurationEncoderGetUi(Encoder encoder)
        {
            return _hal.ConfigurationEncoderGetUi(encoder) as FormEncoderConfiguration;
        }

        public void ConfigurationEncoderSet(Device device, Form encoderForm)
        {
            _hal.ConfigurationEncoderSet(device, encoderForm);
        }

        #endregion

        #region diagnostics
        /// <summary>
        /// Returns nothing; diagnostics for the device come back through DiagnosticsRetrieved,
        /// which carries both the device and its diagnostics.
        /// </summary>
        public void DiagnosticsRetrieve(Device device)
        {
            _hal.DiagnosticsRetrieve(device);
        }

        public event DiagnosticsHandler DiagnosticsRetrieved;
        protected void FireDiagnosticsRetrieved(Device device, DeviceDiagnostics diagnostics)
        {
            if (this.DiagnosticsRetrieved == null) return;
            this.DiagnosticsRetrieved(device, diagnostics);
        }

        public Form DeviceNetworkStatistics(Device device)
        {
            return _hal.DeviceNetworkStatistics(device);
        }
        #endregion

        #region search
        /// <summary>
        /// Returns nothing; search output comes back through the SearchProgress,
        /// SearchResultsRetrieved and SearchAborted events raised below.
        /// </summary>
        public void Search(Device device, SearchRequest searchRequest)
        {
            _hal.Search(device, searchRequest);
        }

        /// <summary>
        /// The region-of-interest bytes are passed to the facade untouched, along with the camera
        /// and video.
        /// </summary>
        public FormRegionOfInterest SearchRegionOfInterestGetUi(Camera camera, Video video, byte[] regionOfInterest)
        {
            return _hal.SearchRegionOfInterestGetUi(camera, video, regionOfInterest);
        }

        public void SearchAbort(Device device)
        {
            _hal.SearchAbort(device);
        }

        /// <summary>
        /// Returns the facade's integer storage mode without interpreting it.
        /// </summary>
        public int DeviceCurrentStorageMode(Device device)
        {
            return _hal.DeviceCurrentStorageMode(device);
        }

        public Hal.DeviceCapabilities GetDeviceCapabilities(DeviceType deviceType)
        {
            return _hal.GetDeviceCapabilities(deviceType);
        }

        /// <summary>
        /// Hands the device to the facade to update the capabilities of the device and its cameras;
        /// nothing is returned.
        /// </summary>
        public void UpdateDeviceAndCamerasCapabilities(Device device)
        {
            _hal.UpdateDeviceAndCamerasCapabilities(device);
        }

        /// <summary>
        /// Returns the facade's bool unchanged.
        /// </summary>
        public bool UpdateDeviceCameras(Device device)
        {
            return _hal.UpdateDeviceCameras(device);
        }

        public event SearchResultsHandler SearchResultsRetrieved;
        protected void FireSearchResultsRetrieved(Device device, List<FenvoBex.Hal.SearchResult> results)
        {
            if (this.SearchResultsRetrieved == null) return;
            this.SearchResultsRetrieved(device, results);
        }

        public event SearchProgressHandler SearchProgress;
        /// <summary>
        /// Passes the percentage on exactly as received; no clamping or rounding is done here.
        /// </summary>
        private void FireSearchProgress(Device device, int percentComplete)
        {
            if (this.SearchProgress == null) return;
            this.SearchProgress(device, percentComplete);
        }

        public event SearchAbortedHandler SearchAborted;
        private void FireSearchAborted(Device device, SearchRequest searchRequest)
        {
            if (this.SearchAborted == null) return;
            this.SearchAborted(device, searchRequest);
        }
        #endregion

        #region disk analysis

        public void DiskAnalysisRetrieve(Device device)
        {
            _hal.DiskAnalysisRetrieve(device);
        }

        /// <summary>
        /// Builds the form from a results list the caller supplies, such as one received through
        /// DiskAnalysisRetrieved.
        /// </summary>
        public FormDiskAnalysis DiskAnalysisGetUi(Device device, List<SearchResult> results)
        {
            return _hal.DiskAnalysisGetUi(device, results);
        }

        public event DiskAnalysisResultsHandler DiskAnalysisRetrieved;
        protected void FireDiskAnalysisRetrieved(Device device, List<FenvoBex.Hal.SearchResult> results)
        {
            if (this.DiskAnalysisRetrieved == null) return;
            this.DiskAnalysisRetrieved(device, results);
        }

        #endregion

        #region camera analysis

        /// <summary>
        /// The search request is forwarded with the camera; results come back through
        /// CameraAnalysisRetrieved, which carries the camera and a list of SearchResult.
        /// </summary>
        public void CameraAnalysisRetrieve(Camera camera, SearchRequest searchRequest)
        {
            _hal.CameraAnalysisRetrieve(camera, searchRequest);
        }

        public void CameraAnalysisAbort(Camera camera)
        {
            _hal.CameraAnalysisAbort(camera);
        }

        public event CameraAnalysisResultsHandler CameraAnalysisRetrieved;
        protected void FireCameraAnalysisRetrieved(Camera camera, List<FenvoBex.Hal.SearchResult> results)
        {
            if (this.CameraAnalysisRetrieved == null) return;
            this.CameraAnalysisRetrieved(camera, results);
        }

        #endregion

        #region local video file exporting/playback

        public string[] GetExportedVideoFileExtensionsForDeviceType(DeviceType type)
        {
            return _hal.GetExportedVideoFileExtensionsForDeviceType(type);
        }

        /// <summary>
        /// Opens a local file through the facade and returns a single video from the facade's
        /// array.
        /// </summary>
        public Video PlaybackLocalFileOpen(string filePath)
        {
            Video[] videos = _hal.PlaybackLocalFileOpen(filePath);

            // An empty array raises a plain Exception. When the facade returns several videos,
            // only the first one is returned and the rest are dropped.
            if (videos.Length == 0) throw new Exception("Unable to open video!");

            return videos[0];
        }

        #endregion

        #region events/video commands

        public event CommandHandler CommandCompleted;
        private void FireCommandCompleted(Device device, Command command)
        {
            if (this.CommandCompleted == null) return;
            this.CommandCompleted(device, command);
        }

        public event CommandVideoCompletedHandler CommandVideoCompleted;
        private void FireCommandVideoCompleted(Video video, Command commandType)
        {
            if (this.CommandVideoCompleted == null) return;
            this.CommandVideoCompleted(video, commandType);
        }

        public event CommandVideoFailedHandler CommandVideoFailed;
        private void FireCommandVideoFailed(Video video, Command commandType, string errorMessage)
        {
            if (this.CommandVideoFailed == null) return;
            this.CommandVideoFailed(video, commandType, errorMessage);
        }
        #endregion

        #region notifications/io

        /// <summary>
        /// Builds the list of devices to start and hands it to the facade in one call; devices that
        /// are not connected are left out entirely.
        /// </summary>
        public void NotificationStart(List<Device> devices)
        {
            List<Device> toStart = new List<Device>();

            // only start notifications on devices that have not already been started
            foreach (Device device in devices)
            {
                if (device.IsConnected)
                {
                    // Only devices that do not need polling go through the port check; devices
                    // that need polling skip it and are always added.
                    if (device.Capabilities.RequiresNotificationPolling == false)
                    {
                        // If the port is already in the static table, the device is skipped. For
                        // example, if two connected devices that do not need polling both use port
                        // 5000, the first claims it and the second is left out of toStart.
                        if (_notificationPorts.ContainsKey(device.NotificationPort)) continue;
                        _notificationPorts.Add(device.NotificationPort, device.Type);
                    }

                    toStart.Add(device);
                }
            }

            // Called even when toStart is empty, for instance when every device was skipped.
            _hal.NotificationsStart(toStart);
        }

        /// <summary>
        /// Single-device form of the port check. Here a device that is not connected, or that needs
        /// polling, bypasses the table and is still passed to the facade; only a connected device
        /// whose port is already recorded returns early.
        /// </summary>
        public void NotificationStart(Device device)
        {
            if (device.IsConnected && device.Capabilities.RequiresNotificationPolling == false)
            {
                if (_notificationPorts.ContainsKey(device.NotificationPort)) return;
                _notificationPorts.Add(device.NotificationPort, device.Type);
            }

            _hal.NotificationsStart(device);
        }

        /// <summary>
        /// Frees the port of each listed device in the static table, then stops notifications for
        /// the whole list through the facade.
        /// </summary>
        public void NotificationStop(List<Device> devices)
        {
            // The count check only skips the loop when the table is empty.
            if (_notificationPorts.Count > 0)
            {
                foreach (Device device in devices)
                {
                    // Removal goes by port alone, and Dictionary.Remove returns false rather than
                    // throwing when the port is absent, so devices that never claimed a port pass
                    // through harmlessly.
                    _notificationPorts.Remove(device.NotificationPort);
                }
            }

            // The full list goes to the facade, including devices whose ports were never recorded.
            _hal.NotificationsStop(devices);
        }

        public void NotificationStop(Device device)
        {
            _hal.NotificationsStop(device);
        }

        public event NotificationReceivedHandler NotificationReceived;
        private void FireNotificationReceived(Notification notification)
        {
            if (this.NotificationReceived == null) return;
            this.NotificationReceived(notification);
        }

        public event StreamSelectedChangedHandler StreamSelectedChanged;
        private void FireStreamSelectedChanged(Video video)
        {
            if (this.StreamSelectedChanged == null) return;
            this.StreamSelectedChanged(video);
        }

        public event BandwidthSelectedChangedHandler BandwidthSelectedChanged;
        private void FireBandwidthStateChanged(Video video)
        {
            if (this.BandwidthSelectedChanged == null) return;
            this.BandwidthSelectedChanged(video);
        }

        /// <summary>
        /// Maps the digital output request onto the facade's TriggerAlarmOutput call.
        /// </summary>
        public void TriggerDigitalOutput(Device device, DigitalOutput output)
        {
            _hal.TriggerAlarmOutput(device, output);
        }

        /// <summary>
        /// Hands the device to the facade to refresh its digital alarm I/O; nothing is returned.
        /// </summary>
        public void UpdateDigitalAlarmIO(Device device)
        {
            _hal.UpdateDigitalAlarmIO(device);
        }
        #endregion

        /// <summary>
        /// Pairs with GetDisplayVideoAnalyticsRules, which reads the setting back through the
        /// facade's GetDisplayAnalyticRules.
        /// </summary>
        public void SetDisplayVideoAnalyticsRules(Video video, AnalyticsDisplayRule rule, bool show)
        {
            _hal.SetDisplayVideoAnalyticsRules(video, rule, show);
        }

        public AnalyticsDisplayRule GetDisplayVideoAnalyticsRules(Video video)
        {
            return _hal.GetDisplayAnalyticRules(video);
        }


        /// <summary>
        /// The language string is forwarded unchanged.
        /// </summary>
        public void SetLanguage(string language)
        {
            _hal.SetLanguage(language);
        }

        public void ObjectCountingReset(Video video)
        {
            _hal.ObjectCountingReset(video);
        }

        public Form ObjectCountingStatisticsGetUiForm(Camera camera)
        {
            return _hal.ObjectCountingStatisticsGetUiForm(camera);
        }

        /// <summary>
        /// Takes no on/off value; IsObjectCountingOverlayEnable below reads the resulting overlay
        /// state back from the facade.
        /// </summary>
        public void ObjectCountingOverylayChange(Video video)
        {
            _hal.ObjectCountingOverylayChange(video);
        }

        public bool IsObjectCountingOverlayEnable(Video video)
        {
            return _hal.IsObjectCountingOverlayEnable(video);
        }

        /// <summary>
        /// Takes no device or video, so the switch is set on the facade as a whole rather than per
        /// video.
        /// </summary>
        public void HardDecodeEnable(bool enable)
        {
            _hal.HardDecodeEnable(enable);
        }

        /// <summary>
        /// Answers locally, without calling the facade: it returns true for exactly the eleven
        /// access-control types listed and false for any other value.
        /// </summary>
        public bool IsAccessControlNotification(NotificationType type)
        {
            return (type == NotificationType.AccessControlProgrammingMode) ||
                   (type == NotificationType.AccessControlCameraTamper) ||
                   (type == NotificationType.AccessControlDoorForced) ||
                   (type == NotificationType.AccessControlDoorOpenTooLong) ||
                   (type == NotificationType.AccessControlDuressCardPresented) ||
                   (type == NotificationType.AccessControlInvalidCard) ||
                   (type == NotificationType.AccessControlInvalidSchedule) ||
                   (type == NotificationType.AccessControlTransitSecurityBreach) ||
                   (type == NotificationType.AccessControlUnknownCardPresented) ||
                   (type == NotificationType.AccessControlValidCard) ||
                   (type == NotificationType.AccessControlValidButton)
                   ;
        }

        #region pan

        public void CameraPanoramicDelete(CameraPanoramic panoramicCamera)
        {
            _hal.CameraPanoramicDelete(panoramicCamera);
        }

        public CameraPanoramicConfigurationUi CameraPanoramicConfigurationGetUi(CameraPanoramic panoramicCamera)
        {
            return _hal.CameraPanoramicConfigurationGetUi(panoramicCamera);
        }

        /// <summary>
        /// Virtual, as is CameraPanoramicConfigurationSet below, so a subclass can supply its own
        /// form or setting logic in place of the facade's.
        /// </summary>
        public virtual FormCameraPanoramicConfiguration CameraPanoramicConfigurationGetUiForm(CameraPanoramic panoramicCamera)
        {
            return _hal.CameraPanoramicConfigurationGetUiForm(panoramicCamera);
        }

        public virtual void CameraPanoramicConfigurationSet(CameraPanoramic panoramicCamera)
        {
            _hal.CameraPanoramicConfigurationSet(panoramicCamera);
        }


        #endregion

        #region PTZ

        /// <summary>
        /// Saves a preset under the given index; PtzPresetGoto then moves to a preset by index. The
        /// index is passed unchanged.
        /// </summary>
        public void PtzPresetSet(Video video, int presetIndex)
        {
            _hal.PtzPresetSet(video, presetIndex);
        }

        public void PtzPresetGoto(Video video, int presetIndex)
        {
            _hal.PtzPresetGoto(video, presetIndex);
        }

        /// <summary>
        /// Each single-axis or lens method sends one facade command with its speed unchanged.
        /// </summary>
        public void PtzPanLeft(Video video, int speed)
        {
            _hal.PtzPanLeft(video, speed);
        }

        public void PtzPanRight(Video video, int speed)
        {
            _hal.PtzPanRight(video, speed);
        }

        public void PtzTiltUp(Video video, int speed)
        {
            _hal.PtzTiltUp(video, speed);
        }

        public void PtzTiltDown(Video video, int speed)
        {
            _hal.PtzTiltDown(video, speed);
        }

        /// <summary>
        /// Sends pan, tilt and zoom speeds together in one facade call, unlike the single-axis
        /// methods, which each carry one speed.
        /// </summary>
        public void Ptz(Video video, int panSpeed, int tiltSpeed, int zoomSpeed)
        {
            _hal.Ptz(video, panSpeed, tiltSpeed, zoomSpeed);
        }

        public void PtzZoomIn(Video video, int speed)
        {
            _hal.PtzZoomIn(video, speed);
        }

        public void PtzZoomOut(Video video, int speed)
        {
            _hal.PtzZoomOut(video, speed);
        }

        public void PtzIrisEnlarge(Video video, int speed)
        {
            _hal.PtzIrisEnlarge(video, speed);
        }

        public void PtzIrisShrink(Video video, int speed)
        {
            _hal.PtzIrisShrink(video, speed);
        }

        public void PtzFocusNear(Video video, int speed)
        {
            _hal.PtzFocusNear(video, speed);
        }

        public void PtzFocusFar(Video video, int speed)
        {
            _hal.PtzFocusFar(video, speed);
        }

        /// <summary>
        /// Maps to the facade's PtzAutofocus; no speed is involved.
        /// </summary>
        public void PtzFocusAuto(Video video)
        {
            _hal.PtzAutofocus(video);
        }

        /// <summary>
        /// Sends the facade's stop command for the video, which takes no speed.
        /// </summary>
        public void PtzStop(Video video)
        {
            _hal.PtzStop(video);
        }

        public void PtzTourGoto(Video video, int tour)
        {
            _hal.PtzTourGoto(video, tour);
        }

        /// <summary>
        /// The tour index must be the same for the start and stop calls, since both pass it to the
        /// facade.
        /// </summary>
        public void PtzTourRecordStart(Video video, int tour)
        {
            _hal.PtzTourRecordStart(video, tour);
        }

        public void PtzTourRecordStop(Video video, int tour)
        {
            _hal.PtzTourRecordStop(video, tour);
        }

        #endregion

        #region Pos Overlay

        /// <summary>
        /// Sets the overlay mode on the facade; text updates then arrive through PosTextChanged.
        /// </summary>
        public void PosModeSet(Video video, PosMode mode)
        {
            _hal.PosModeSet(video, mode);
        }

        /// <summary>
        /// Carries each piece of overlay text together with the video it belongs to, just as the
        /// facade raised it.
        /// </summary>
        public event PosTextChangedHandler PosTextChanged;
        private void FirePosTextChanged(Video video, string text)
        {
            if (this.PosTextChanged == null) return;
            this.PosTextChanged(video, text);
        }
        #endregion
    }
}
