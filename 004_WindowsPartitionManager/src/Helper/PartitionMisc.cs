using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class PartitionMisc
    {
        /// <summary>
        /// True when the list holds a partition at the same place with the same size; index is its
        /// place in the list.
        /// </summary>
        public static bool CheckPartitionInPartitionList(PartitionInfo partition, BasicPartitionInfo[] partitions, out uint index)
        {
            index = 0;
            for (int i = 0; i < (partitions?.Length ?? 0); i++)
            {
                if (partitions[i].Disk_offset == partition.Disk_offset && partitions[i].Actual_size == partition.Actual_size)
                {
                    index = (uint)i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A warning naming each boot partition the operations remove or write over; false when they
        /// touch none.
        /// </summary>
        public static bool ConstructRepairWarnMsgForOperations(List<DeletePartition> deletePartitions, List<CreateOtherPartition> createOtherPartitions,
            List<CreatePartition> createPartitions, List<DeletePartition> bcdPartitions, out string warnMsg)
        {
            StringBuilder message = new StringBuilder();
            foreach (DeletePartition bcd in bcdPartitions)
            {
                bool deleted = deletePartitions?.Any(d => d.Start_offset == bcd.Start_offset) == true;
                bool copiedOver = createOtherPartitions?.Any(c => c.Guids.Contains(bcd.Guid.ToString())) == true;
                bool createdOver = createPartitions?.Any(c => c.Start_offset <= bcd.Start_offset && bcd.Start_offset < c.Start_offset + c.Offset_length) == true;
                if (deleted || copiedOver || createdOver)
                {
                    message.AppendLine($"{DynamicSet.FindText("rec_tip_sys_partition")}{bcd.Start_offset}");
                }
            }
            warnMsg = message.ToString();
            return message.Length > 0;
        }
    }
}
