/*
 * Pages of the partition repair menu: the main menu, each repair tool, and the partition lists it
 * can show.
 */
namespace WindowsPartitionManager.Models
{
    public enum RepairPartitionMenuType
    {
        MainMenu,
        RepairBurnPE,
        RepairErrorPartition,
        RepairUEFIPartition,
        RepairDataParse,
        RepairBitLockerScanUnLock,
        RepairOEMPartPoint,
        ShowAllPartition,
        ShowRepairPartition,
        ShowUnableBackToDesktopPartitionList,
    }
}
