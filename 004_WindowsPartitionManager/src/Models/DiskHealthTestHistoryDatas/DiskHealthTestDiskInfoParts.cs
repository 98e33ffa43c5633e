namespace WindowsPartitionManager.Models.DiskHealthTestHistoryDatas
{
    /// <summary>
    /// The disk a history entry belongs to. Entries of one disk are grouped by its number, model
    /// and serial, so two of these are equal when those three are.
    /// </summary>
    public class DiskHealthTestDiskInfoGroupModel
    {
        public int IndexOnPhysical { get; set; }

        public string Model { get; set; }

        public string LabelName { get; set; }

        public int DiskHealthStatus { get; set; }

        public int ModelId { get; set; }

        public int HardwareTemperature { get; set; }

        public override bool Equals(object obj)
        {
            return obj is DiskHealthTestDiskInfoGroupModel other && other.IndexOnPhysical == IndexOnPhysical
                && other.Model == Model && other.LabelName == LabelName;
        }

        public override int GetHashCode()
        {
            return (IndexOnPhysical, Model, LabelName).GetHashCode();
        }
    }

    /// <summary>
    /// The tested partition of a history entry and the disk details shown with it.
    /// </summary>
    public class DiskHealthTestDiskInfoPartitionModel
    {
        public string Label { get; set; }

        public string DriveLetterOrIndexOnDisk { get; set; }

        public string FileSystem { get; set; }

        public InterfaceType Interface { get; set; }

        public DiskMediaType MediaType { get; set; }

        public double Capacity { get; set; }

        public int HealthStatus { get; set; }
    }

    /// <summary>
    /// The results of a history entry: speeds in MB/s, their bar lengths (0 to 100), the progress
    /// reached in percent and when the test ended.
    /// </summary>
    public class DiskHealthTestInfoModel
    {
        public double AverageSpeed { get; set; }

        public double MaxSpeed { get; set; }

        public double MinSpeed { get; set; }

        public double Progress { get; set; }

        public string ExecuteTime { get; set; }

        public double AverageSpeedBar { get; set; }

        public double MaxSpeedBar { get; set; }
    }
}
