// Stand-in for the outside library TS.Common: its user32 window-style calls.
using System;
using System.Runtime.InteropServices;

namespace TS.Common
{
    public enum GWL
    {
        EXSTYLE = -20
    }

    [Flags]
    public enum WS_EX
    {
        TOOLWINDOW = 0x00000080,
        APPWINDOW = 0x00040000
    }

    public static class NativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        public static extern IntPtr GetWindowLongPtr(IntPtr hWnd, GWL nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, GWL nIndex, IntPtr dwNewLong);
    }
}
