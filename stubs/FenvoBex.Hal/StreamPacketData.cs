// Stand-in for the device layer FenvoBex.Hal's StreamPacketData: one encoded picture as a device sent it.
using System;

namespace FenvoBex.Hal
{
    public class StreamPacketData
    {
        internal StreamPacketData(IntPtr buffer, uint length, Video video, DateTime time)
        {
            Buffer = buffer;
            BufferLength = length;
            FormatType = "JPEG";
            CameraNumber = video.Camera.Number;
            IpAddress = video.Camera.Device.Address;
            Port = video.Camera.Device.Port;
            TimeStamp = (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        public IntPtr Buffer { get; private set; }
        public uint BufferLength { get; private set; }
        public string FormatType { get; private set; }
        /// <summary>
        /// Counted from 0.
        /// </summary>
        public int CameraNumber { get; private set; }
        public string IpAddress { get; private set; }
        public int Port { get; private set; }
        /// <summary>
        /// Milliseconds since 1970-01-01 UTC.
        /// </summary>
        public long TimeStamp { get; private set; }
    }
}
