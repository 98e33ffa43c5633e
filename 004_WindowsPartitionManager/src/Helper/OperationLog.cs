using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// One entry of the operation log: what was done, to which partition and from where.
    /// </summary>
    public class OperationLog
    {
        public OperationLog(OperateType operateType, string describe, string source)
        {
            this.OperateType = operateType;
            this.DescribeEN = describe;
            this.Source = source;
        }

        public OperationLog(PartitionInfo partition, OperateType operateType, string describe)
            : this(operateType, describe, partition?.Mount_point ?? partition?.Uuid)
        {
        }

        public OperateType OperateType { get; }

        public string DescribeEN { get; set; }

        public string Source { get; }

        /// <summary>
        /// Keeps the entry in the operation log file.
        /// </summary>
        public static void BackupOperationLog(OperationLog log)
        {
            LogFileUtils.OutputOperationLog(log, "Backup");
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
