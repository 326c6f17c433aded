// Stand-in for the device layer FenvoBex.Hal's StreamMetadata: one block of a device's metadata stream.
using System;

namespace FenvoBex.Hal
{
    public class StreamMetadata
    {
        internal StreamMetadata(IntPtr buffer, uint length, DateTime time)
        {
            Buffer = buffer;
            BufferLength = length;
            TimeStamp = (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        public IntPtr Buffer { get; private set; }
        public uint BufferLength { get; private set; }
        public long TimeStamp { get; private set; }
    }
}
