// Stand-in for the device layer FenvoBex.Hal's StreamAudioData: one block of a device's audio.
using System;

namespace FenvoBex.Hal
{
    public class StreamAudioData
    {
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
