using System.Linq;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Measures what converting a disk's partition table involves.
    /// </summary>
    public class DiskIO
    {
        private readonly DiskInfo disk;

        public DiskIO(DiskInfo disk)
        {
            this.disk = disk;
        }

        /// <summary>
        /// GPT to MBR: an MBR holds four primary partitions, so more take the counted kind. MBR to
        /// GPT: logical partitions turn primary, so their number is counted.
        /// </summary>
        public ChartWrapper Measure()
        {
            ChartWrapper report = new ChartWrapper();
            var partitions = this.disk.Partitions.Where(p => p.System_type != FileSystemType.Unallocated).ToList();
            report.DiskIsEmpty = partitions.Count == 0;
            if (this.disk.Dpt_type == PartitionTableType.GPT)
            {
                report.HasTableToConvert = true;
                report.Params = partitions.Count;
                report.Conversion = partitions.Count > 4 ? ConversionType.Convert_GPT_2_MBR_4_Params : ConversionType.Convert_GPT_2_MBR;
            }
            else if (this.disk.Dpt_type == PartitionTableType.MBR)
            {
                report.HasTableToConvert = true;
                report.Params = partitions.Count(p => p.Partition_type.HasFlag(PartitionType.Logical));
                report.Conversion = report.Params > 0 ? ConversionType.Convert_MBR_2_GPT_4_Params : ConversionType.Convert_MBR_2_GPT;
            }
            return report;
        }
    }
}
