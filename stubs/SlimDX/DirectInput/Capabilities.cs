// Stand-in for SlimDX DirectInput's device capabilities.
namespace SlimDX.DirectInput
{
    public class Capabilities
    {
        public int ButtonCount { get; }
    }
}
