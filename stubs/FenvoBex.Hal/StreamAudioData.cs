// Stand-in for the device layer FenvoBex.Hal's StreamAudioData: one block of a device's audio.
using System;

namespace FenvoBex.Hal
{
    public class StreamAudioData
    {
        internal StreamAudioData(IntPtr buffer, uint length, Video video, DateTime time)
        {
            Buffer = buffer;
            BufferLength = length;
            FormatType = "PCM";
            AudioChannels = 1;
            BitsPerSample = 16;
            SampleRate = 8000;
            TimeZoneOffset = (int)TimeZoneInfo.Local.GetUtcOffset(time).TotalMinutes;
            CameraNumber = video.Camera.Number;
            IpAddress = video.Camera.Device.Address;
            Port = video.Camera.Device.Port;
            TimeStamp = (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        public IntPtr Buffer { get; private set; }
        public uint BufferLength { get; private set; }
        public string FormatType { get; private set; }
        public ushort AudioChannels { get; private set; }
        public ushort BitsPerSample { get; private set; }
        public uint SampleRate { get; private set; }
        public int TimeZoneOffset { get; private set; }
        public int CameraNumber { get; private set; }
        public string IpAddress { get; private set; }
        public int Port { get; private set; }
        public long TimeStamp { get; private set; }
    }
}
