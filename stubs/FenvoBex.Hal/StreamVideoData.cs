// Stand-in for the device layer FenvoBex.Hal's StreamVideoData: one decoded picture of a device's video.
using System;

namespace FenvoBex.Hal
{
    public class StreamVideoData
    {
        public IntPtr Buffer { get; private set; }
        public uint BufferLength { get; private set; }
        public uint Width { get; private set; }
        public uint Height { get; private set; }
        public string ColorSpace { get; private set; }
        public string FrameType { get; private set; }
        public int Fps { get; private set; }
        public int EventFlags { get; private set; }
        public int TimeZoneOffset { get; private set; }
        public int CameraNumber { get; private set; }
        public string IpAddress { get; private set; }
        public int Port { get; private set; }
        public long TimeStamp { get; private set; }
    }
}
