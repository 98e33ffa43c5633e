using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The events the partition-repair menu and its partitions raise, each opening the screen that
    /// answers it.
    /// </summary>
    public static class PartitionRepairMenuEvents
    {
        /// <summary>
        /// DropToRecoveryLink opens the lost-partition recovery, ConfirmPartitionRepair the repair of
        /// the partition, ShowPartitionRepairMenuMain the menu with the partitions that need repair.
        /// </summary>
        public static void BubbleEvent(this PartitionInfo partition, string eventName)
        {
            MainWindowVM main = MainWindowVM.Instance;
            switch (eventName)
            {
                case "DropToRecoveryLink":
                    main.Navigate("FindOrRecoveryPartition");
                    break;
                case "ConfirmPartitionRepair":
                    main.Navigate("RepairPartition");
                    if (main.CurrentPage is RepairPartitionVM repair)
                    {
                        repair.CurrentPartition = partition;
                    }
                    break;
                case "ShowPartitionRepairMenuMain":
                    main.Navigate("PartitionRepairMenu");
                    if (main.CurrentPage is PartitionRepairMenuVM menu)
                    {
                        menu.TaskArgs = nameof(RepairPartitionMenuType.ShowRepairPartition);
                        menu.ExecutePageLoaded.Execute();
                    }
                    break;
            }
        }
    }
}
