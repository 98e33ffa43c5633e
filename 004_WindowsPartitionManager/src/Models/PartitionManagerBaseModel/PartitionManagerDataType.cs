/*
 * Kinds of partition-manager data: none, finish, or progress data.
 */
namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum PartitionManagerDataType
    {
        None,
        Finish,
        ProgressData,
    }
}
