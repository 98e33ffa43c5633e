using System;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// What the partition manager reads off a disk and its partitions.
    /// </summary>
    public static class DiskInfoExtensions
    {
        /// <summary>
        /// Partitions are aligned to 4 KiB.
        /// </summary>
        private const long AlignmentUnit = 4096;

        extension(DiskInfo disk)
        {
            /// <summary>
            /// A disk Windows does not run from.
            /// </summary>
            public bool IsDataDisk => !disk.Is_system_disk;

            /// <summary>
            /// The number of sectors the disk holds.
            /// </summary>
            public long AllowMaximumLBA => disk.Sector_size > 0 ? disk.Total_size / disk.Sector_size : 0;

            /// <summary>
            /// The number of partitions that do not start on a 4 KiB boundary.
            /// </summary>
            public int AlignmentSize => disk.Partitions.Count(p => p.System_type != FileSystemType.Unallocated && p.Disk_offset % AlignmentUnit != 0);

            /// <summary>
            /// The alignment those partitions miss, in bytes; 0 when all are aligned.
            /// </summary>
            public long AlignmentSizeInByte => disk.AlignmentSize > 0 ? AlignmentUnit : 0;

            /// <summary>
            /// Locked when a partition is locked, unlocked when one is encrypted.
            /// </summary>
            public BitLockerStatus BitLockerLockStatus => disk.Partitions.Any(p => p.IsBitLocker) ? BitLockerStatus.Locked : disk.Partitions.Any(p => p.HasBitLocker) ? BitLockerStatus.UNLOCK : BitLockerStatus.NotEncrypted;

            public DiskIO CurDiskIO => new DiskIO(disk);

            /// <summary>
            /// A virtual disk of Storage Spaces, which Windows names "Microsoft Storage Space Device".
            /// </summary>
            public bool IsStorageSpacesDisk()
            {
                return (disk.Name ?? disk.Product_name ?? string.Empty).IndexOf("Storage Space", StringComparison.OrdinalIgnoreCase) >= 0;
            }

            /// <summary>
            /// Takes the disk's partitions from the enumeration, read anew unless fromSnapshot; with
            /// isNotify the views of the disk are told.
            /// </summary>
            public void ReadPartitonsFromAPI(bool fromSnapshot, bool isNotify)
            {
                if (!fromSnapshot)
                {
                    HardwareHelper.RefreshHardware();
                }
                DiskInfo fresh = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Device_id == disk.Device_id);
                if (fresh == null || fresh == disk)
                {
                    return;
                }
                disk.Partitions.Clear();
                foreach (PartitionInfo partition in fresh.Partitions)
                {
                    disk.Partitions.Add(partition);
                }
                if (isNotify)
                {
                    disk.RaisePropertyChanged(nameof(DiskInfo.Partitions));
                }
            }
        }

        extension(PartitionInfo partition)
        {
            /// <summary>
            /// The partition may only use free space when its disk may.
            /// </summary>
            public bool UseOnlyFreeSpace => partition.OwerDisk != null && partition.OwerDisk.UseOnlyFreeSpace;

            /// <summary>
            /// The partition's first sector read off its physical drive; null when it cannot be read.
            /// </summary>
            public byte[] FirstSectorByte
            {
                get
                {
                    DiskInfo disk = partition.OwerDisk;
                    if (disk == null || disk.Sector_size <= 0)
                    {
                        return null;
                    }
                    try
                    {
                        using FileStream stream = new FileStream($@"\\.\PhysicalDrive{disk.Index}", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        byte[] sector = new byte[disk.Sector_size];
                        stream.Seek(partition.Disk_offset, SeekOrigin.Begin);
                        return stream.Read(sector, 0, sector.Length) == sector.Length ? sector : null;
                    }
                    catch (IOException)
                    {
                        return null;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return null;
                    }
                }
            }
        }
    }
}
