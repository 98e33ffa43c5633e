using System;
using TS.Common;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Sizes, speeds and times of a partition clone as texts.
    /// </summary>
    public static class ClientBaseHelper
    {
        private const double MB = 1024 * 1024;

        /// <summary>
        /// Where a partition starts on its disk, given in 512-byte sectors.
        /// </summary>
        public static string CreateBlockRelativeSectorLoacte(int diskIndex, long sectors)
        {
            return $"disk {diskIndex} sector {sectors} ({GetBytesReadable(sectors * 512.0)})";
        }

        /// <summary>
        /// The size of a partition given in MB.
        /// </summary>
        public static string CreateBlockSvaeSize(int diskIndex, double sizeMB)
        {
            return $"disk {diskIndex} {GetBytesReadable(sizeMB * MB)}";
        }

        /// <summary>
        /// MB per second for the MB copied since the start.
        /// </summary>
        public static double GetSpeed(DateTime now, DateTime start, double copiedMB)
        {
            return copiedMB / (now - start).TotalSeconds;
        }

        /// <summary>
        /// A GPT partition fits an MBR target disk only within the 2 TB an MBR table addresses.
        /// </summary>
        public static bool IsGPTToMBRCanClone()
        {
            DiskInfo target = GlobalDataHelper.TempInfoEntity.TargetDisk;
            return target != null && target.Dpt_type == PartitionTableType.MBR && target.Total_size <= GlobalConst.MAX_MBR_DISK_SIZE_2TB;
        }

        public static string GetBytesReadable(double bytes)
        {
            return SizeStringHelper.ByteToString(bytes, 2, SizeUnit.Auto, true);
        }

        public static string GetDiskTotalSpace(double bytes)
        {
            return GetBytesReadable(bytes);
        }

        /// <summary>
        /// The time still needed at the percentage reached, going on at the speed so far.
        /// </summary>
        public static string GetNeedTime(double progress, DateTime now, DateTime start)
        {
            if (progress <= 0)
            {
                return string.Empty;
            }
            return TimeSpan.FromSeconds((now - start).TotalSeconds * (100 - progress) / progress).ToString(@"hh\:mm\:ss");
        }
    }
}
