/*
 * Sequential layout keeps the seven fields in the declared order, so the struct can be passed by
 * reference to waveOutOpen as a wave format.
 */
using System.Runtime.InteropServices;

namespace TestFixture
{
    /// <summary>
    /// The wave format that waveOutOpen takes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WAVEFORMATEX
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;
    }
}
