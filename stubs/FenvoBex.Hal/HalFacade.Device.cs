// Part of the HalFacade stand-in: a device's configuration, diagnostics, firmware, reboot and
// factory reset, alarm outputs and PTZ.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private const int FirmwareChunks = 10;
        private BlockingCollection<Action> _commands;

        public void ConfigurationDeviceRetrieve(Device device)
        {
            Background(() =>
            {
                Raise(ConfigurationDeviceRetrieving, device);
                device.Settings = RecorderClient.RequestText(device, "CONFIG-GET");
                Raise(ConfigurationDeviceRetrieved, device);
            });
        }

        /// <summary>
        /// A dialog that edits the device's configuration (as last retrieved) and sends it on OK.
        /// </summary>
        public Form ConfigurationDeviceGetUi(Device device)
        {
            if (!device.Capabilities.ConfigurationGet || string.IsNullOrEmpty(device.Settings))
            {
                return null;
            }
            return new FormConfiguration(device.Title, device.Settings, xml => ConfigurationDeviceSet(device, xml));
        }

        public void ConfigurationCameraRetrieve(Camera camera)
        {
            Background(() =>
            {
                Raise(ConfigurationCameraRetrieving, camera);
                XmlDocument configuration = LoadXml(RecorderClient.RequestText(camera.Device, "CONFIG-GET"));
                camera.Settings = ChannelOf(configuration, camera.Number).OuterXml;
                Raise(ConfigurationCameraRetrieved, camera);
            });
        }

        /// <summary>
        /// A dialog that edits the camera's part of its device's configuration and sends it on OK.
        /// </summary>
        public Form ConfigurationCameraGetUi(Camera camera)
        {
            if (string.IsNullOrEmpty(camera.Settings))
            {
                return null;
            }
            return new FormConfiguration(camera.Title, camera.Settings, xml => Background(() =>
            {
                RaiseSync(ConfigurationCameraChanging, camera);
                XmlDocument configuration = LoadXml(RecorderClient.RequestText(camera.Device, "CONFIG-GET"));
                XmlNode channel = ChannelOf(configuration, camera.Number);
                XmlDocument edited = LoadXml(xml);
                channel.ParentNode.ReplaceChild(configuration.ImportNode(edited.DocumentElement, true), channel);
                RecorderClient.Request(camera.Device, Encoding.UTF8.GetBytes(configuration.OuterXml), "CONFIG-SET");
                camera.Settings = xml;
                camera.Title = edited.DocumentElement.GetAttribute("Title");
                Raise(ConfigurationCameraChanged, camera);
            }));
        }

        public void ConfigurationDeviceBulkRetrieve(Device device)
        {
            Background(() =>
            {
                device.Settings = RecorderClient.RequestText(device, "CONFIG-GET");
                device.SettingsObject = device.Settings;
                Raise(ConfigurationDeviceBulkRetrieved, device);
            });
        }

        /// <summary>
        /// An editor of the configuration given (none: an empty one to fill in).
        /// </summary>
        public UserControl ConfigurationDeviceBulkGetUi(Device device, object deviceState)
        {
            if (!device.Capabilities.ConfigurationSet)
            {
                return null;
            }
            return new ConfigurationEditor(deviceState as string ?? string.Empty);
        }

        /// <summary>
        /// Keeps what the editor holds as the device's configuration to send.
        /// </summary>
        public bool ConfigurationDeviceBulkSaveState(Device device, UserControl configControl)
        {
            ConfigurationEditor editor = configControl as ConfigurationEditor;
            if (editor == null)
            {
                return false;
            }
            device.Settings = editor.Xml;
            device.SettingsObject = editor.Xml;
            return true;
        }

        public void ConfigurationDeviceBulkSet(Device device, string deviceStateXml)
        {
            ConfigurationDeviceSet(device, deviceStateXml);
        }

        public void ConfigurationDeviceFileDownload(Device device, string filename)
        {
            Background(() =>
            {
                File.WriteAllBytes(filename, RecorderClient.Request(device, "CONFIG-GET"));
                Raise(ConfigurationDeviceFileDownloaded, device, filename);
            });
        }

        public void ConfigurationDeviceFileUpload(Device device, string filename)
        {
            byte[] file = File.ReadAllBytes(filename);
            Background(() =>
            {
                RaiseSync(ConfigurationDeviceChanging, device);
                RecorderClient.Request(device, file, "CONFIG-SET");
                TakeConfiguration(device, Encoding.UTF8.GetString(file));
                Raise(ConfigurationDeviceFileUploaded, device, filename);
                Raise(ConfigurationDeviceChanged, device);
            });
        }

        /// <summary>
        /// Reads the device's state now and reports it through DiagnosticsRetrieved; throws
        /// CouldntConnectRecorderException when the device can't be reached.
        /// </summary>
        public void DiagnosticsRetrieve(Device device)
        {
            Remember();
            Dictionary<string, string> values = ParseKeyValues(RecorderClient.RequestText(device, "DIAG"));
            DeviceDiagnostics diagnostics = new DeviceDiagnostics(Time(values["time"]));
            diagnostics.Device = device;
            diagnostics.ConnectedStatus = ConnectionStatus.Online;
            diagnostics.IpAddress = values["ip"];
            diagnostics.MacAddress = values["mac"];
            diagnostics.ModelName = values["model"];
            diagnostics.SerialNumber = values["serial"];
            diagnostics.FirmwareVersion = values["firmware"];
            diagnostics.ResponseVersion = "1.0";
            diagnostics.HostName = values["hostname"];
            diagnostics.SubnetMask = "255.0.0.0";
            diagnostics.Gateway = values["ip"];
            diagnostics.NicName = "lo";
            diagnostics.NicType = "Loopback";
            diagnostics.SystemHealthOverall = values["health"];
            diagnostics.SystemTemperatureC = int.Parse(values["temperature"]);
            diagnostics.NumberOfConnections = int.Parse(values["connections"]);
            diagnostics.PowerOnDuration = TimeSpan.FromSeconds(double.Parse(values["uptime"], CultureInfo.InvariantCulture));
            diagnostics.RecordingStatus = RecordingStatus.Recording;
            diagnostics.RecordingStartTime = Time(values["recordingstart"]);
            diagnostics.RecordingEndTime = Time(values["recordingend"]);
            diagnostics.RecordingDuration = diagnostics.RecordingEndTime - diagnostics.RecordingStartTime;
            diagnostics.CamerasInAlarm = values["alarms"];
            diagnostics.CamerasInVideoLoss = values["videoloss"];
            diagnostics.HistoryAlarmMap = values["alarms"];
            diagnostics.HistoryVideoLossMap = values["videoloss"];
            diagnostics.CpuCount = int.Parse(values["cpus"]);
            diagnostics.PowerSupplyCount = 1;
            foreach (KeyValuePair<string, string> disk in values.Where(v => v.Key.StartsWith("disk.")).OrderBy(v => v.Key))
            {
                string[] fields = disk.Value.Split(';');
                diagnostics.Disks.Add(new DeviceDiagnostics.Disk
                {
                    Name = fields[0],
                    CapacityTb = float.Parse(fields[1], CultureInfo.InvariantCulture),
                    TemperatureC = int.Parse(fields[2]),
                    Health = EnumText.Parse(fields[3], DeviceDiagnostics.Health.Failed),
                });
            }
            foreach (KeyValuePair<string, string> fan in values.Where(v => v.Key.StartsWith("fan.")).OrderBy(v => v.Key))
            {
                diagnostics.Fans.Add(new DeviceDiagnostics.Fan { Status = fan.Value });
            }
            Raise(DiagnosticsRetrieved, device, diagnostics);
        }

        /// <summary>
        /// The device's network counters.
        /// </summary>
        public Form DeviceNetworkStatistics(Device device)
        {
            Dictionary<string, string> values = ParseKeyValues(RecorderClient.RequestText(device, "DIAG"));
            StringBuilder text = new StringBuilder();
            text.AppendFormat("Connections: {0}\r\nRequests served: {1}\r\nBytes sent: {2}\r\n", values["connections"], values["requests"], values["bytessent"]);
            return new FormConfiguration(device.Title, text.ToString(), null);
        }

        /// <summary>
        /// Sends the firmware in parts (FirmwareUploading after each), then FirmwareUploaded once
        /// the device took it; a refused file is reported through Exception.
        /// </summary>
        public void FirmwareUpload(Device device, string firmwareFilePath)
        {
            byte[] firmware = File.ReadAllBytes(firmwareFilePath);
            string name = Path.GetFileName(firmwareFilePath);
            Background(() =>
            {
                int chunk = Math.Max(1, (firmware.Length + FirmwareChunks - 1) / FirmwareChunks);
                string answer = string.Empty;
                for (int offset = 0; offset < firmware.Length || offset == 0; offset += chunk)
                {
                    byte[] part = firmware.Skip(offset).Take(chunk).ToArray();
                    answer = Encoding.UTF8.GetString(RecorderClient.Request(device, part, "FIRMWARE", name, offset, firmware.Length));
                    Raise(FirmwareUploading, device, (int)(100L * Math.Min(firmware.Length, offset + chunk) / Math.Max(1, firmware.Length)));
                    if (firmware.Length == 0)
                    {
                        break;
                    }
                }
                device.FirmwareVersion = answer;
                Raise(FirmwareUploaded, device, string.Format("Firmware {0} installed on {1}; the device restarts.", answer, device.Title));
            });
        }

        public void RebootDevice(Device device)
        {
            Background(() =>
            {
                RecorderClient.Request(device, "REBOOT");
                Raise(CommandCompleted, device, Command.RebootDevice);
            });
        }

        public void RestoreDeviceToFactoryDefaults(Device device)
        {
            Background(() =>
            {
                RecorderClient.Request(device, "FACTORY");
                Raise(CommandCompleted, device, Command.RebootDevice);
            });
        }

        /// <summary>
        /// Switches the alarm output on (the device switches it off again after its hold time).
        /// </summary>
        public void TriggerAlarmOutput(Device device, DigitalOutput output)
        {
            Queue(() =>
            {
                RecorderClient.Request(device, "OUTPUT", output.Number, 1);
                output.IsTriggered = true;
            });
        }

        /// <summary>
        /// Reads whether each alarm output is on.
        /// </summary>
        public void UpdateDigitalAlarmIO(Device device)
        {
            Dictionary<string, string> states = ParseKeyValues(RecorderClient.RequestText(device, "OUTPUTS"));
            foreach (DigitalOutput output in device.DigitalOutputs)
            {
                string state;
                output.IsTriggered = states.TryGetValue(output.Number.ToString(), out state) && state == "1";
            }
        }

        public void PtzPanLeft(Video video, int speed) { Ptz(video, "pan", -speed); }
        public void PtzPanRight(Video video, int speed) { Ptz(video, "pan", speed); }
        public void PtzTiltUp(Video video, int speed) { Ptz(video, "tilt", speed); }
        public void PtzTiltDown(Video video, int speed) { Ptz(video, "tilt", -speed); }
        public void PtzZoomIn(Video video, int speed) { Ptz(video, "zoom", speed); }
        public void PtzZoomOut(Video video, int speed) { Ptz(video, "zoom", -speed); }
        public void PtzIrisEnlarge(Video video, int speed) { Ptz(video, "iris", speed); }
        public void PtzIrisShrink(Video video, int speed) { Ptz(video, "iris", -speed); }
        public void PtzFocusNear(Video video, int speed) { Ptz(video, "focus", -speed); }
        public void PtzFocusFar(Video video, int speed) { Ptz(video, "focus", speed); }
        public void PtzAutofocus(Video video) { Ptz(video, "autofocus", 0); }
        public void PtzStop(Video video) { Ptz(video, "stop", 0); }
        public void PtzPresetSet(Video video, int preset) { Ptz(video, "presetset", preset); }
        public void PtzPresetGoto(Video video, int preset) { Ptz(video, "presetgoto", preset); }
        public void PtzTourGoto(Video video, int tour) { Ptz(video, "tourgoto", tour); }
        public void PtzTourRecordStart(Video video, int tour) { Ptz(video, "tourstart", tour); }
        public void PtzTourRecordStop(Video video, int tour) { Ptz(video, "tourstop", tour); }

        /// <summary>
        /// Moves pan, tilt and zoom at once at the given speeds (negative: left, down, out).
        /// </summary>
        public void Ptz(Video video, int panSpeed, int tiltSpeed, int zoomSpeed)
        {
            Queue(() => RecorderClient.Request(video.Camera.Device, "PTZ", video.Camera.Number, "move", panSpeed + "," + tiltSpeed + "," + zoomSpeed));
        }

        private void Ptz(Video video, string action, int value)
        {
            Queue(() => RecorderClient.Request(video.Camera.Device, "PTZ", video.Camera.Number, action, value));
        }

        /// <summary>
        /// Runs device commands one after another, in the order given, off the caller's thread.
        /// </summary>
        private void Queue(Action command)
        {
            Remember();
            lock (this)
            {
                if (_commands == null)
                {
                    _commands = new BlockingCollection<Action>();
                    Thread worker = new Thread(() =>
                    {
                        foreach (Action next in _commands.GetConsumingEnumerable())
                        {
                            try
                            {
                                next();
                            }
                            catch (Exception ex)
                            {
                                Raise(Exception, ex);
                            }
                        }
                    });
                    worker.IsBackground = true;
                    worker.Start();
                }
            }
            _commands.Add(command);
        }

        private void ConfigurationDeviceSet(Device device, string xml)
        {
            Background(() =>
            {
                RaiseSync(ConfigurationDeviceChanging, device);
                RecorderClient.Request(device, Encoding.UTF8.GetBytes(xml), "CONFIG-SET");
                TakeConfiguration(device, xml);
                Raise(ConfigurationDeviceChanged, device);
            });
        }

        /// <summary>
        /// Keeps the configuration the device took, with the channels and camera titles it names.
        /// </summary>
        private void TakeConfiguration(Device device, string xml)
        {
            device.Settings = xml;
            UpdateDeviceCameras(device);
            XmlDocument configuration = LoadXml(xml);
            foreach (Camera camera in device.Cameras)
            {
                camera.Title = ChannelOf(configuration, camera.Number).GetAttribute("Title");
            }
        }

        private static XmlDocument LoadXml(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document;
        }

        private static XmlElement ChannelOf(XmlDocument configuration, int number)
        {
            XmlElement channel = configuration.SelectSingleNode(string.Format("/Configuration/Channel[@Number='{0}']", number)) as XmlElement;
            if (channel == null)
            {
                throw new HalException(string.Format("The device has no channel {0}.", number));
            }
            return channel;
        }

        private static DateTime Time(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
