/*
 * Views of a partition operation, from operate and confirm to executing, success or failure.
 */
namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum PartitionManagerViewType
    {
        Operate,
        Confirm,
        Excuting,
        Success,
        Failed
    }
}
