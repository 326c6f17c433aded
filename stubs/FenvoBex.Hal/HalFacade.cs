// Stand-in for the device layer FenvoBex.Hal's HalFacade, the one object through which the programs
// reach recorders, cameras and encoders. Here it reaches the simulated recorders of stubs/SimRecorder
// (RecorderClient); its events are raised on Dispatcher when one is given, else on the
// synchronization context (UI thread) of the caller that started the operation.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Threading;

namespace FenvoBex.Hal
{
    public partial class HalFacade : IDisposable
    {
        public delegate void StringHandler(string text);
        public delegate void ExceptionHandler(Exception exception);
        public delegate void DeviceHandler(Device device);
        public delegate void DeviceStringHandler(Device device, string text);
        public delegate void DeviceConnectingHandler(Device device, ConnectionType connectionType, CancelEventArgs e);
        public delegate void DeviceConnectedHandler(Device device, ConnectionType connectionType);
        public delegate void DeviceDisconnectedHandler(Device device, ConnectionType connectionType);
        public delegate void CameraHandler(Camera camera);
        public delegate void ConfigurationDeviceRetrievingHandler(Device device);
        public delegate void ConfigurationCameraRetrievingHandler(Camera camera);
        public delegate void CommandHandler(Device device, Command command);
        public delegate void VideoHandler(Video video);
        public delegate void VideoOpeningHandler(Video video, ConnectionType connectionType, CancelEventArgs e);
        public delegate void VideoOpenedHandler(Video video, ConnectionType connectionType);
        public delegate void VideoClosedHandler(Video video, ConnectionType connectionType);
        public delegate void VideoTimeHandler(Video video, DateTime time);
        public delegate void VideoIndicatorHandler(Video video, VideoIndicator videoIndicators);
        public delegate void PosTextHandler(Video video, string text);
        public delegate void ProgressHandler(Video video, int percentComplete);
        public delegate void DiagnosticsHandler(Device device, DeviceDiagnostics diagnostics);
        public delegate void DiskAnalysisResultsHandler(Device device, List<SearchResult> results);
        public delegate void CameraAnalysisHandler(Camera camera, List<SearchResult> results);
        public delegate void SearchResultsHandler(Device device, List<SearchResult> results);
        public delegate void SearchProgressHandler(Device device, int percentComplete);
        public delegate void SearchAbortedHandler(Device device, SearchRequest searchRequest);
        public delegate void NotificationHandler(Notification notification);
        public delegate void FirmwareUploadingHandler(Device device, int percentComplete);
        public delegate void FirmwareUploadedHandler(Device device, string message);
        public delegate void ExportSnapshotRetrievedHandler(Video video, Image image, DateTime time);
        public delegate void GpsDataReceivedHandler(Device device);
        public delegate void StreamPacketReceivedHandler(Video video, StreamPacketData data);
        public delegate void StreamVideoReceivedHandler(Video video, StreamVideoData data);
        public delegate void StreamAudioReceivedHandler(Video video, StreamAudioData data);
        public delegate void StreamMetadataReceivedHandler(Video video, StreamMetadata data);
        public delegate void VideoProtectionStateChangedHandler(Camera camera, DateTime startTime, DateTime endTime, bool isProtected);
        public delegate void VideoProtectCompletedHandler(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected);
        public delegate void VideoProtectAbortedHandler(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected);

