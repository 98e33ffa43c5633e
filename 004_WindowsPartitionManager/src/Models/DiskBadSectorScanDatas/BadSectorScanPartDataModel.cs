namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// Holds the scan result for one partition. Part_Type is a raw int code, so its meaning depends
    /// on the producer.
    /// </summary>
    public class BadSectorScanPartDataModel
    {
        private int partType;
        private string partMountPoint;
        private int badSectorCount;

        public int Part_Type
        {
            get { return partType; }
            set { partType = value; }
        }

        public string Part_MountPoint
        {
            get { return partMountPoint; }
            set { partMountPoint = value; }
        }

        /// <summary>
        /// The count is a plain int with no lower bound enforced here.
        /// </summary>
        public int BadSector_Count
        {
            get { return badSectorCount; }
            set { badSectorCount = value; }
        }
    }
}
