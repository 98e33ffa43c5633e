using System;
using System.IO;
using System.Linq;
using System.Management;
using Microsoft.Win32.SafeHandles;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// What the analysis of the disk being recovered found: the partitions the recovery keeps, the
    /// ones it may remove, the boot partitions, and where the partition table is damaged.
    /// </summary>
    public class Repair_Impl
    {
        public static Repair_Impl Instance { get; } = new Repair_Impl();

        /// <summary>
        /// The partitions the repaired table holds: those the scan found.
        /// </summary>
        public BasicPartitionInfo[] PartitionList_Lang { get; set; } = new BasicPartitionInfo[0];

        /// <summary>
        /// The partitions of the disk the recovery may remove.
        /// </summary>
        public DeletePartitionInfo_lang[] RecoverPartitionList_lang { get; set; } = new DeletePartitionInfo_lang[0];

        /// <summary>
        /// The number of boot partitions the boot configuration names.
        /// </summary>
        public uint m_BCD_Partitions_dii { get; private set; }

        /// <summary>
        /// The boot manager the firmware starts.
        /// </summary>
        public string m_BCD_pwsModuleFilenameToBoot { get; private set; }

        /// <summary>
        /// The firmware the system starts from, as BootConfigTypeFlags.
        /// </summary>
        public uint m_BCD_pdwMFC { get; private set; }

        /// <summary>
        /// BootConfigTypeFlags of a damaged partition table (TABLE) or header (HEADER) at the start
        /// (HeaderPos) and at the end (TailPos) of the disk.
        /// </summary>
        public ushort BAD_TABLE_tbHeaderPos { get; private set; }

        public ushort BAD_HEADER_tbHeaderPos { get; private set; }

        public ushort BAD_TABLE_tbTailPos { get; private set; }

        public ushort BAD_HEADER_tbTailPos { get; private set; }

        /// <summary>
        /// Reads the boot configuration and the disk's partition table headers before a scan: the
        /// MBR mark at sector 0, the GPT header at sector 1 and its copy in the last sector.
        /// </summary>
        public void Analyze(DiskInfo disk)
        {
            m_BCD_Partitions_dii = (uint)Partition.GetBcdInfo(disk.Index).Count;
            SystemHelper.GetBootConfigType(out uint flags);
            m_BCD_pdwMFC = flags;
            m_BCD_pwsModuleFilenameToBoot = (flags & (uint)BootConfigTypeFlags.BCD_UEFI) != 0 ? @"\EFI\Microsoft\Boot\bootmgfw.efi" : @"\bootmgr";
            long sectorSize = disk.Sector_size > 0 ? disk.Sector_size : (long)UnitAdapter.SectorSize;
            byte[] mbr = ReadSector(disk.Index, 0, sectorSize);
            byte[] header = ReadSector(disk.Index, sectorSize, sectorSize);
            byte[] tail = ReadSector(disk.Index, disk.Total_size - sectorSize, sectorSize);
            bool gpt = disk.Dpt_type == PartitionTableType.GPT;
            BAD_TABLE_tbHeaderPos = (ushort)(mbr != null && (mbr[510] != 0x55 || mbr[511] != 0xAA) ? BootConfigTypeFlags.BCD_BIOS : 0);
            BAD_HEADER_tbHeaderPos = (ushort)(gpt && header != null && !IsGptHeader(header) ? BootConfigTypeFlags.BCD_UEFI : 0);
            BAD_HEADER_tbTailPos = (ushort)(gpt && tail != null && !IsGptHeader(tail) ? BootConfigTypeFlags.BCD_UEFI : 0);
            BAD_TABLE_tbTailPos = 0;
        }

        /// <summary>
        /// True when no volume of the machine sits behind an Intel VMD controller, which keeps the
        /// disks from being written directly.
        /// </summary>
        public bool CheckVMD()
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_SCSIController"))
            {
                return !searcher.Get().Cast<ManagementObject>().Any(c => (c["Name"] as string)?.Contains("VMD") == true);
            }
        }

        private static bool IsGptHeader(byte[] sector)
        {
            return System.Text.Encoding.ASCII.GetString(sector, 0, 8) == "EFI PART";
        }

        private static byte[] ReadSector(int diskNumber, long offset, long sectorSize)
        {
            try
            {
                using (SafeFileHandle handle = File.OpenHandle($@"\\.\PHYSICALDRIVE{diskNumber}", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] sector = new byte[sectorSize];
                    return offset >= 0 && RandomAccess.Read(handle, sector, offset) == sector.Length ? sector : null;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