        public event StringHandler LogInfo;
        public event StringHandler LogWarning;
        public event ExceptionHandler Exception;
        public event DeviceConnectingHandler DeviceConnecting;
        public event DeviceConnectedHandler DeviceConnected;
        public event DeviceDisconnectedHandler DeviceDisconnected;
        public event ConfigurationDeviceRetrievingHandler ConfigurationDeviceRetrieving;
        public event DeviceHandler ConfigurationDeviceRetrieved;
        public event DeviceHandler ConfigurationDeviceBulkRetrieved;
        public event DeviceHandler ConfigurationDeviceChanging;
        public event DeviceHandler ConfigurationDeviceChanged;
        public event DeviceStringHandler ConfigurationDeviceFileDownloaded;
        public event DeviceStringHandler ConfigurationDeviceFileUploaded;
        public event ConfigurationCameraRetrievingHandler ConfigurationCameraRetrieving;
        public event CameraHandler ConfigurationCameraRetrieved;
        public event CameraHandler ConfigurationCameraChanging;
        public event CameraHandler ConfigurationCameraChanged;
        public event CommandHandler CommandCompleted;
        public event DeviceDriver.CommandVideoCompletedHandler CommandVideoCompleted;
        public event DeviceDriver.CommandVideoFailedHandler CommandVideoFailed;
        public event VideoOpeningHandler VideoOpening;
        public event VideoOpenedHandler VideoOpened;
        public event VideoClosedHandler VideoClosed;
        public event VideoHandler VideoStateChanged;
        public event VideoTimeHandler VideoTimeChanged;
        public event VideoIndicatorHandler VideoIndicatorChanged;
        public event VideoHandler StreamSelectedChanged;
        public event VideoHandler BandwidthChanged;
        public event PosTextHandler PosTextChanged;
        public event ProgressHandler ExportProgress;
        public event ExportSnapshotRetrievedHandler ExportSnapshotRetrieved;
        public event DiagnosticsHandler DiagnosticsRetrieved;
        public event DiskAnalysisResultsHandler DiskAnalysisRetrieved;
        public event CameraAnalysisHandler CameraAnalysisRetrieved;
        public event SearchResultsHandler SearchResultsRetrieved;
        public event SearchProgressHandler SearchProgress;
        public event SearchAbortedHandler SearchAborted;
        public event NotificationHandler NotificationReceived;
        public event FirmwareUploadingHandler FirmwareUploading;
        public event FirmwareUploadedHandler FirmwareUploaded;
        public event GpsDataReceivedHandler GpsDataReceived;
        public event StreamPacketReceivedHandler StreamPacketReceived;
        public event StreamVideoReceivedHandler StreamVideoReceived;
        public event StreamAudioReceivedHandler StreamAudioReceived;
        public event StreamMetadataReceivedHandler StreamMetadataReceived;
        public event VideoProtectionStateChangedHandler VideoProtectionStateChanged;
        public event VideoProtectCompletedHandler VideoProtectCompleted;
        public event VideoProtectAbortedHandler VideoProtectAborted;

        private readonly List<Video> _videos = new List<Video>();
        private SynchronizationContext _context;
        private bool _disposed;

        public HalFacade()
        {
            _context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Where the events are raised; when none is set, the synchronization context of the
        /// thread that last called in is used.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            foreach (Video video in _videos.ToArray())
            {
                VideoClose(video);
            }
            NotificationsStopAll();
        }

        /// <summary>
        /// Runs the work on a pool thread; a failure is reported through Exception.
        /// </summary>
        private void Background(Action work)
        {
            Remember();
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    Raise(Exception, ex);
                }
            });
        }

        /// <summary>
        /// Keeps the caller's synchronization context (the UI thread's) for the events.
        /// </summary>
        private void Remember()
        {
            if (SynchronizationContext.Current != null)
            {
                _context = SynchronizationContext.Current;
            }
        }

        private void Raise(Delegate handler, params object[] args)
        {
            if (handler == null || _disposed)
            {
                return;
            }
            if (Dispatcher != null)
            {
                Dispatcher.BeginInvoke(handler, args);
            }
            else if (_context != null && _context != SynchronizationContext.Current)
            {
                _context.Post(state => Call(handler, args), null);
            }
            else
            {
                Call(handler, args);
            }
        }

        /// <summary>
        /// Raises an event whose handlers answer through its arguments, or must be done before the
        /// device changes (closing its video), and waits for them.
        /// </summary>
        private void RaiseSync(Delegate handler, params object[] args)
        {
            if (handler == null || _disposed)
            {
                return;
            }
            if (Dispatcher != null)
            {
                Dispatcher.Invoke(handler, args);
            }
            else if (_context != null && _context != SynchronizationContext.Current)
            {
                _context.Send(state => Call(handler, args), null);
            }
            else
            {
                Call(handler, args);
            }
        }

        private void Call(Delegate handler, object[] args)
        {
            try
            {
                handler.DynamicInvoke(args);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                if (handler != (Delegate)Exception)
                {
                    Raise(Exception, ex.InnerException);
                }
            }
        }

        private void Info(string text)
        {
            Raise(LogInfo, text);
        }
    }
}
