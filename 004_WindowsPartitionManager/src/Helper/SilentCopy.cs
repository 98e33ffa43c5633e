using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The copy of a running system's partitions, which reads them through volume shadow copies.
    /// </summary>
    public class SilentCopy
    {
        public static SilentCopy Instance { get; } = new SilentCopy();

        /// <summary>
        /// Readies the copy: 1 when it cannot run, because the partition to copy is locked by
        /// BitLocker or the old shadow copies of the source could not be removed; otherwise 0.
        /// </summary>
        public int RunState(DiskInfo source, DiskInfo target, PartitionInfo partition)
        {
            if (partition != null && partition.IsBitLocker)
            {
                Log.LogInstance.Info("Silent copy: partition {0} is locked", partition.Mount_point);
                return 1;
            }
            List<string> partitionIds = source.Partitions.Where(e => !string.IsNullOrEmpty(e.Uuid)).Select(e => e.Uuid).ToList();
            return partitionIds.Count == 0 || NamedPipeClient.Instance.DeleteShadowCopy(partitionIds) ? 0 : 1;
        }
    }
}
