// Stand-in for the outside library TS.Common: its user32 window-style calls and its native disk call.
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

        /// <summary>
        /// Copies the GPT partition entries of the disk the boot module lies on into the buffer, as
        /// the native disk library reads them; a host call, present only where the library ships.
        /// </summary>
        [DllImport("DiskUtil.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetGUIDPartitionEntryArray(string moduleFileName, int firstEntry, int entryCount, IntPtr buffer, int bufferSize, int flags, ref uint entriesRead);
    }
}
