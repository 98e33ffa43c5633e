namespace WindowsPartitionManager.Models.RepairOemPointModels
{
    /// <summary>
    /// RepairOemTargetSelect is value 0 and is the default page.
    /// </summary>
    public enum RepairOemFucViewType
    {
        RepairOemTargetSelect,
        RepairOemExecuting,
        RepairOemSuccess,
        RepairOemFailed,
    }
}
