// Stand-in for winmm's waveOut functions: there is no sound device here, so the device that
// waveOutOpen opens plays to nowhere. It checks the format, hands out a handle, and takes the
// prepared buffers written to it, marking each one done.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TestFixture
{
    /// <summary>
    /// Open handles are kept in _devices. Every call except waveOutOpen checks its handle against
    /// that dictionary, and all access locks it, so all threads see the same set of open handles.
    /// </summary>
    public static class WaveInterop
    {
        public const int MMSYSERR_NOERROR = 0;
        public const int MMSYSERR_INVALHANDLE = 5;
        public const int WAVERR_BADFORMAT = 32;
        public const int WAVERR_UNPREPARED = 34;
        public const int WHDR_DONE = 0x1;
        public const int WHDR_PREPARED = 0x2;

        /// <summary>
        /// Each open handle is mapped to the format it was opened with.
        /// </summary>
        private static readonly Dictionary<IntPtr, WAVEFORMATEX> _devices = new Dictionary<IntPtr, WAVEFORMATEX>();
        /// <summary>
        /// Handles start at 1, so IntPtr.Zero is never handed out as a handle.
        /// </summary>
        private static int _nextHandle;

        public delegate void WaveDelegate(IntPtr hWaveOut, int uMsg, IntPtr dwInstance, ref WAVEHDR wavhdr, IntPtr dwParam2);

        [StructLayout(LayoutKind.Sequential)]
        public struct WAVEHDR
        {
            public IntPtr lpData;
            public uint dwBufferLength;
            public uint dwBytesRecorded;
            public IntPtr dwUser;
            public uint dwFlags;
            public uint dwLoops;
            public IntPtr lpNext;
            public IntPtr reserved;
        }

        public static int waveOutOpen(ref IntPtr hWaveOut, int uDeviceID, ref WAVEFORMATEX lpFormat, WaveDelegate dwCallback, IntPtr dwInstance, int dwFlags)
        {
            // Only the format tag, channel count and block align are checked; the other fields are
            // accepted as given.
            if (lpFormat.wFormatTag != 1 || lpFormat.nChannels == 0 || lpFormat.nBlockAlign == 0)
                return WAVERR_BADFORMAT;
            lock (_devices)
            {
                // The counter is incremented under the lock, so concurrent opens get distinct
                // handles.
                hWaveOut = new IntPtr(++_nextHandle);
                _devices[hWaveOut] = lpFormat;
            }
            return MMSYSERR_NOERROR;
        }

        public static int waveOutPrepareHeader(IntPtr hWaveOut, ref WAVEHDR lpWaveOutHdr, int uSize)
        {
            if (!IsOpen(hWaveOut))
                return MMSYSERR_INVALHANDLE;
            // The prepared flag is set in the caller's header through ref; other flags are kept.
            lpWaveOutHdr.dwFlags |= WHDR_PREPARED;
            return MMSYSERR_NOERROR;
        }

        public static int waveOutWrite(IntPtr hWaveOut, ref WAVEHDR lpWaveOutHdr, int uSize)
        {
            if (!IsOpen(hWaveOut))
                return MMSYSERR_INVALHANDLE;
            // A write needs the prepared flag. The header comes back marked done at once, with
            // prepared still set, and lpData is never read.
            if ((lpWaveOutHdr.dwFlags & WHDR_PREPARED) == 0)
                return WAVERR_UNPREPARED;
            lpWaveOutHdr.dwFlags |= WHDR_DONE;
            return MMSYSERR_NOERROR;
        }

        public static int waveOutUnprepareHeader(IntPtr hWaveOut, ref WAVEHDR lpWaveOutHdr, int uSize)
        {
            if (!IsOpen(hWaveOut))
                return MMSYSERR_INVALHANDLE;
            // Only the prepared bit is cleared; the done bit stays set.
            lpWaveOutHdr.dwFlags &= ~(uint)WHDR_PREPARED;
            return MMSYSERR_NOERROR;
        }

        public static int waveOutClose(IntPtr hWaveOut)
        {
            lock (_devices)
                return _devices.Remove(hWaveOut) ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
        }

        private static bool IsOpen(IntPtr hWaveOut)
        {
            lock (_devices)
                return _devices.ContainsKey(hWaveOut);
        }
    }
}
