namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One partition image of a backup that a restore can write back: where the image lies, which
    /// disk and partition it was taken from, and the disk it is to be restored to.
    /// </summary>
    public class BackUpImageInfo
    {
        public int DiskID { get; set; }

        public int TargetDiskID { get; set; }

        public int RestoreTargetDiskNumberSet { get; set; }

        public string PartitionDesc { get; set; }

        public string PartitionGUID { get; set; }

        public string ImageFileName { get; set; }

        public string ImageFileFullPath { get; set; }

        public string Text_PartitionTableType { get; set; }
    }
}
