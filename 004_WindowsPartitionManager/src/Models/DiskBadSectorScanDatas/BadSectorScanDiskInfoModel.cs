/*
 * Describes the target of one bad-sector scan: a disk with its name and total size, and a
 * partition on it given by mount point, name and size, with Is_AllPart and IsAllOption kept as
 * flags beside them. Each property only reads or writes its own field.
 */
using System.Runtime.Serialization;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.DiskBadSectorScanDatas
{
    /// <summary>
    /// Although the class derives from BindBase, each setter here only assigns its backing field
    /// and calls nothing else.
    /// </summary>
    public class BadSectorScanDiskInfoModel : BindBase
    {
        private string dataId;
        private string diskName;
        private double totalSize;
        private bool isAllPart;
        private string mountPoint;
        private string partName;
        private double partSize;
        private bool isAllOption;

        public string Data_Id
        {
            get { return dataId; }
            set { dataId = value; }
        }

        public string Disk_Name
        {
            get { return diskName; }
            set { diskName = value; }
        }

        public double Total_Size
        {
            get { return totalSize; }
            set { totalSize = value; }
        }

        public bool Is_AllPart
        {
            get { return isAllPart; }
            set { isAllPart = value; }
        }

        public string Mount_Point
        {
            get { return mountPoint; }
            set { mountPoint = value; }
        }

        public string Part_Name
        {
            get { return partName; }
            set { partName = value; }
        }

        public double Part_Size
        {
            get { return partSize; }
            set { partSize = value; }
        }

        /// <summary>
        /// IgnoreDataMember keeps IsAllOption out of the output of serializers that honour the
        /// attribute, so it is not written with the other fields.
        /// </summary>
        [IgnoreDataMember]
        public bool IsAllOption
        {
            get { return isAllOption; }
            set { isAllOption = value; }
        }

        /// <summary>
        /// Number of the scanned disk and when the scan was made.
        /// </summary>
        public int DiskID { get; set; }

        public System.DateTime ScanDate { get; set; }
    }
}
