using System.Runtime.Serialization;

namespace WindowsPartitionManager.Models
{
    public class NTFSLargeFileInfo : SelectedBindBase
    {
        private string _Source_path;
        private double _Size;
        private int _FileRecord_num;
        private string _Target_path;
        private bool _IsSaved;

        public string Source_path { get => _Source_path; set => _Source_path = value; }
        /// <summary>
        /// Stored as a double, so very large byte counts lose exactness.
        /// </summary>
        public double Size { get => _Size; set => _Size = value; }
        public int FileRecord_num { get => _FileRecord_num; set => _FileRecord_num = value; }
        public string Target_path { get => _Target_path; set => _Target_path = value; }
        /// <summary>
        /// Marked so serialization skips it; after a round trip it reads false whatever it was
        /// before.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSaved { get => _IsSaved; set => _IsSaved = value; }

        /// <summary>
        /// What the conversion dialog shows of the file: its name, its size on the disk, how its
        /// move went and how far it is (percent), and whether it lies in the partition converted.
        /// </summary>
        [IgnoreDataMember]
        public string FileName { get; set; }

        [IgnoreDataMember]
        public double SizeOnDisk { get; set; }

        [IgnoreDataMember]
        public string MoveState { get; set; }

        [IgnoreDataMember]
        public double PERCENT { get; set; }

        [IgnoreDataMember]
        public bool IsInSourcePartition { get; set; }
    }
}
