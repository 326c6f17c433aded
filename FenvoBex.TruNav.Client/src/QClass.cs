namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// DNS question classes.
    /// </summary>
    public enum QClass : ushort
    {
        IN = 1
    }
}
