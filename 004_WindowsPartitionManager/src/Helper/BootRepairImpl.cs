using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Checks whether the system disk can still start the system.
    /// </summary>
    public class BootRepairImpl
    {
        public static BootRepairImpl Instance { get; } = new BootRepairImpl();

        /// <summary>
        /// 0 when the system disk has what its firmware starts from (an EFI system partition under
        /// UEFI, an active partition under BIOS), 1 when it lacks it, -1 when no system disk is known.
        /// </summary>
        public int CheckBootHealth()
        {
            DiskInfo systemDisk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Is_system_disk);
            if (systemDisk == null)
            {
                return -1;
            }
            SystemHelper.GetBootConfigType(out uint flags);
            bool bootable = (flags & (uint)BootConfigTypeFlags.BCD_UEFI) != 0
                ? systemDisk.IsEFIBootPartExist
                : systemDisk.Partitions.Any(p => p.Boot_indicator);
            return bootable ? 0 : 1;
        }

        /// <summary>
        /// As CheckBootHealth for a BIOS start; bootableOffset is where the active partition starts.
        /// </summary>
        public int CheckBIOSBootHealth(out double bootableOffset)
        {
            bootableOffset = -1;
            DiskInfo systemDisk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Is_system_disk);
            if (systemDisk == null)
            {
                return -1;
            }
            PartitionInfo active = systemDisk.Partitions.FirstOrDefault(p => p.Boot_indicator);
            if (active == null)
            {
                return 1;
            }
            bootableOffset = active.Disk_offset;
            return 0;
        }
    }
}
