// Stand-in for the device layer FenvoBex.Hal's StreamVideoData: one decoded picture of a device's video.
using System;

namespace FenvoBex.Hal
{
    public class StreamVideoData
    {
        internal StreamVideoData(IntPtr buffer, uint length, int width, int height, bool motion, Video video, DateTime time)
        {
            Buffer = buffer;
            BufferLength = length;
            Width = (uint)width;
            Height = (uint)height;
            ColorSpace = "I420";
            FrameType = "I";
            Fps = 1000 / VideoPump.FrameIntervalMs;
            EventFlags = motion ? 1 : 0;
            TimeZoneOffset = (int)TimeZoneInfo.Local.GetUtcOffset(time).TotalMinutes;
            CameraNumber = video.Camera.Number;
            IpAddress = video.Camera.Device.Address;
            Port = video.Camera.Device.Port;
            TimeStamp = (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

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
