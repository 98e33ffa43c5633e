using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Memory for the partition engine's entries, and the boot partitions of a disk.
    /// </summary>
    public static class Partition
    {
        public static IntPtr malloc(uint size)
        {
            return Marshal.AllocHGlobal((int)size);
        }

        public static void free(IntPtr buffer)
        {
            if (buffer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// The partitions of the disk the boot configuration starts from (EFI system partitions
        /// and active partitions), by their GUID.
        /// </summary>
        public static Dictionary<Guid, PartitionInfo> GetBcdInfo(int diskNumber)
        {
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Index == diskNumber);
            return disk == null
                ? new Dictionary<Guid, PartitionInfo>()
                : disk.Partitions.Where(p => p.IsEFIBootPartition || p.Boot_indicator).GroupBy(p => p.Id).ToDictionary(g => g.Key, g => g.First());
        }
    }
}
