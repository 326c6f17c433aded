// Stand-in for the device layer FenvoBex.Hal's Device: a recorder (or encoder, panoramic camera) as the code keeps it.
using System;
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class Device
    {
        private DeviceCapabilities _capabilities;

        public Device()
        {
            // Not stored yet: the data store adds a device whose id is negative.
            Id = -1;
            Cameras = new List<Camera>();
            Encoders = new List<Encoder>();
            PanoramicCameras = new List<CameraPanoramic>();
            DigitalOutputs = new List<DigitalOutput>();
            GpsData = new GpsData();
            Title = string.Empty;
            Address = string.Empty;
            // A device added offline or from an address book has not told these yet; the data
            // store writes them as text.
            Model = Manufacturer = SerialNumber = MacAddress = FirmwareVersion = string.Empty;
        }

        public int Id { get; set; }
        public int ParentFolderId { get; set; }
        public string Title { get; set; }
        public DeviceType Type { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public int HttpPort { get; set; }
        public int NotificationPort { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public VideoStreamingProtocol StreamingProtocol { get; set; }
        public bool IsConnected { get; set; }
        public bool IsDhcpEnabled { get; set; }
        public string Model { get; set; }
        public string Manufacturer { get; set; }
        public string SerialNumber { get; set; }
        public string MacAddress { get; set; }
        public string FirmwareVersion { get; set; }
        public DateTime FirmwareDate { get; set; }
        public int CamerasFoundInDevice { get; set; }
        public string Settings { get; set; }
        public object SettingsObject { get; set; }
        public object Tag { get; set; }
        public GpsData GpsData { get; private set; }
        public List<Camera> Cameras { get; private set; }
        public List<Encoder> Encoders { get; private set; }
        public List<CameraPanoramic> PanoramicCameras { get; private set; }
        public List<DigitalOutput> DigitalOutputs { get; private set; }

        /// <summary>
        /// The capabilities of the device's type unless others were set.
        /// </summary>
        public DeviceCapabilities Capabilities
        {
            get { return _capabilities ?? DeviceCapabilities.ForType(Type); }
            set { _capabilities = value; }
        }
    }
}
