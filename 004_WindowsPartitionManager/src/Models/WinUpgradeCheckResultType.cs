/*
 * Results of an upgrade check: supported, not supported, bypassed support, or disk already
 * converted.
 */
namespace WindowsPartitionManager.Models
{
    public enum WinUpgradeCheckResultType
    {
        Support,
        NotSupport,
        ByPassedSupport,
        DiskHaveConvert,
    }
}
