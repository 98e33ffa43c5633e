namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A partition the recovery may remove: where its data lies and what it holds.
    /// </summary>
    public class DeletePartitionInfo_lang
    {
        public long startingOffset { get; set; }

        public long validDataSize { get; set; }

        public PartitionInfoType partitionInfoType { get; set; }
    }
}
