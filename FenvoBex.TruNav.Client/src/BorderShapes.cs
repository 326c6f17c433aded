namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shape of the selection border a BitmapButton draws.
    /// </summary>
    public enum BorderShapes
    {
        Rectangle,
        Ellipse
    }
}
