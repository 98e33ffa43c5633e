/*
 * Kinds of partition-repair data: none, a repair result, or repair progress.
 */
namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    public enum PartitionRepairDataType
    {
        None,
        RepairResult,
        RepairProgress,
    }
}
