/*
 * Holds one device's identity, network settings, login details and state as independent settable
 * properties with no checks or logic. Any value is taken as given, including null strings and
 * ports or handles of zero.
 */
namespace DeviceManager
{
    /// <summary>
    /// A device found on the network or kept in the device list, with its state.
    /// </summary>
    public class Device
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public DeviceType Type { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        public string Firmware { get; set; }
        public string MacAddress { get; set; }
        public string IPAddress { get; set; }
        public string Subnet { get; set; }
        public string Gateway { get; set; }
        public string IPV6Address { get; set; }
        public string IPV6Gateway { get; set; }
        public int IPV6MaskLen { get; set; }
        public int Port { get; set; }
        public int HttpPort { get; set; }
        public bool Dhcp { get; set; }
        public bool HasDhcp { get; set; }
        public bool UseSSL { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool Activated { get; set; }
        /// <summary>
        /// With no using directives, these type names resolve in the DeviceManager namespace or
        /// globally, not to the FenvoBex.TruNav.Client.DeviceCapabilities control.
        /// </summary>
        public DeviceCapabilities Capabilities { get; set; }
        public DeviceStatus Status { get; set; }
        public string StatusMessage { get; set; }
        public bool IsInTruNav { get; set; }
        public bool ManualAdd { get; set; }
        public bool XmlReset { get; set; }
        public bool IsSelected { get; set; }
        public string AssignedTo { get; set; }
        /// <summary>
        /// Both handles are plain ints that start at 0 until set.
        /// </summary>
        public int LoginHandle { get; set; }
        public int FirmwareUpdateHandle { get; set; }
        /// <summary>
        /// Takes any object; nothing in this class reads it.
        /// </summary>
        public object Tag { get; set; }
    }
}
