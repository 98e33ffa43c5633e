/*
 * Reasons a partition resize is disabled and which tip to show; None is 0.
 */
namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum DisableResizeTipType
    {
        None,
        AllUnSupportPart,
        NativeLimitResize,
        Fat32LimitResize,
        UnSupportPart,
        Fat32SetVmemory,
        Fat32ExistProcess
    }
}
