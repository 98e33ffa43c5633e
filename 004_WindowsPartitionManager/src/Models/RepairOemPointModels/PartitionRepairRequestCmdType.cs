/*
 * Partition repair commands: query capabilities; repair the table, filesystem, OEM WinRE or boot;
 * start or end online.
 */
namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    public enum PartitionRepairRequestCmdType
    {
        QueryCapabilities,
        RepairPartitionTable,
        RepairFileSystem,
        RepairOemWinRe,
        RepairBoot,
        StartOnline,
        EndOnline,
    }
}
