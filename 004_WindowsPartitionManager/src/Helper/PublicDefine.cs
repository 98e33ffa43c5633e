using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The settings of the running partition work.
    /// </summary>
    public static class PublicDefine
    {
        public static PatitionDefine CurrPatitionDefine { get; } = new PatitionDefine();
    }

    /// <summary>
    /// The settings and the last readings of one partition work.
    /// </summary>
    public class PatitionDefine
    {
        /// <summary>
        /// Mbr when the system disk has an MBR partition table.
        /// </summary>
        public MbrInitFlag MbrInitFlag => App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Is_system_disk)?.Dpt_type == PartitionTableType.MBR ? MbrInitFlag.Mbr : MbrInitFlag.NonMbr;

        /// <summary>
        /// The repair's log is copied beside the program's.
        /// </summary>
        public bool isCopyLog { get; set; }

        /// <summary>
        /// A boot repair may run while a PE boot task is set up, without asking first.
        /// </summary>
        public bool isBootPETaskCanFl { get; set; }

        /// <summary>
        /// The root of the running system's drive.
        /// </summary>
        public string SysDriver => CommDefine.SysDriver;

        /// <summary>
        /// The free bytes last seen on the system drive.
        /// </summary>
        public long FreeSpace { get; set; }
    }
}
