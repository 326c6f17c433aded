// Stand-in for the device layer FenvoBex.Hal's HalException: a device refused or failed a request.
using System;

namespace FenvoBex.Hal
{
    public class HalException : Exception
    {
        public HalException(string message)
            : base(message)
        {
        }
    }
}
