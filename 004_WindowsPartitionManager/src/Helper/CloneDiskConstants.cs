using System;
using System.Collections.Generic;
using TS.Language;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// How the program runs: on Linux, from an external disk (EDisk) or in maintenance mode.
    /// </summary>
    public static class Consts
    {
        public static bool IsLinux => OperatingSystem.IsLinux();

        public static bool EDisk { get; set; }

        public static bool MaintainMode { get; set; }
    }

    /// <summary>
    /// Sizes (bytes) and dimensions the data-disk clone works with.
    /// </summary>
    public static class PartitionConstant
    {
        public const double PartMinSize = 32 * 1024 * 1024;
        public const double InitWriteSizeKb = 1024 * 1024;
        public const double GPT_FORMAT_SIZE = 128 * 1024 * 1024;
        public const double OneThirdWindowWidth = 1100 / 3.0;
    }

    public static class DiskPadConst
    {
        /// <summary>
        /// The mark of a partition whose letter is reserved, and the name of the recovery partition.
        /// </summary>
        public const string DriverReserveCharacter = "*";
        public const string RecyclePartitionName = "Recovery";
    }

    public static class DiskDiffUtils
    {
        public const string EXCLUSIVE_PART_RESTORE = "EXCLUSIVE_PART_RESTORE";
    }

    public static class ViewWindowUtils
    {
        public const string CLONE_SPACE_RESIZE = "CLONE_SPACE_RESIZE";
        public const string CLONE_SELECT = "CLONE_SELECT";
    }

    public static class NormalText
    {
        /// <summary>
        /// The version number of Windows 10 1607.
        /// </summary>
        public const string DiskVersionWin101607Num = "10.0.14393";
    }

    public static class BitlockerCommonUtils
    {
        /// <summary>
        /// The mark a BitLocker volume carries in a partition's letter text.
        /// </summary>
        public const string BitlockerKeyLetter = "#";
    }

    public class UDiskUtils
    {
        public static UDiskUtils Instance { get; } = new UDiskUtils();

        /// <summary>
        /// The disk of the BitLocker volume last worked on; -1 for none.
        /// </summary>
        public int CurrBitlockerIndex { get; set; } = -1;
    }

    public static class BitLocker2
    {
        /// <summary>
        /// Notes that the cloned system starts from an image that BitLocker must let boot.
        /// </summary>
        public static void SetImageIsPrestart()
        {
            BindingStaticValueCollection.SetValue("BitLockerImagePrestart", true);
        }
    }

    public static class PartCommonUtils
    {
        /// <summary>
        /// A partition of a virtual disk (VHD) file.
        /// </summary>
        public static bool IsVHDPart(PartitionInfo partition)
        {
            return partition.OwerDisk != null && (partition.OwerDisk.IsOpenVirtualDisk
                || (partition.OwerDisk.Product_name ?? string.Empty).IndexOf("Virtual", StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    public enum SwitchType
    {
        StopCloning
    }

    public static class StaticValue
    {
        /// <summary>
        /// The state changes of the clone, oldest first.
        /// </summary>
        public static List<SwitchType> StateSwitchInfo { get; } = new List<SwitchType>();
    }

    public enum UserGuideEnum
    {
        EXCEPT_PARTITION_STEP5,
        BACK_TARGET_DISK_STEP12
    }

    public class DataConvertService
    {
        public static DataConvertService Instance { get; } = new DataConvertService();

        /// <summary>
        /// A size in bytes as text.
        /// </summary>
        public string PartClcSize2String(double size)
        {
            return SizeStringHelper.ByteToString(size, 2, SizeUnit.Auto, true);
        }

        /// <summary>
        /// A size rounded to two decimals.
        /// </summary>
        public double PartSize2FloatKBReal(double size)
        {
            return Math.Round(size, 2);
        }
    }

    public class LanguageLoader
    {
        public static LanguageLoader Instance { get; } = new LanguageLoader();

        /// <summary>
        /// The interface text of the key (the section only groups the keys).
        /// </summary>
        public string GetUiLangValue(string section, string key)
        {
            return LanguageManager.Instance.GetString(key);
        }
    }

    public static class NLogHelper
    {
        public static NLog.ILogger cloningFileLogger { get; } = NLog.LogManager.GetLogger("Cloning");

        private static readonly NLog.ILogger clickLogger = NLog.LogManager.GetLogger("Click");

        public static void btnClickLog(string buttonId, string exJson = null)
        {
            clickLogger.Info("{0} {1}", buttonId, exJson);
        }
    }
}
