// Stand-in for the device layer FenvoBex.Hal's CouldntConnectRecorderException: a device could not be reached.
namespace FenvoBex.Hal
{
    public class CouldntConnectRecorderException : HalException
    {
        public CouldntConnectRecorderException(string message)
            : base(message)
        {
        }
    }
}
