namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Module a base-library message is for; numeric on the wire (module_id).
    /// </summary>
    public enum ModuleIdType
    {
        PartitionManager,
        Return,
        SplitPartition,
        MergePartition,
        DeletePartition,
        ClonePartition,
        CloneDisk,
        PARTITIONMGR,
        CheckPartOccupyVmemory,
        PartitionManagerChangeLetter,
        BadSectorScan,
        DiskBadSectorDirectScan,
        CheckCommand,
        RepairUEFIServiceModuleId,
        WindowsPartitionMangerModuleId,
        DiskHealthTest
    }
}
