// Stand-in for the device layer FenvoBex.Hal's HardDriveCaddy: a recorder's removable disk caddy as the test fixture describes it.
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class HardDriveCaddy
    {
        public HardDriveCaddy()
        {
            HardDiskDrives = new List<HardDiskDrive>();
        }

        public string Title { get; set; }
        public DeviceType Type { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public VideoStreamingProtocol StreamingProtocol { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public List<HardDiskDrive> HardDiskDrives { get; private set; }
    }
}
