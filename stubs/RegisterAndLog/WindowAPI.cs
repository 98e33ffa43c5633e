// Stand-in for the outside library RegisterAndLog: its window helpers that flash a window's
// taskbar button (Win32 FlashWindowEx).
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace RegisterAndLog.Common
{
    public static class WindowAPI
    {
        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        internal static bool FlashHwnd(IntPtr hwnd, uint flags, uint count)
        {
            FLASHWINFO info = new FLASHWINFO { hwnd = hwnd, dwFlags = flags, uCount = count };
            info.cbSize = (uint)Marshal.SizeOf(info);
            return FlashWindowEx(ref info);
        }

        public static bool StopFlashHwnd(IntPtr hwnd)
        {
            return FlashHwnd(hwnd, FLASHW_STOP, 0);
        }

        /// <summary>
        /// Flashes the window's caption and taskbar button the given number of times.
        /// </summary>
        public static bool Flash(this Window window, int count)
        {
            return FlashHwnd(new WindowInteropHelper(window).Handle, FLASHW_ALL, (uint)count);
        }
    }
}
