using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The drives a backup can be restored to or written on.
    /// </summary>
    public class FileListViewModel : VMBase
    {
        /// <summary>
        /// A drive that is ready, in the order Windows lists them.
        /// </summary>
        public List<AvailableDrive> AvailableDrivesCollection { get; } = DriveInfo.GetDrives()
            .Where(e => e.IsReady && (e.DriveType == DriveType.Fixed || e.DriveType == DriveType.Removable))
            .Select(e => new AvailableDrive { Mountpoint = e.Name, Freespace = e.AvailableFreeSpace })
            .ToList();

        /// <summary>
        /// The index of the drive chosen in AvailableDrivesCollection.
        /// </summary>
        public int EnableSelectDisk { get; set; }

        public class AvailableDrive
        {
            /// <summary>
            /// The drive's root, e.g. "P:\".
            /// </summary>
            public string Mountpoint { get; set; }

            public long Freespace { get; set; }

            /// <summary>
            /// Space on the drive held for the restore, which it can use besides the free space.
            /// </summary>
            public long PreOccupySize { get; set; }
        }
    }
}
