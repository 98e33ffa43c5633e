using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// What the Windows install needs to know of this computer.
    /// </summary>
    public static class BaseHardInfo
    {
        public static MachineSetting MsrMachineSetting { get; } = new MachineSetting();

        /// <summary>
        /// A new MD5 hash for the computer's identifying data; the caller disposes it.
        /// </summary>
        public static MD5 Md5Get()
        {
            return MD5.Create();
        }

        public class MachineSetting
        {
            [DllImport("kernel32.dll")]
            private static extern bool GetFirmwareType(out int firmwareType);

            /// <summary>
            /// How Windows started here (FirmwareTypeUefi is 2).
            /// </summary>
            public MachineBiosPartitionType SystemInstallIsBios => OperatingSystem.IsWindows() && GetFirmwareType(out int type) && type == 2
                ? MachineBiosPartitionType.UEFI_Support_GPT
                : MachineBiosPartitionType.BIOS_Support_MBR;
        }
    }
}
