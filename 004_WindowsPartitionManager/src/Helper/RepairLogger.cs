using System;
using System.IO;
using System.Linq;
using System.Text;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The log of one lost-partition recovery, written beside the program's logs.
    /// </summary>
    public class RepairLogger
    {
        private readonly StringBuilder _lines = new StringBuilder();

        /// <summary>
        /// The state of the repair: its status, the partitions it kept and the boot configuration.
        /// </summary>
        public void WriteRepairInformation()
        {
            Repair_Impl repair = Repair_Impl.Instance;
            _lines.AppendLine($"{DateTime.Now:s} Status {XmlService.Instance.RepairOrRecoveryStatus}");
            _lines.AppendLine($"Partitions {string.Join(", ", repair.PartitionList_Lang.Select(p => $"{p.Disk_offset}+{p.Actual_size}"))}");
            _lines.AppendLine($"Boot {repair.m_BCD_pwsModuleFilenameToBoot} ({repair.m_BCD_Partitions_dii} partitions)");
        }

        public void WriteRepairSuccessLog(string diskStyle)
        {
            _lines.AppendLine($"{DateTime.Now:s} Repaired {diskStyle}");
        }

        public void FlushLogger()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, "Repair.log"), _lines.ToString());
            _lines.Clear();
        }
    }
}
