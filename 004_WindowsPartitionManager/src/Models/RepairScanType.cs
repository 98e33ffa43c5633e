/*
 * States of a repair scan, plus the full-scan and recovery-partition modes; None is 0.
 */
namespace WindowsPartitionManager.Models
{
    public enum RepairScanType
    {
        None,
        Scaning,
        Stop,
        ScanSuccess,
        ScanFailed,
        FullScan,
        RecoveryPartition,

    }
}
