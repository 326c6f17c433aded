// Stand-in for the device layer FenvoBex.Hal's GPS acceleration: the acceleration a mobile recorder reported.
namespace FenvoBex.Hal
{
    public class GpsAcceleration
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}
