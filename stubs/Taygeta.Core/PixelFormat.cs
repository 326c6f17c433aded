// Stand-in for Taygeta.Core's PixelFormat: the pixel layouts its renderer takes.
namespace Taygeta.Core
{
    public enum PixelFormat
    {
        I420,
    }
}
