/*
 * Target type for a partition conversion: Primary is 1 and Logical is 2.
 */
namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum PartitionManagerConvertTargetPartType
    {
        Primary = 1,
        Logical,
    }
}
