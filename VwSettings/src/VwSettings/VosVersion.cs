namespace VwSettings
{
    /// <summary>
    /// Firmware version of a camera (Camera.Version); nothing reads it.
    /// </summary>
    public class VosVersion
    {
    }
}
