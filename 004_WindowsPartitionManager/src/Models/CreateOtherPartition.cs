namespace WindowsPartitionManager.Models {
    /// <summary>
    /// One partition copy: Length bytes read from Source_offset are written at Target_offset.
    /// </summary>
    public class CreateOtherPartition {
        public long Source_offset { get; set; }

        public long Target_offset { get; set; }

        public long Length { get; set; }

        public bool Is_mainpartition { get; set; } = true;

        public bool Health { get; set; } = true;

        public FileSystemType Fs_type { get; set; }

        /// <summary>
        /// The GUIDs of the partitions the copy is made for.
        /// </summary>
        public System.Collections.Generic.List<string> Guids { get; set; } = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The copy is of a partition that starts a system.
        /// </summary>
        public bool IfSystemPartition { get; set; }

        /// <summary>
        /// The partition of the recovered layout the copy goes to.
        /// </summary>
        public PartitionInfo TransedPartition { get; set; }

        /// <summary>
        /// The list as the recovery request carries it: a copy, in source order.
        /// </summary>
        public static System.Collections.Generic.List<CreateOtherPartition> TransCreateOtherPartitionCollections(System.Collections.Generic.List<CreateOtherPartition> partitions)
        {
            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(partitions, p => p.Source_offset));
        }
    }
}
