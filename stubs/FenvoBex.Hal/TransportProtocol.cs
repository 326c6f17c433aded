// Stand-in for the device layer FenvoBex.Hal's TransportProtocol (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum TransportProtocol
    {
        Tcp,
        Udp,
    }
}
