/*
 * Carries a partition recovery from a source disk to a target disk: the partitions to delete and
 * those to create there.
 */
using System.Collections.Generic;

namespace WindowsPartitionManager.Models {
    public class PartRecoveryPipeMsgRepairtoOtherReceiveInfo {
        public string Source_disk_id { get; set; }

        public string Target_disk_id { get; set; }

        public PartitionTableType Source_pt_type { get; set; }

        public List<DeletePartition> Delete_partitions { get; set; }

        public List<CreateOtherPartition> Create_partitions { get; set; }
    }
}
