// Stand-in for the device layer FenvoBex.Hal's HardDiskDrive: one disk of a HardDriveCaddy.
namespace FenvoBex.Hal
{
    public class HardDiskDrive
    {
        public int Id { get; set; }
    }
}
