namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The choice made in the cleanup guide: clean the system disk, and also extend its partition.
    /// </summary>
    public class TipsMessage
    {
        public bool AutoClean { get; set; }

        public bool ExpPart { get; set; }
    }
}
