// Part of the HalFacade stand-in: IP cameras of a recorder, encoders, panoramic cameras, overlays,
// and the raw stream access of the device-layer test fixture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EquipmentManufacturer = FenvoBex.TruNav.EquipmentManufacturer;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private static readonly EquipmentManufacturer[] _ipCameraManufacturers = { EquipmentManufacturer.Hikvision, EquipmentManufacturer.Onvif };
        private readonly HashSet<Video> _packetStreams = new HashSet<Video>();

        public FormCameraIpAdd CameraIpAddGetUiForm(Device device)
        {
            return new FormCameraIpAdd(device);
        }

        /// <summary>
        /// The simulated recorders have no web pages.
        /// </summary>
        public Form CameraIpAddGetWebUiForm(Device device)
        {
            return null;
        }

        /// <summary>
        /// Adds each camera to the recorder as a new channel; the camera gets the channel's number.
        /// </summary>
        public void CameraIpAdd(Device device, List<Camera> cameras)
        {
            foreach (Camera camera in cameras)
            {
                string number = RecorderClient.RequestText(device, "CHANNEL-ADD", camera.Title ?? camera.Address, camera.Address, camera.Port);
                camera.Number = int.Parse(number);
                camera.Device = device;
                camera.IsIpCamera = true;
                device.Cameras.Add(camera);
            }
            UpdateDeviceCameras(device);
        }

        public void CameraIpDelete(Camera camera)
        {
            RecorderClient.Request(camera.Device, "CHANNEL-DEL", camera.Number);
            camera.Device.Cameras.Remove(camera);
        }

        public void CameraIpDeleteAll(Device device)
        {
            foreach (Camera camera in device.Cameras.Where(c => c.IsIpCamera).ToList())
            {
                CameraIpDelete(camera);
            }
        }

        public List<EquipmentManufacturer> CameraIpGetManufacturers(Device device)
        {
            return device.Capabilities.IsNvr ? _ipCameraManufacturers.ToList() : new List<EquipmentManufacturer>();
        }

        public bool DeviceSupportsIpCameraModel(Device device, EquipmentManufacturer manufacturer, string model)
        {
            return CameraIpGetManufacturers(device).Contains(manufacturer);
        }

        public FormEncoderAdd EncoderAddGetUiForm(Device device)
        {
            return new FormEncoderAdd(device, SupportedEncoderTypes);
        }

        public void EncoderAdd(Device device, Form encoderAddForm)
        {
            FormEncoderAdd form = (FormEncoderAdd)encoderAddForm;
            EncoderAdd(device, form.Encoder, form.SelectedEncoderChannelNumbers);
        }

        /// <summary>
        /// Attaches the encoder to the recorder with the channels chosen (counted from 0); the
        /// encoder's cameras are read from the encoder.
        /// </summary>
        public void EncoderAdd(Device device, Encoder encoder, List<int> encoderCameraNumbers)
        {
            Dictionary<string, string> info = ReadInfo(encoder);
            encoder.Model = info["model"];
            encoder.SerialNumber = info["serial"];
            encoder.MacAddress = info["mac"];
            encoder.FirmwareVersion = info["firmware"];
            encoder.ParentDevice = device;
            encoder.Cameras.Clear();
            foreach (int index in encoderCameraNumbers.Distinct())
            {
                string title;
                if (!info.TryGetValue("channel." + (index + 1), out title))
                {
                    throw new HalException(string.Format("The encoder has no channel {0}.", index + 1));
                }
                encoder.Cameras.Add(new Camera { Number = index + 1, Title = title, Device = encoder });
            }
            encoder.CamerasFoundInDevice = int.Parse(info["channels"]);
            if (!device.Encoders.Contains(encoder))
            {
                device.Encoders.Add(encoder);
            }
        }

        public void EncoderDelete(Encoder encoder)
        {
            foreach (Video video in VideosOf(encoder))
            {
                VideoClose(video);
            }
            if (encoder.ParentDevice != null)
            {
                encoder.ParentDevice.Encoders.Remove(encoder);
            }
        }

        public FormEncoderConfiguration ConfigurationEncoderGetUi(Encoder encoder)
        {
            return new FormEncoderConfiguration(encoder);
        }

        /// <summary>
        /// Takes the title, address, port and password the dialog holds into its encoder.
        /// </summary>
        public void ConfigurationEncoderSet(Device device, Form encoderForm)
        {
            FormEncoderConfiguration form = (FormEncoderConfiguration)encoderForm;
            Encoder encoder = form.Encoder;
            encoder.Title = form.EncoderAddUi.EncoderTitle;
            encoder.Address = form.EncoderAddUi.EncoderAddress;
            encoder.Port = form.EncoderAddUi.EncoderPort;
            encoder.Password = form.EncoderAddUi.EncoderPassword;
            Raise(ConfigurationDeviceChanged, encoder);
        }

        public void CameraPanoramicDelete(CameraPanoramic panoramicCamera)
        {
            foreach (Video video in VideosOf(panoramicCamera))
            {
                VideoClose(video);
            }
            if (panoramicCamera.ParentDevice != null)
            {
                panoramicCamera.ParentDevice.PanoramicCameras.Remove(panoramicCamera);
            }
        }

        public CameraPanoramicConfigurationUi CameraPanoramicConfigurationGetUi(CameraPanoramic panoramicCamera)
        {
            return new CameraPanoramicConfigurationUi(panoramicCamera);
        }

        public FormCameraPanoramicConfiguration CameraPanoramicConfigurationGetUiForm(CameraPanoramic panoramicCamera)
        {
            return new FormCameraPanoramicConfiguration(panoramicCamera);
        }

        /// <summary>
        /// Sends the panoramic camera's configuration (as edited) to it.
        /// </summary>
        public void CameraPanoramicConfigurationSet(CameraPanoramic panoramicCamera)
        {
            if (!string.IsNullOrEmpty(panoramicCamera.Settings))
            {
                ConfigurationDeviceSet(panoramicCamera, panoramicCamera.Settings);
            }
        }

        public Form ProvisionDeviceGetUi(Device device)
        {
            return new FormConfiguration(device.Title, device.Settings ?? string.Empty, xml => ConfigurationDeviceSet(device, xml));
        }

        public FormRegionOfInterest SearchRegionOfInterestGetUi(Camera camera, Video video, byte[] regionOfInterest)
        {
            return new FormRegionOfInterest(ExportSnapshot(video), regionOfInterest);
        }

        public Form ObjectCountingStatisticsGetUiForm(Camera camera)
        {
            return new FormObjectCountingViewer(camera);
        }

        /// <summary>
        /// The simulated cameras count no objects: there is nothing to reset or overlay.
        /// </summary>
        public void ObjectCountingReset(Video video)
        {
        }

        public void ObjectCountingOverylayChange(Video video)
        {
        }

        public bool IsObjectCountingOverlayEnable(Video video)
        {
            return false;
        }

        /// <summary>
        /// Opens the video for its raw stream (live, or recorded from the time).
        /// </summary>
        public void StreamOpen(Video video)
        {
            LiveVideoShow(video);
        }

        public void StreamOpen(Video video, DateTime time)
        {
            PlaybackSeek(video, time);
            PlaybackPlay(video);
        }

        public void StreamClose(Video video)
        {
            StreamPacketEnable(video, false);
            VideoClose(video);
        }

        /// <summary>
        /// Hands each frame's encoded picture to StreamPacketReceived while enabled.
        /// </summary>
        public void StreamPacketEnable(Video video, bool enable)
        {
            lock (_packetStreams)
            {
                if (enable)
                {
                    _packetStreams.Add(video);
                }
                else
                {
                    _packetStreams.Remove(video);
                }
            }
        }

        /// <summary>
        /// The simulated cameras send encoded pictures only: no decoded video, audio or metadata.
        /// </summary>
        public void StreamVideoEnable(Video video, bool enable)
        {
        }

        public void StreamAudioEnable(Video video, bool enable)
        {
        }

        public void StreamMetadataEnable(Video video, bool enable)
        {
        }

        internal void ReportPacket(Video video, byte[] jpeg, DateTime time)
        {
            lock (_packetStreams)
            {
                if (!_packetStreams.Contains(video) || StreamPacketReceived == null)
                {
                    return;
                }
            }
            IntPtr buffer = Marshal.AllocHGlobal(jpeg.Length);
            try
            {
                Marshal.Copy(jpeg, 0, buffer, jpeg.Length);
                StreamPacketData data = new StreamPacketData(buffer, (uint)jpeg.Length, video, time);
                RaiseSync(StreamPacketReceived, video, data);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
