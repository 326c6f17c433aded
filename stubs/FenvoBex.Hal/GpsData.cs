// Stand-in for the device layer FenvoBex.Hal's GpsData: the last position a mobile recorder reported.
using System.Drawing;

namespace FenvoBex.Hal
{
    public class GpsData
    {
        public GpsData()
        {
            Acceleration = new GpsAcceleration();
        }

        /// <summary>
        /// X is the longitude, Y the latitude.
        /// </summary>
        public PointF Location { get; set; }
        public GpsAcceleration Acceleration { get; private set; }
        public double Speed { get; set; }
    }
}
