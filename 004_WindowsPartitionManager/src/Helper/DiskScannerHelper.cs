/*
 * Holds a private handle type that owns its handle and treats 0 and -1 as invalid; its release
 * step just returns true.
 */
using Microsoft.Win32.SafeHandles;

namespace WindowsPartitionManager.Helper
{
    public static class DiskScannerHelper
    {
        private sealed class DiskSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            public DiskSafeHandle() : base(true)
            {
            }

            protected override bool ReleaseHandle()
            {
                return true;
            }
        }
    }
}
