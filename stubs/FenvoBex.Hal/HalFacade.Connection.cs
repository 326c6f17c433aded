// Part of the HalFacade stand-in: connecting to a simulated recorder, its channels and capabilities.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private static readonly DeviceType[] _supportedDeviceTypes = { DeviceType.HikNvr, DeviceType.HikDvr, DeviceType.HikCamera, DeviceType.HikEncoder };
        private static readonly DeviceType[] _supportedEncoderTypes = { DeviceType.HikEncoder };

        internal static DeviceType[] SimulatedDeviceTypes
        {
            get { return _supportedDeviceTypes; }
        }

        public DeviceType[] SupportedDeviceTypes
        {
            get { return (DeviceType[])_supportedDeviceTypes.Clone(); }
        }

        public DeviceType[] SupportedEncoderTypes
        {
            get { return (DeviceType[])_supportedEncoderTypes.Clone(); }
        }

        public List<NotificationType> SupportedVcaNotificationTypes
        {
            get { return Enum.GetValues(typeof(NotificationType)).Cast<NotificationType>().Where(t => t.ToString().StartsWith("Vca") && t != NotificationType.Vca).ToList(); }
        }

        public DeviceCapabilities GetDeviceCapabilities(DeviceType type)
        {
            return DeviceCapabilities.ForType(type);
        }

        public bool IsDriverInstalled(DeviceType type)
        {
            return _supportedDeviceTypes.Contains(type) || _supportedEncoderTypes.Contains(type);
        }

        public VideoStreamingProtocol[] SupportedStreamingProtocols(DeviceType type)
        {
            return IsDriverInstalled(type) ? new VideoStreamingProtocol[] { VideoStreamingProtocol.Tcp } : new VideoStreamingProtocol[0];
        }

        public string[] GetExportedVideoFileExtensionsForDeviceType(DeviceType type)
        {
            return DeviceCapabilities.ForType(type).ExportedVideoFileExtensions;
        }

        /// <summary>
        /// The simulated recorders record one stream per camera.
        /// </summary>
        public int DeviceCurrentStorageMode(Device device)
        {
            return 1;
        }

        public string CameraDynamicChannelIndexString(Camera camera)
        {
            return (camera.Number + 1).ToString("D2");
        }

        public string[] GetSupportedLanguages()
        {
            return new string[] { "English" };
        }

        public void SetLanguage(string language)
        {
        }

        public void HardDecodeEnable(bool enable)
        {
        }

        /// <summary>
        /// Logs in and reads the device: model, serial and MAC numbers, firmware, its type, its
        /// cameras (kept where they already are, added where new) and its alarm outputs.
        /// </summary>
        public void ConnectSync(Device device)
        {
            Remember();
            CancelEventArgs e = new CancelEventArgs();
            RaiseSync(DeviceConnecting, device, ConnectionType.ControlAndCommand, e);
            if (e.Cancel)
            {
                return;
            }

            Dictionary<string, string> info = ReadInfo(device);
            device.Model = info["model"];
            device.Manufacturer = info["manufacturer"];
            device.SerialNumber = info["serial"];
            device.MacAddress = info["mac"];
            device.FirmwareVersion = info["firmware"];
            device.FirmwareDate = DateTime.ParseExact(info["firmwaredate"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DeviceType type = EnumText.Parse(info["type"], device.Type);
            if (type != device.Type)
            {
                device.Type = type;
                device.Capabilities = DeviceCapabilities.ForType(type);
            }
            UpdateCameras(device, info);
            int outputs = int.Parse(info["outputs"]);
            device.DigitalOutputs.Clear();
            for (int i = 1; i <= outputs; i++)
            {
                device.DigitalOutputs.Add(new DigitalOutput { Number = i, Slot = i, CameraSlot = Math.Min(i, device.Cameras.Count) - 1, Title = "Output " + i, AlarmType = "Alarm output " + i });
            }
            device.IsConnected = true;
            Info(string.Format("Connected to {0} at {1}:{2}, {3} cameras", device.Title, device.Address, device.Port, device.CamerasFoundInDevice));
            Raise(DeviceConnected, device, ConnectionType.ControlAndCommand);
        }

        public void DisconnectSync(Device device)
        {
            foreach (Video video in VideosOf(device))
            {
                VideoClose(video);
            }
            bool wasConnected = device.IsConnected;
            device.IsConnected = false;
            if (wasConnected)
            {
                Raise(DeviceDisconnected, device, ConnectionType.ControlAndCommand);
            }
        }

        public bool TestConnectionSync(Device device)
        {
            return RecorderClient.IsReachable(device);
        }

        /// <summary>
        /// False when the device refuses the user name and password; throws when it can't be reached.
        /// </summary>
        public bool TestCredentialsSync(Device device)
        {
            try
            {
                RecorderClient.Request(device, "LOGIN");
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Logs in again with the device's current user name and password; a device that can't be
        /// reached stays logged out.
        /// </summary>
        public void SyncDeviceLogin(Device device)
        {
            try
            {
                ReadInfo(device);
            }
            catch (CouldntConnectRecorderException)
            {
            }
        }

        /// <summary>
        /// Reads the device's channels again; true when the cameras changed.
        /// </summary>
        public bool UpdateDeviceCameras(Device device)
        {
            return UpdateCameras(device, ReadInfo(device));
        }

        public void UpdateDeviceAndCamerasCapabilities(Device device)
        {
            device.Capabilities = DeviceCapabilities.ForType(device.Type);
            foreach (Encoder encoder in device.Encoders)
            {
                encoder.Capabilities = DeviceCapabilities.ForType(encoder.Type);
            }
            foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                panoramicCamera.Capabilities = DeviceCapabilities.ForType(panoramicCamera.Type);
            }
        }

        /// <summary>
        /// The device's INFO answer as keys and values; a refused login throws with the message
        /// the user sees.
        /// </summary>
        private Dictionary<string, string> ReadInfo(Device device)
        {
            string text;
            try
            {
                text = RecorderClient.RequestText(device, "INFO");
            }
            catch (UnauthorizedAccessException)
            {
                throw new HalException("Invalid user name or password.");
            }
            return ParseKeyValues(text);
        }

        private static Dictionary<string, string> ParseKeyValues(string text)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in text.Split('\n'))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    values[line.Substring(0, equals)] = line.Substring(equals + 1);
                }
            }
            return values;
        }

        /// <summary>
        /// Keeps the cameras whose channel still exists, adds the new channels and drops the
        /// others; true when anything changed.
        /// </summary>
        private bool UpdateCameras(Device device, Dictionary<string, string> info)
        {
            List<int> numbers = info.Keys.Where(k => k.StartsWith("channel.")).Select(k => int.Parse(k.Substring(8))).OrderBy(n => n).ToList();
            bool changed = device.Cameras.RemoveAll(c => !numbers.Contains(c.Number)) > 0;
            foreach (int number in numbers)
            {
                Camera camera = device.Cameras.FirstOrDefault(c => c.Number == number);
                if (camera == null)
                {
                    camera = new Camera { Number = number, Title = info["channel." + number], PtzEnabled = device.Capabilities.SupportsPtz };
                    device.Cameras.Add(camera);
                    changed = true;
                }
                camera.Device = device;
                string address;
                camera.IsIpCamera = info.TryGetValue("ip." + number, out address);
                if (camera.IsIpCamera)
                {
                    camera.Address = address;
                }
                camera.ResolutionWidth = 704;
                camera.ResolutionHeight = 480;
            }
            device.Cameras.Sort((a, b) => a.Number.CompareTo(b.Number));
            device.CamerasFoundInDevice = numbers.Count;
            return changed;
        }
    }
}
