using System.Runtime.InteropServices;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class SystemHelper
    {
        [DllImport("kernel32.dll")]
        private static extern bool GetFirmwareType(out uint firmwareType);

        /// <summary>
        /// The firmware the system started from: 1 for BIOS, 2 for UEFI, 0 when unknown; flags
        /// tells the same as BootConfigTypeFlags.
        /// </summary>
        public static int GetBootConfigType(out uint flags)
        {
            GetFirmwareType(out uint firmwareType);
            flags = firmwareType == 2 ? (uint)BootConfigTypeFlags.BCD_UEFI : firmwareType == 1 ? (uint)BootConfigTypeFlags.BCD_BIOS : 0;
            return (int)firmwareType;
        }
    }
}
