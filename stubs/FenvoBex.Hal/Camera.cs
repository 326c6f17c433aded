// Stand-in for the device layer FenvoBex.Hal's Camera: one channel of a device.
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class Camera
    {
        public Camera()
        {
            // Not stored yet: the data store adds a camera whose id is negative.
            Id = -1;
            Videos = new List<Video>();
            IsVisible = true;
            IsEnabled = true;
            // A channel that is not an IP camera has no address or log-in; the data store writes
            // these as they are and reads them back as text.
            Address = UserName = Password = Manufacturer = Model = Type = string.Empty;
        }

        public int Id { get; set; }
        public int Number { get; set; }
        public string Title { get; set; }
        public Device Device { get; set; }
        public bool IsOnline { get; set; }
        public bool IsVisible { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsOpen { get; set; }
        public bool IsIpCamera { get; set; }
        public bool IsVirtualStream { get; set; }
        public bool PtzEnabled { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
        public string Settings { get; set; }
        public object Tag { get; set; }
        public int StreamNumber { get; set; }
        public TransportProtocol VideoProtocol { get; set; }
        public bool Dhcp { get; set; }
        public string FirmwareVersion { get; set; }
        public string MacAddress { get; set; }
        public int OutputCount { get; set; }
        public int ResolutionWidth { get; set; }
        public int ResolutionHeight { get; set; }
        public List<Video> Videos { get; private set; }

        /// <summary>
        /// The device, encoder or panoramic camera that holds this channel.
        /// </summary>
        public Device Parent
        {
            get { return Device; }
        }

        public Encoder Encoder
        {
            get { return Device as Encoder; }
        }

        public bool IsEncoderCamera
        {
            get { return Device is Encoder; }
        }

        public DeviceCapabilities Capabilities
        {
            get { return Device == null ? null : Device.Capabilities; }
        }

        public int Slot
        {
            get { return Number; }
        }

        public bool Equals(Camera camera)
        {
            return camera != null && Number == camera.Number && Device == camera.Device;
        }
    }
}
