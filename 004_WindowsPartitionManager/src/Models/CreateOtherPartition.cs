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
    }
}
