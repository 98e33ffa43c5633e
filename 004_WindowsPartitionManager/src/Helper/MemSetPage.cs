using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The machine the recovery runs on: its memory page, its processors, its Windows and disks.
    /// </summary>
    public static class MemSetPage
    {
        private static readonly Dictionary<string, Version> systems = new Dictionary<string, Version>(StringComparer.OrdinalIgnoreCase)
        {
            { "windowsxp", new Version(5, 1) },
            { "windows2003", new Version(5, 2) },
            { "windowsvista", new Version(6, 0) },
            { "windows7", new Version(6, 1) },
            { "windows8", new Version(6, 2) },
            { "windows10", new Version(10, 0) }
        };

        public static int GetPkgSize()
        {
            return Environment.SystemPageSize;
        }

        public static int GetCpuSize()
        {
            return Environment.ProcessorCount;
        }

        /// <summary>
        /// True when the running Windows is older than the named one ("windows10", "windows8", ...).
        /// </summary>
        public static bool IsLowerCurrentSystem(string systemName)
        {
            Version running = Environment.OSVersion.Version;
            return systems.TryGetValue(systemName, out Version version) && new Version(running.Major, running.Minor) < version;
        }

        public static bool Is2K3System()
        {
            Version running = Environment.OSVersion.Version;
            return running.Major == 5 && running.Minor == 2;
        }

        /// <summary>
        /// The partition tables of the disks as BootConfigTypeFlags: BIOS for an MBR disk, UEFI for
        /// a GPT disk.
        /// </summary>
        public static int GetDiskStatus(IEnumerable<DiskInfo> disks)
        {
            int status = 0;
            foreach (DiskInfo disk in disks ?? Enumerable.Empty<DiskInfo>())
            {
                status |= disk.Dpt_type == PartitionTableType.GPT ? (int)BootConfigTypeFlags.BCD_UEFI : (int)BootConfigTypeFlags.BCD_BIOS;
            }
            return status;
        }
    }
}
