// Stand-in for COSHelpers.NamedPipeInterop: closes a pipe handle once, under the given lock.
using System;
using System.Runtime.InteropServices;

namespace COSHelpers
{
    public static class NamedPipeInterop
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public static void ReleaseNamePipeResources(object syncObj, ref IntPtr handle)
        {
            lock (syncObj)
            {
                if (handle != IntPtr.Zero)
                {
                    CloseHandle(handle);
                    handle = IntPtr.Zero;
                }
            }
        }
    }
}
