using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// What the lost-partition recovery keeps between its visits: the disks it works on, what the
    /// last scan found, and the state it goes back to the main page with.
    /// </summary>
    public static class BackToMainInfo
    {
        private static List<DiskInfo> allDiskInfos;
        private static List<DiskInfo> diskInfoCollection;

        /// <summary>
        /// Every disk, as the recovery works on it; taken from the disks read when first asked for.
        /// </summary>
        public static List<DiskInfo> AllDiskInfos => allDiskInfos ??= DiskScan.UpdateDiskListWithLostParitions(App.DiskInfoCollection.Disks);

        /// <summary>
        /// The disks the recovery page lists, the chosen one first.
        /// </summary>
        public static List<DiskInfo> DiskInfoCollection
        {
            get => diskInfoCollection ??= new List<DiskInfo>(AllDiskInfos);
            set => diskInfoCollection = value;
        }

        public static DiskInfo SelectedDiskInfo { get; set; }

        /// <summary>
        /// The disks the main page reads again.
        /// </summary>
        public static List<DiskInfo> DiskToRefresh { get; set; }

        /// <summary>
        /// The numbers of the disks picked for recovery, joined with "_".
        /// </summary>
        public static string CheckedDisks { get; set; }

        public static int ClickType { get; set; }

        public static ErrorCode FailReslut { get; set; }

        public static bool IsCanOperate { get; set; }

        public static bool IsCanRepair { get; set; }

        public static bool IsRepairEnable { get; set; }

        public static bool IsRepairSuccess { get; set; }

        public static bool IsScanEnable { get; set; }

        public static bool IsShowRefresh { get; set; }

        public static bool IsShowRetry { get; set; }

        /// <summary>
        /// The volumes the last partial scan found.
        /// </summary>
        public static List<Volume> PartialScannserResultInfo { get; set; }

        /// <summary>
        /// The disks as the last partial scan would leave them.
        /// </summary>
        public static List<DiskInfo> PartialScannserResultExceptInfo { get; set; }
    }
}
