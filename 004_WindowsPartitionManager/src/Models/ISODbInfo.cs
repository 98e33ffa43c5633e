namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How a PE image is kept in the list of images.
    /// </summary>
    public class ISODbInfo
    {
        public string UUID { get; set; }

        public PELockType IsLock { get; set; }

        public AddLocalType IsAddLocal { get; set; }

        public DownLoadLocationType LocationType { get; set; }
    }
}
