using System;
using System.Diagnostics;
using Microsoft.Win32;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// The running Windows: its edition, and the one-time start of the install that is taken back
    /// when the install stops.
    /// </summary>
    public static class WindowsHelper
    {
        /// <summary>
        /// True when the running Windows is of this edition (its EditionID).
        /// </summary>
        public static bool IsWindowsEdition(Windows11EditionType edition)
        {
            return OperatingSystem.IsWindows()
                && string.Equals(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "EditionID", null) as string, edition.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Removes the one-time start into the install environment that was set for the disk.
        /// </summary>
        public static void ResetBootConfigFile(DiskInfo disk)
        {
            Trace.WriteLine("Reset the boot order set for the install on disk " + disk?.Index);
            bool uefi = BaseHardInfo.MsrMachineSetting.SystemInstallIsBios != MachineBiosPartitionType.BIOS_Support_MBR;
            RunBcdEdit(uefi ? "/deletevalue {fwbootmgr} bootsequence" : "/deletevalue {bootmgr} bootsequence");
        }

        /// <summary>
        /// Removes the one-time start set in the boot store of the EFI partition with this letter.
        /// </summary>
        public static void ResetBootToDiskBootConfigFile(int partitionNumber, string letter)
        {
            Trace.WriteLine("Reset the boot order of EFI partition " + partitionNumber);
            RunBcdEdit($"/store \"{letter.TrimEnd('\\')}\\EFI\\Microsoft\\Boot\\BCD\" /deletevalue {{bootmgr}} bootsequence");
        }

        private static void RunBcdEdit(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("bcdedit.exe", arguments) { UseShellExecute = false, CreateNoWindow = true }))
            {
                process.WaitForExit();
            }
        }
    }
}
