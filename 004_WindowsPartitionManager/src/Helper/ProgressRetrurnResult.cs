using ProtoBuf;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The progress record the scan process puts at the start of the shared file.
    /// </summary>
    [ProtoContract]
    public class ProgressRetrurnResult
    {
        /// <summary>
        /// Percent done; 100 ends the scan.
        /// </summary>
        [ProtoMember(1)]
        public int FileNameProgress { get; set; }

        [ProtoMember(2)]
        public byte ScannedPartitions { get; set; }

        [ProtoMember(3)]
        public byte TotalScannedPartitions { get; set; }
    }
}
