namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// DNS question types.
    /// </summary>
    public enum QType : ushort
    {
        PTR = 12
    }
}
