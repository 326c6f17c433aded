namespace DeviceManager
{
    /// <summary>
    /// One firmware download queued for a device.
    /// </summary>
    public class DownloadInfo
    {
        public int Id { get; set; }
        public Device Device { get; set; }
        public Firmware Firmware { get; set; }
        public string Path { get; set; }
    }
}
