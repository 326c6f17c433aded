using System;
using System.Runtime.InteropServices;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Window messages sent through user32. Off Windows there is no user32, and the calls do
    /// nothing.
    /// </summary>
    public static class Win32
    {
        public enum Message
        {
            WM_SETREDRAW = 0x000B
        }

        private const int SB_VERT = 1;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageNative(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool ShowScrollBar(IntPtr hWnd, int bar, bool show);

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            if (!IsWindows)
            {
                return 0;
            }
            return SendMessageNative(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam).ToInt32();
        }

        /// <summary>
        /// Shows or hides the vertical scroll bar of a window.
        /// </summary>
        public static void VerticalScroll(IntPtr hWnd, bool show)
        {
            if (IsWindows)
            {
                ShowScrollBar(hWnd, SB_VERT, show);
            }
        }
    }
}
