// Stand-in for the device layer FenvoBex.Hal's VideoStreamingProtocol (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum VideoStreamingProtocol
    {
        AdaptiveStreaming,
        Http,
        None,
        Tcp,
    }
}
