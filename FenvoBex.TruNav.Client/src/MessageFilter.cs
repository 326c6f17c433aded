namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Which log lines the message log shows; the order matches the items of its filter combo.
    /// </summary>
    public enum MessageFilter
    {
        Errors,
        ErrorsAndWarnings,
        All
    }
}
