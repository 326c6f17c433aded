namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Connection priorities run from 1 to 1000; a lower number ranks higher.
    /// </summary>
    public static class ConnectionPriority
    {
        public const int Low = 1000;
    }
}
