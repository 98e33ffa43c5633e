using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// What a started system reads from a disk.
    /// </summary>
    public enum ModuleType
    {
        Unknown,
        Windows
    }

    /// <summary>
    /// The data-disk clone's records and its boot repair; the record flags come from the outside
    /// library.
    /// </summary>
    public class CloneDiskHandler : TS.Common.Model.CloneDiskHandler
    {
        public const string CloningTagValue = "CloneCloningTag";
        public const string CloneEndFlag = "CloneEnd";
        public const string RemoveExceptionTagValue = "CloneRemoveException";
        public const string SpeedKey = "CloneSpeed";
        public const string SpeedValue = "0";
        public const string TargetDiskValue = "CloneTargetDisk";

        public static CloneDiskHandler Instance { get; } = new CloneDiskHandler();

        /// <summary>
        /// The speed of the clone as text; empty when none runs.
        /// </summary>
        public string ClonedSpeed { get; private set; } = string.Empty;

        public void ClonedSpeedVM_Update(CloneProgressInfo info)
        {
            ClonedSpeed = info == null ? string.Empty : SizeStringHelper.ByteToString(info.speed, 2, SizeUnit.Auto, true) + "/s";
        }

        /// <summary>
        /// Makes the system on the disk start from it: the partition helper writes the boot
        /// records and boot files of the disk.
        /// </summary>
        public ErrorCode RepairMBR(string diskNo, out ModuleType osType)
        {
            DiskInfo disk = DataBaseHelper.GetInfo<DiskInfo>(d => d.Column1Text == diskNo);
            osType = disk != null && Common.CommonHelper.IsOSinPartition(disk.Partitions) ? ModuleType.Windows : ModuleType.Unknown;
            if (disk == null)
            {
                return ErrorCode.NOFIND_DESTDISK;
            }
            PartitionInfo system = disk.Partitions.FirstOrDefault(p => !string.IsNullOrEmpty(p.WindowsVersion)) ?? disk.Partitions.FirstOrDefault(p => p.Boot_indicator);
            PipeReturnResult<bool> result = NamedPipeClient.Instance.SetStartDisk(new SetStartDiskMsg
            {
                Target_disk_index = disk.Index,
                Is_mbr = disk.Dpt_type == PartitionTableType.MBR,
                Is_win7 = NativeHelper.GetSystemVersion() == WindowsVersionType.Win7,
                Target_part_letter = system?.Mount_point,
                Target_esp_id = disk.Partitions.FirstOrDefault(p => p.Partition_type.HasFlag(PartitionType.EFI))?.Uuid
            });
            return result.Error_code != ErrorCode.None ? result.Error_code : result.Data ? ErrorCode.None : ErrorCode.ERROR_REPAIR_BOOT;
        }
    }

    /// <summary>
    /// Values the clone keeps across a restart of the program (a clone cut short is found again
    /// from them), in a file beside the program's other data.
    /// </summary>
    public static class BindingStaticValueCollection
    {
        public const string SW_EXPAND_PART = "SW_EXPAND_PART";
        public const string SW_EXPAND_DISK = "SW_EXPAND_DISK";
        public const string SW_SHOW_REPAIR_BOOT = "SW_SHOW_REPAIR_BOOT";
        public const string SW_HIDE_REPAIR_BOOT = "SW_HIDE_REPAIR_BOOT";
        public const string SW_STOP_REPAIR_BOOT = "SW_STOP_REPAIR_BOOT";
        public const string SW_CANCEL = "SW_CANCEL";

        private static readonly object fileLock = new object();

        public static string FilePath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WindowsPartitionManager", "CloneState.json");

        public static T GetValue<T>(string key)
        {
            lock (fileLock)
            {
                JToken value = Read()[key];
                return value == null || value.Type == JTokenType.Null ? default(T) : value.ToObject<T>();
            }
        }

        /// <summary>
        /// Keeps the value under the key; null removes the key.
        /// </summary>
        public static void SetValue(string key, object value)
        {
            lock (fileLock)
            {
                JObject values = Read();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = JToken.FromObject(value);
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, values.ToString());
            }
        }

        public static bool ContainsKey(string key)
        {
            lock (fileLock)
            {
                return Read().ContainsKey(key);
            }
        }

        private static JObject Read()
        {
            return File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
        }
    }

    /// <summary>
    /// The records that let a clone cut short be found again: one a target disk, under the key
    /// prefix and the disk's number.
    /// </summary>
    public static class ExceptionRecovery
    {
        public static string GetFileExistenceSupperKey()
        {
            return "CloneRecovery_";
        }

        public static bool GetFileExistence(string key)
        {
            return BindingStaticValueCollection.ContainsKey(key);
        }

        /// <summary>
        /// Notes when the target's layout was last found to match the source.
        /// </summary>
        public static void SetExceptInfo()
        {
            BindingStaticValueCollection.SetValue(GetFileExistenceSupperKey() + "ExceptInfo", DateTime.Now);
        }
    }
}
