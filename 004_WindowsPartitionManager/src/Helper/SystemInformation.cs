using System;
using Microsoft.Win32;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The environment the program runs in: a preinstall (PE) system, or the firmware the
    /// installed system booted from.
    /// </summary>
    public static class SystemInformation
    {
        public const int FIRMWARE_ENVIRONMENT_PE = 0x10;

        /// <summary>
        /// FIRMWARE_ENVIRONMENT_PE when the preinstall environment's MiniNT key is present,
        /// otherwise the firmware type Windows reports (1 BIOS, 2 UEFI, 0 unknown).
        /// </summary>
        public static int GetFirmwareEnvironment()
        {
            if (!OperatingSystem.IsWindows())
            {
                return 0;
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\MiniNT"))
            {
                if (key != null)
                {
                    return FIRMWARE_ENVIRONMENT_PE;
                }
            }
            return GetFirmwareType(out int type) ? type : 0;
        }

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool GetFirmwareType(out int firmwareType);
    }
}
