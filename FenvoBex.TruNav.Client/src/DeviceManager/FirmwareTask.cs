using System;

namespace DeviceManager
{
    /// <summary>
    /// One firmware upload to one device, with its progress.
    /// </summary>
    public class FirmwareTask
    {
        public Device Device { get; set; }
        public string FirmwarePath { get; set; }
        public string Firmware { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        /// Seconds from start to end.
        public int Duration { get; set; }
        public int Progress { get; set; }
        public string Status { get; set; }
        public Sdk.FirmwareUpgradeStatus TaskStatus { get; set; }
        public string Message { get; set; }
        public string Update { get; set; }
    }
}
