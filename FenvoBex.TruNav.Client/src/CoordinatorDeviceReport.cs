/*
 * Builds a diagnostic report for one device. DeviceReportRetrieve marks the coordinator busy and
 * creates the report form. It then starts an STA thread that gathers live camera snapshots into
 * liveImages, and a BackgroundWorker that fills the form's binding sources. The worker waits until
 * the snapshot thread has ended or images have arrived, adds the cameras of the device, its
 * encoders and its panoramic cameras, then binds the device's diagnostics. When the worker
 * finishes, FormDeviceReportCompleted is raised with the device; DeviceReportShow then shows the
 * form modally and resets the busy flag, images and form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorDeviceReport
    {
        /// <summary>
        /// Device being reported on, set by DeviceReportRetrieve and read by both the snapshot
        /// thread and the worker.
        /// </summary>
        private Device _device;
        private BackgroundWorker _worker;
        private FormReporting _formReporting;
        /// <summary>
        /// Thread running CreateSnapShotLive; the worker polls its IsAlive to know when snapshots
        /// are final.
        /// </summary>
        private System.Threading.Thread _snapWorkerThread;
        /// <summary>
        /// Set by DeviceReportRetrieve and cleared only by DeviceReportShow, so a second retrieve
        /// before the report is shown returns without doing anything.
        /// </summary>
        private bool _isBusy;
        public bool IsBusy { get { return _isBusy; } }

        /// <summary>
        /// Snapshot per camera, replaced in one assignment by the snapshot thread, read by the
        /// worker and cleared after the report is shown.
        /// </summary>
        private Dictionary<Camera, Bitmap> liveImages = new Dictionary<Camera, Bitmap>();

        public CoordinatorDeviceReport()
        {
            // One worker is created here and reused for every report.
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        // **********************************************************************

        public void DeviceReportShow()
        {
            // Without a retrieved report there is nothing to show.
            if (_formReporting == null) return;
            // ShowDialog blocks until the user closes the form; only then are the busy flag and
            // images reset.
            _formReporting.ShowDialog(Builder.FormMain);
            _isBusy = false;
            liveImages.Clear();

            _formReporting.Close();
            _formReporting.Dispose();
            _formReporting = null;
        }

        public void DeviceReportRetrieve(Device device)
        {
            if (_isBusy) return;
            _isBusy = true;
            _device = device;
            _formReporting = new FormReporting();
            _formReporting.Title = String.Format(@"{0} - {1}", CoordinatorText.GetText(TextId.ReportDiagnosticReport), device.Title);

            _snapWorkerThread = new System.Threading.Thread(CreateSnapShotLive);
            _snapWorkerThread.Name = "SnapLiveImageWorkerThread";
            _snapWorkerThread.IsBackground = true;
            // STA is set because this thread creates and shows FormSnapshotLive windows.
            _snapWorkerThread.SetApartmentState(System.Threading.ApartmentState.STA);
            _snapWorkerThread.Start();
             
            // Started after the snapshot thread so the worker's IsAlive poll sees a running
            // thread.
            _worker.RunWorkerAsync();
        }


        private void CreateSnapShotLive()
        {
            FormSnapshotLive frmliveimages = new FormSnapshotLive();
            try
            {
                   // With live export support, images are fetched per camera through the HAL;
                   // otherwise FormSnapshotLive prepares and returns snapshots for the whole
                   // device.
                   if (_device.Capabilities.ExportSnapshotLive)
                    {
                        Dictionary<Camera, Bitmap> liveimages = new Dictionary<Camera, Bitmap>();

                        // Flattens the device's own cameras with the cameras of each encoder and
                        // each panoramic camera into one list.
                        var allcameras = new List<Camera>()
                                    .Concat(_device.Cameras)
                                    .Concat(_device.Encoders.SelectMany<Encoder, Camera>(x => x.Cameras))
                                    .Concat(_device.PanoramicCameras.SelectMany<CameraPanoramic, Camera>(x => x.Cameras))
                                   .ToList();

                        foreach (Camera cam in allcameras)
                        {
                            // Hidden cameras get no image.
                            if (cam.IsVisible)
                            {
                                // Virtual stream cameras take their image from a FormSnapshotLive
                                // snapshot rather than the HAL export, are added only when one
                                // exists, and skip the resize below.
                                if (cam.IsVirtualStream)
                                {
                                    if (this.GetCameraImage(cam) != null)
                                    {
                                        liveimages.Add(cam, this.GetCameraImage(cam));
                                    }
                                    continue;
                                }
                                // The exported image is scaled to 320x240; Dictionary.Add throws
                                // on a camera already present, which the catch logs, leaving
                                // liveImages unassigned.
                                Bitmap image = new Bitmap(Builder.CoordinatorHal.ExportSnapshotLive(cam));
                                liveimages.Add(cam, ResizeImage(image, 320, 240));
                            }
                        }
                        // Assigned only after every camera is done, so the worker sees either the
                        // earlier content or the full set.
                        this.liveImages = liveimages;
                    }
                    else
                    {
                        frmliveimages.Device = _device;
                        frmliveimages.Show();
                        frmliveimages.SnapshotsPrepare();
                        liveImages = frmliveimages.SnapshotsGet();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown; the worker then proceeds once this thread has
                // ended.
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                frmliveimages.Close();
                frmliveimages.Dispose();
                frmliveimages = null;
                _snapWorkerThread.Abort();
            }
        }


        /// <summary>
        /// Stretches img onto a new bitmap of the given size without keeping aspect ratio, e.g.
        /// 640x480 becomes 320x240 and 800x600 also becomes 320x240.
        /// </summary>
        private Bitmap ResizeImage(Bitmap img, int width, int height)
        {
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.DrawImage(img, 0, 0, width, height);
            }
            return b;
        }

        /// <summary>
        /// Shows a FormSnapshotLive for the device, prepares a snapshot of just this camera and
        /// returns it, or null when the result lacks that camera.
        /// </summary>
        private Bitmap GetCameraImage(Camera camera)
        {
            FormSnapshotLive frmliveimages = new FormSnapshotLive { Device = _device };
            frmliveimages.Show();
            frmliveimages.SnapshotPrepare(camera);
            Dictionary<Camera, Bitmap> liveimages = frmliveimages.SnapshotsGet();
            if (liveimages.ContainsKey(camera))
            {
                return liveimages[camera];
            }
            return null;
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Loops until the snapshot thread ends or liveImages gets entries; since that
                // field is replaced in one step, a non-empty count means the snapshot pass is
                // complete.
                while (_snapWorkerThread.IsAlive) 
                {
                    if (liveImages.Count > 0)
                        break;
                }
           
                    Builder.CoordinatorDataStore.CameraCheckPopluateList(_device.Id);

                    _formReporting.BindingSourceDevice.DataSource = _device;
                    _formReporting.BindingSourceUser.DataSource = Builder.CoordinatorLogin.User;

                    var deviceIds = new List<int>();
                    deviceIds.Add(_device.Id);

                    // Filled by the AddCameras calls for the device, its encoders and panoramic
                    // cameras, then bound as a whole.
                    var cameraCheckInfos = new List<CameraCheckInfo>();

                    _formReporting.AddCameras(_device, liveImages, cameraCheckInfos);
                    foreach (Encoder encoder in _device.Encoders)
                    {
                        _formReporting.AddCameras(encoder, liveImages, cameraCheckInfos);
                    }
                    foreach (CameraPanoramic panoramic in _device.PanoramicCameras)
                    {
                        _formReporting.AddCameras(panoramic, liveImages, cameraCheckInfos);
                    }
                    _formReporting.BindingSourceCameraCheckInfo.DataSource = cameraCheckInfos;
                    // Asks the HAL for current diagnostics, then reads stored diagnostics for this
                    // device with a time bound one day after now.
                    Builder.CoordinatorHal.DiagnosticsRetrieve(_device);
                    DateTime timeAfter = DateTime.Now.AddDays(1);

                    foreach (Common.DeviceDiagnostics diagnostics in Builder.CoordinatorDataStore.DeviceDiagnosticsPopulate(deviceIds, timeAfter))
                    {
                        // Only entries for this device are bound; if several match, the last one
                        // ends up in the binding source.
                        if (diagnostics.Device.Id == _device.Id)
                        {
                            // Camera lists are turned into titles and the HDD status into a health
                            // string, each only when the raw value is non-empty.
                            if (!String.IsNullOrEmpty(diagnostics.CamerasInVideoLoss))
                                diagnostics.CamerasInVideoLoss = Builder.CoordinatorDataStore.CamerasGetTitles(diagnostics.Device.Id, diagnostics.CamerasInVideoLoss);
                            if (!String.IsNullOrEmpty(diagnostics.CamerasInAlarm))
                                diagnostics.CamerasInAlarm = Builder.CoordinatorDataStore.CamerasGetTitles(diagnostics.Device.Id, diagnostics.CamerasInAlarm);
                            if (!String.IsNullOrEmpty(diagnostics.HddStatus))
                                diagnostics.HddStatus = Builder.CoordinatorDataStore.GetStringDiskHealth(diagnostics.HddStatus);

                            // Fahrenheit is derived from Celsius only when Fahrenheit is missing
                            // and Celsius is present.
                            if (String.IsNullOrEmpty(diagnostics.HddTemperatureFahrenheit) &&
                                !String.IsNullOrEmpty(diagnostics.HddTemperatureCelsius))
                            {
                                diagnostics.HddTemperatureFahrenheit = Builder.CoordinatorDataStore.GetDiskTemperatureFahrenheit(diagnostics.HddTemperatureCelsius);

                            }

                            _formReporting.BindingSourceDeviceDiagnostics.DataSource = diagnostics;
                        }
                    }
             }
            catch (Exception ex )
            {
                // After a logged error the completed handler still runs, so listeners are notified
                // even with a partly filled form.
                FenvoBex.TruNav.Common.CoordinatorLogging.LogError(ex);
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FireFormDeviceReportCompleted(_device);
        }

        // **********************************************************************

        public delegate void FormDeviceReportCompletedHandler(Device device);
        public event FormDeviceReportCompletedHandler FormDeviceReportCompleted;

        private void FireFormDeviceReportCompleted(Device device)
        {
            // With no subscribers the completion goes unreported.
            if (FormDeviceReportCompleted == null) return;
            FormDeviceReportCompleted(device);
        }
    }
}
