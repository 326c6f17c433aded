// Part of the HalFacade stand-in: IP cameras of a recorder, encoders, panoramic cameras, overlays,
// and the raw stream access of the device-layer test fixture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using EquipmentManufacturer = FenvoBex.TruNav.EquipmentManufacturer;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private static readonly EquipmentManufacturer[] _ipCameraManufacturers = { EquipmentManufacturer.Hikvision, EquipmentManufacturer.Onvif };
        private readonly HashSet<Video> _packetStreams = new HashSet<Video>();
        private readonly HashSet<Video> _videoStreams = new HashSet<Video>();
        private readonly HashSet<Video> _audioStreams = new HashSet<Video>();
        private readonly HashSet<Video> _metadataStreams = new HashSet<Video>();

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
        /// The recorder's configuration has changed then.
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
            Raise(ConfigurationDeviceChanged, device);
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
        /// encoder's cameras are read from the encoder. The recorder's configuration has changed then.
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
                if (!info.TryGetValue("channel." + index, out title))
                {
                    throw new HalException(string.Format("The encoder has no channel {0}.", index + 1));
                }
                encoder.Cameras.Add(new Camera { Number = index, Title = title, Device = encoder });
            }
            encoder.CamerasFoundInDevice = int.Parse(info["channels"]);
            if (!device.Encoders.Contains(encoder))
            {
                device.Encoders.Add(encoder);
            }
            Raise(ConfigurationDeviceChanged, device);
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

        /// <summary>
        /// Ends the raw streams of the video; the video itself stays open on its surface.
        /// </summary>
        public void StreamClose(Video video)
        {
            StreamPacketEnable(video, false);
            StreamVideoEnable(video, false);
            StreamAudioEnable(video, false);
            StreamMetadataEnable(video, false);
        }

        /// <summary>
        /// Hands each frame's encoded picture to StreamPacketReceived while enabled.
        /// </summary>
        public void StreamPacketEnable(Video video, bool enable)
        {
            Enable(_packetStreams, video, enable);
        }

        /// <summary>
        /// Hands each frame's picture, decoded to I420, to StreamVideoReceived while enabled.
        /// </summary>
        public void StreamVideoEnable(Video video, bool enable)
        {
            Enable(_videoStreams, video, enable);
        }

        /// <summary>
        /// Hands the device's sound for each frame's time (8 kHz 16-bit mono PCM) to
        /// StreamAudioReceived while enabled.
        /// </summary>
        public void StreamAudioEnable(Video video, bool enable)
        {
            Enable(_audioStreams, video, enable);
        }

        /// <summary>
        /// Hands each frame's metadata (a text line: time, camera, motion) to
        /// StreamMetadataReceived while enabled.
        /// </summary>
        public void StreamMetadataEnable(Video video, bool enable)
        {
            Enable(_metadataStreams, video, enable);
        }

        internal void ReportPacket(Video video, byte[] jpeg, DateTime time)
        {
            if (IsStreaming(_packetStreams, video, StreamPacketReceived))
            {
                RaiseBuffer(jpeg, buffer => RaiseSync(StreamPacketReceived, video, new StreamPacketData(buffer, (uint)jpeg.Length, video, time)));
            }
            bool motion = video.Pump != null && (video.Pump.Indicators & VideoIndicator.Motion) != 0;
            if (IsStreaming(_videoStreams, video, StreamVideoReceived))
            {
                int width, height;
                byte[] i420 = ToI420(jpeg, out width, out height);
                RaiseBuffer(i420, buffer => RaiseSync(StreamVideoReceived, video, new StreamVideoData(buffer, (uint)i420.Length, width, height, motion, video, time)));
            }
            if (IsStreaming(_audioStreams, video, StreamAudioReceived) && video.Pump != null && video.Pump.LocalFile == null)
            {
                byte[] pcm;
                try
                {
                    pcm = RecorderClient.Request(video.Camera.Device, "AUDIO", video.Camera.Number, video.Pump.Live ? "LIVE" : time.Ticks.ToString(CultureInfo.InvariantCulture), VideoPump.FrameIntervalMs);
                }
                catch (HalException ex) when (!(ex is CouldntConnectRecorderException))
                {
                    pcm = new byte[0];
                }
                if (pcm.Length > 0)
                {
                    RaiseBuffer(pcm, buffer => RaiseSync(StreamAudioReceived, video, new StreamAudioData(buffer, (uint)pcm.Length, video, time)));
                }
            }
            if (IsStreaming(_metadataStreams, video, StreamMetadataReceived))
            {
                byte[] metadata = Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture, "time={0:yyyy-MM-ddTHH:mm:ss.fff} camera={1} motion={2}\n", time, video.Camera.Number, motion ? 1 : 0));
                RaiseBuffer(metadata, buffer => RaiseSync(StreamMetadataReceived, video, new StreamMetadata(buffer, (uint)metadata.Length, time)));
            }
        }

        private static void Enable(HashSet<Video> streams, Video video, bool enable)
        {
            lock (streams)
            {
                if (enable)
                {
                    streams.Add(video);
                }
                else
                {
                    streams.Remove(video);
                }
            }
        }

        private static bool IsStreaming(HashSet<Video> streams, Video video, Delegate handler)
        {
            lock (streams)
            {
                return streams.Contains(video) && handler != null;
            }
        }

        /// <summary>
        /// Hands the bytes to the raise in unmanaged memory, freed after it.
        /// </summary>
        private static void RaiseBuffer(byte[] bytes, Action<IntPtr> raise)
        {
            IntPtr buffer = Marshal.AllocHGlobal(Math.Max(1, bytes.Length));
            try
            {
                Marshal.Copy(bytes, 0, buffer, bytes.Length);
                raise(buffer);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// The JPEG decoded to planar I420: the Y plane, then U and V at half width and height.
        /// </summary>
        private static byte[] ToI420(byte[] jpeg, out int width, out int height)
        {
            using (Bitmap bitmap = Decode(jpeg))
            {
                width = bitmap.Width & ~1;
                height = bitmap.Height & ~1;
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                byte[] rgb = new byte[data.Stride * height];
                Marshal.Copy(data.Scan0, rgb, 0, rgb.Length);
                int stride = data.Stride;
                bitmap.UnlockBits(data);
                byte[] i420 = new byte[width * height * 3 / 2];
                int u = width * height;
                int v = u + u / 4;
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        int p = y * stride + x * 3;
                        int b = rgb[p], g = rgb[p + 1], r = rgb[p + 2];
                        i420[y * width + x] = (byte)(((66 * r + 129 * g + 25 * b + 128) >> 8) + 16);
                        if ((x & 1) == 0 && (y & 1) == 0)
                        {
                            int c = (y / 2) * (width / 2) + x / 2;
                            i420[u + c] = (byte)(((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128);
                            i420[v + c] = (byte)(((112 * r - 94 * g - 18 * b + 128) >> 8) + 128);
                        }
                    }
                }
                return i420;
            }
        }
    }
}
