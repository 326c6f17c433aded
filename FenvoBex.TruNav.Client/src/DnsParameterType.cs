namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// DNS resource record types read from discovery replies.
    /// </summary>
    public enum DnsParameterType : ushort
    {
        A = 1,
        Ptr = 12,
        Txt = 16,
        Aaaa = 28,
        Srv = 33
    }
}
