using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The disks and partitions a bad-sector scan is offered for: the disks Windows shows and, for
    /// a direct scan, the disks the base library reads straight from the hardware.
    /// </summary>
    public class CarryDataHelper
    {
        /// <summary>
        /// Disks found by a direct scan.
        /// </summary>
        public List<DiskInfo> VirtualDisks { get; } = new List<DiskInfo>();

        /// <summary>
        /// Called when the disk list has been refreshed.
        /// </summary>
        public Action CallBack { get; set; }

        /// <summary>
        /// Space with a file system gets a row of its own; unallocated space is one row of the
        /// disk.
        /// </summary>
        public bool IsMatchFilesystem(string fileSystem)
        {
            return fileSystem != nameof(FileSystemType.Unallocated) && fileSystem != nameof(FileSystemType.None);
        }

        public void AddVirtualDiskToMyDisk(OriginalDiskInfo disk)
        {
            if (!VirtualDisks.Any(e => e.Index == disk.Index))
            {
                VirtualDisks.Add(disk);
            }
        }

        /// <summary>
        /// Reads the disks again when asked to, then tells the caller.
        /// </summary>
        public void RefreshDiskView(bool reloadDisks)
        {
            if (reloadDisks)
            {
                HardwareHelper.RefreshHardware();
            }
            CallBack?.Invoke();
        }
    }
}
