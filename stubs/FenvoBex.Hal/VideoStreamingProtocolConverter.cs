// Stand-in for the device layer FenvoBex.Hal's VideoStreamingProtocolConverter: the text of a streaming protocol as shown and stored, and back.
namespace FenvoBex.Hal
{
    public static class VideoStreamingProtocolConverter
    {
        public static string GetDisplayText(VideoStreamingProtocol value)
        {
            return EnumText.GetDisplayText(value);
        }

        public static VideoStreamingProtocol GetVideoStreamingProtocol(string text)
        {
            return EnumText.Parse(text, VideoStreamingProtocol.Tcp);
        }
    }
}
