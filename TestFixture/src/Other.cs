/*
 * Runs device-level commands for whatever device the host has selected, writing results to the
 * text box or the picture box. The host pushes Hal, the selection (Device, Encoder, Camera) and,
 * for some buttons, Video, Navigator and VideoTiledPanel; each selection setter refreshes the
 * label. Most buttons go through DeviceCommand, which requires a selected device and turns
 * exceptions into StatusMessage events. Diagnostics are not returned by the call: they arrive
 * through the hal's DiagnosticsRetrieved event.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Device commands on the selected device: configuration, diagnostics, reboot, the device's
    /// clock, the camera list, and a snapshot of the selected video.
    /// </summary>
    public partial class Other : UserControl
    {
        private HalFacade _hal;
        private Device _device;
        private Encoder _encoder;
        private Camera _camera;

        public delegate void StringHandler(string text);

        /// <summary>
        /// Browsable(true) lists the event in the designer's property grid.
        /// </summary>
        [Browsable(true)]
        public event StringHandler StatusMessage;

        public Other()
        {
            InitializeComponent();
        }

        #region Properties

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // A null value is ignored, so the previous hal stays in use.
                if (value == null) return;
                _hal = value;
                // Diagnostics results reach textBoxResult only through this subscription.
                _hal.DiagnosticsRetrieved += Hal_DiagnosticsRetrieved;
            }
        }

        public Video Video { get; set; }

        public Navigator Navigator { get; set; }

        public VideoTiledPanel VideoTiledPanel { get; set; }

        public Device Device
        {
            get { return _device; }
            set { _device = value; ShowSelection(); }
        }

        public Encoder Encoder
        {
            get { return _encoder; }
            set { _encoder = value; ShowSelection(); }
        }

        public Camera Camera
        {
            get { return _camera; }
            set { _camera = value; ShowSelection(); }
        }

        #endregion

        private void ShowSelection()
        {
            labelSelection.Text = string.Format("Device: {0}   Encoder: {1}   Camera: {2}",
                _device == null ? "-" : _device.Title,
                _encoder == null ? "-" : _encoder.Title,
                _camera == null ? "-" : _camera.Title);
        }

        private void FireStatusMessage(string message)
        {
            // With no subscriber the message is dropped.
            if (StatusMessage != null) StatusMessage(message);
        }

        /// <summary>
        /// Runs a command on the selected device; errors go to the status bar.
        /// </summary>
        private void DeviceCommand(Action<Device> command)
        {
            if (_device == null)
            {
                FireStatusMessage("Select a device first.");
                return;
            }
            try
            {
                // Only exceptions thrown while the command runs are caught; their message goes to
                // StatusMessage.
                command(_device);
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }
        }

        private void buttonConfigurationRetrieve_Click(object sender, EventArgs e)
        {
            DeviceCommand(device => _hal.ConfigurationDeviceRetrieve(device));
        }

        private void buttonDiagnostics_Click(object sender, EventArgs e)
        {
            DeviceCommand(device => _hal.DiagnosticsRetrieve(device));
        }

        private void Hal_DiagnosticsRetrieved(Device device, DeviceDiagnostics diagnostics)
        {
            textBoxResult.Text = string.Format("Diagnostics of {0}: model {1}, serial {2}, firmware {3}, health {4}, temperature {5} C, {6} connections",
                device.Title, diagnostics.ModelName, diagnostics.SerialNumber, diagnostics.FirmwareVersion,
                diagnostics.SystemHealthOverall, diagnostics.SystemTemperatureC, diagnostics.NumberOfConnections);
        }

        private void buttonReboot_Click(object sender, EventArgs e)
        {
            DeviceCommand(device => _hal.RebootDevice(device));
        }

        /// <summary>
        /// The device's clock is read through the selected video, or the first open tile.
        /// </summary>
        private void buttonDeviceTime_Click(object sender, EventArgs e)
        {
            var video = SelectedOrFirstVideo();
            if (video == null) return;
            // The lambda ignores its device argument: title and time come from the video's
            // camera's device, yet DeviceCommand still requires some device to be selected.
            DeviceCommand(device => textBoxResult.Text = string.Format("Time of {0}: {1}", video.Camera.Device.Title, _hal.GetDeviceDateTime(video)));
        }

        /// <summary>
        /// Reads the camera list again and, when it changed, shows the device anew in the
        /// navigator.
        /// </summary>
        private void buttonUpdateCameras_Click(object sender, EventArgs e)
        {
            DeviceCommand(device =>
            {
                var changed = _hal.UpdateDeviceCameras(device);
                // The device is added to the navigator again only when the camera list changed.
                if (changed) Navigator.AddDevice(device, null);
                // Shows, for example, "Dome: 4 cameras (changed)".
                textBoxResult.Text = string.Format("{0}: {1} cameras{2}", device.Title, device.Cameras.Count, changed ? " (changed)" : "");
            });
        }

        private void buttonSnapshot_Click(object sender, EventArgs e)
        {
            var video = SelectedOrFirstVideo();
            if (video == null) return;
            DeviceCommand(device =>
            {
                // The old image is disposed only after the new one is in place, so the picture box
                // never holds a disposed image; if ExportSnapshot throws, the old image stays
                // shown.
                var old = pictureBoxSnapshot.Image;
                pictureBoxSnapshot.Image = _hal.ExportSnapshot(video);
                if (old != null) old.Dispose();
            });
        }

        private Video SelectedOrFirstVideo()
        {
            // The selected video wins; otherwise the first open tile's video is used, and with
            // neither a status message is raised and null returned, which makes the caller stop.
            if (Video != null) return Video;
            // VideoTiledPanel must be set whenever Video is null.
            var videoPlayers = VideoTiledPanel.VideoPlayers;
            if (videoPlayers.Count > 0) return videoPlayers[0].Video;
            FireStatusMessage("Open a video first.");
            return null;
        }
    }
}
