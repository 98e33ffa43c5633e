using System;
using System.IO;
using Microsoft.Win32.SafeHandles;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class TsChecksum
    {
        /// <summary>
        /// True when the sector at startSector of the disk ends with the boot-sector mark 55 AA, so
        /// the partition's data starts there intact; false when it does not or cannot be read.
        /// </summary>
        public static bool CheckLdmPartition(int diskNumber, long startSector, long sectorCount)
        {
            if (sectorCount <= 0)
            {
                return false;
            }
            try
            {
                using (SafeFileHandle handle = File.OpenHandle($@"\\.\PHYSICALDRIVE{diskNumber}", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] sector = new byte[DiskBase.SectorSize];
                    if (RandomAccess.Read(handle, sector, startSector * DiskBase.SectorSize) < sector.Length)
                    {
                        return false;
                    }
                    return sector[510] == 0x55 && sector[511] == 0xAA;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
