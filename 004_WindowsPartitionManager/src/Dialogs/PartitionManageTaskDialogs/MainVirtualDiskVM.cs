using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    using Global = WindowsPartitionManager.Global.Global;

    /// <summary>
    /// The disk layout the partition manager shows.
    /// </summary>
    public static class MainVirtualDiskVM
    {
        /// <summary>
        /// Whether tasks run one at a time as they are confirmed, so the shown layout must follow
        /// each of them.
        /// </summary>
        public static bool IsDetachTask { get; set; }

        /// <summary>
        /// Builds the shown layout again from the disks as they are now.
        /// </summary>
        public static void GenerateVirtualDiskLayOut()
        {
            Global.GetInstance().GetPartitionManageHandle().ClearData();
        }

        public static class VirtualDiskDataManager
        {
            /// <summary>
            /// The disks of the partition manager (the last enumeration).
            /// </summary>
            public static DiskInfoCollection PartMgrDiskDataMgrInstance => App.DiskInfoCollection;
        }
    }
}
