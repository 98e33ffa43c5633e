using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The settings and the state the recovery keeps between its screens.
    /// </summary>
    public class XmlService
    {
        public static XmlService Instance { get; } = new XmlService();

        /// <summary>
        /// The partition table a disk gets when it is initialized.
        /// </summary>
        public PartitionTableType PartitionTableSet { get; set; } = PartitionTableType.GPT;

        /// <summary>
        /// The partition tables of the disks recovered to, as MemSetPage.GetDiskStatus gives them.
        /// </summary>
        public int RecoveryDiskType { get; set; }

        /// <summary>
        /// How the last repair or recovery ended, as an error code.
        /// </summary>
        public int RepairOrRecoveryStatus { get; set; }

        /// <summary>
        /// The disk list comes from the list exported before the recovery, not from the disks read now.
        /// </summary>
        public bool IsBackToDiskPartList { get; set; }
    }
}
