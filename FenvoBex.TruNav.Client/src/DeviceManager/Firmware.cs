namespace DeviceManager
{
    /// <summary>
    /// A firmware file listed for a device type.
    /// </summary>
    public class Firmware
    {
        public int Id { get; set; }
        public string DeviceType { get; set; }
        public string Version { get; set; }
        public string Path { get; set; }
    }
}
