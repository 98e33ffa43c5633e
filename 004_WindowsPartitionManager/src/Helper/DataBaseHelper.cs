using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Writes to the SMART database (Configuration\smartinfo.dat) that SmartInfoHelper reads.
    /// </summary>
    public class DataBaseHelper
    {
        public static DataBaseHelper Instance { get; } = new DataBaseHelper();

        /// <summary>
        /// The disks (DiskInfo) or partitions (PartitionInfo) of the last disk enumeration; each
        /// partition is linked to its disk.
        /// </summary>
        private static IEnumerable<T> Records<T>()
        {
            List<DiskInfo> disks = App.DiskInfoCollection.Disks.ToList();
            foreach (DiskInfo disk in disks)
            {
                foreach (PartitionInfo partition in disk.Partitions)
                {
                    partition.OwerDisk = disk;
                }
            }
            return typeof(T) == typeof(DiskInfo) ? disks.Cast<T>() : disks.SelectMany(d => d.Partitions).Cast<T>();
        }

        public static List<T> GetInfos<T>(Func<T, bool> condition)
        {
            return Records<T>().Where(condition).ToList();
        }

        public static T GetInfo<T>(Func<T, bool> condition)
        {
            return Records<T>().FirstOrDefault(condition);
        }

        public static int GetExountByExpressInt<T>(Func<T, bool> condition)
        {
            return Records<T>().Count(condition);
        }

        /// <summary>
        /// True when MBR and GPT disks are both present.
        /// </summary>
        public static bool IsMixDisk => Records<DiskInfo>().Where(d => d.Dpt_type != PartitionTableType.RAW).Select(d => d.Dpt_type).Distinct().Count() > 1;

        /// <summary>
        /// The disks a partition clone can use; a disk-select refresh reads the disks again first.
        /// </summary>
        public static ObservableCollection<DiskInfo> GetDiskInfoCollection(bool isOsGpt, UpdatePartInfoMode mode)
        {
            if (mode == UpdatePartInfoMode.DiskSelect)
            {
                HardwareHelper.RefreshHardware();
            }
            return new ObservableCollection<DiskInfo>(GetInfos<DiskInfo>(d => d.Dpt_type != PartitionTableType.RAW));
        }

        /// <summary>
        /// Disks with a partition to clone from, in disk order; on a BIOS (MBR) system only the MBR
        /// disks given.
        /// </summary>
        public static IEnumerable<DiskInfo> GetSortDiskInfoCanClonesSource(bool isOsGpt, List<DiskInfo> mbrDisks)
        {
            return GetInfos<DiskInfo>(d => (isOsGpt || mbrDisks.Contains(d)) && d.Partitions.Any(p => p.IsDisplayPartition && p.System_type != FileSystemType.UnKnown))
                .OrderBy(d => d.Index);
        }

        /// <summary>
        /// Disks with a partition or free space to clone to, in disk order; on a BIOS (MBR) system
        /// only MBR disks.
        /// </summary>
        public static IEnumerable<DiskInfo> GetSortDiskInfoCanClonesTarget(bool isOsGpt)
        {
            return GetInfos<DiskInfo>(d => (isOsGpt ? d.Dpt_type != PartitionTableType.RAW : d.Dpt_type == PartitionTableType.MBR) && d.Partitions.Count > 0)
                .OrderBy(d => d.Index);
        }

        public string DataSource { get; set; } = Path.Combine(Environment.CurrentDirectory, "Configuration", "smartinfo.dat");

        /// <summary>
        /// Runs the statement, its ? placeholders taking the parameters in order, when the condition
        /// holds for it; false when it did not run or failed.
        /// </summary>
        public bool TryReturnExecute(string sql, Func<string, bool> condition, List<object> parameters)
        {
            if (!condition(sql))
            {
                return false;
            }
            try
            {
                using (var connection = new SQLiteConnection($"Data Source={DataSource}"))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        foreach (var value in parameters)
                        {
                            command.Parameters.Add(new SQLiteParameter { Value = value });
                        }
                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                LogManager.CommonLogger.Error(e, sql);
                return false;
            }
        }
    }
}
