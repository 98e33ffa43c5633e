using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The operation the partition manager works on and the queue it goes into.
    /// </summary>
    public class PartitionBasicWork
    {
        /// <summary>
        /// The queued operation of the selected partition, else a new one for it of the operation in
        /// progress, asking for the partition's present size.
        /// </summary>
        public PartitionOperation GetOrCreateSelectedOperation()
        {
            PartitionInfo partition = GlobalVariable.CurrentSelectedPartition;
            return GlobalVariable.ApplyPartitionOperateData.FirstOrDefault(op => op.Partition != null && op.Partition == partition)
                ?? new PartitionOperation(GlobalVariable.OperationInProgress)
                {
                    Partition = partition,
                    IndexID = GlobalVariable.CurrentDisk?.Index ?? -1,
                    TotalSize = partition?.Total_size,
                    n9erZqqFGQ = !GlobalVariable.OperationInProgress.ResizesPartition()
                };
        }

        /// <summary>
        /// Queues the operations that are not queued yet.
        /// </summary>
        public void QueueNew(List<PartitionOperation> operations)
        {
            foreach (PartitionOperation operation in operations.Where(op => op != null && !GlobalVariable.ApplyPartitionOperateData.Contains(op)).ToList())
            {
                GlobalVariable.AddApplyPartitionOperate(operation);
            }
        }
    }
}
