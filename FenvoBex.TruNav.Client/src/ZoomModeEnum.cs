namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Direction of a timeline zoom step.
    /// </summary>
    public enum ZoomModeEnum
    {
        ZoomIn,
        ZoomOut
    }
}
