using System;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Raised when a camera may not be deleted; its message tells the user why.
    /// </summary>
    public class CameraNotAllowedToBeDeletedException : Exception
    {
        public CameraNotAllowedToBeDeletedException(string message)
            : base(message)
        {
        }
    }
}
