namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the OEM repair screen starts an operation with: the disk whose OEM partition is
    /// repaired, or none to let the user pick it.
    /// </summary>
    public class RepairOemPointPageSwitchInfo
    {
        public DiskInfo NeedOEMRepairDiskInfo { get; set; }
    }
}
