namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// An event without arguments.
    /// </summary>
    public delegate void UniversalHandler();
}
