using System.Linq;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The kinds the partition manager sorts its operations into.
    /// </summary>
    public static class PartitionOperationTypeExtensions
    {
        /// <summary>
        /// The operation is one of these.
        /// </summary>
        public static bool IsOneOf(this PartitionOperationType operation, params PartitionOperationType[] operations)
        {
            return operations.Contains(operation);
        }

        /// <summary>
        /// The operation makes a new partition.
        /// </summary>
        public static bool CreatesPartition(this PartitionOperationType operation)
        {
            return operation.IsOneOf(PartitionOperationType.CreatePartition, PartitionOperationType.PartitionClone);
        }

        /// <summary>
        /// The operation works on the whole disk rather than on a partition.
        /// </summary>
        public static bool WorksOnWholeDisk(this PartitionOperationType operation)
        {
            return operation.IsOneOf(PartitionOperationType.InitializationDisk, PartitionOperationType.ConvertingDiskTypeToGPT, PartitionOperationType.ConvertingDiskTypeToMBR, PartitionOperationType.PartitionCloneWithoutCreatePartition);
        }

        /// <summary>
        /// The operation changes the size of a partition.
        /// </summary>
        public static bool ResizesPartition(this PartitionOperationType operation)
        {
            return operation.IsOneOf(PartitionOperationType.PartEdit, PartitionOperationType.MergeUnallocated, PartitionOperationType.TrimFreeSpace);
        }

        /// <summary>
        /// An operation has been chosen.
        /// </summary>
        public static bool IsChosen(this PartitionOperationType operation)
        {
            return operation != PartitionOperationType.None;
        }
    }
}
