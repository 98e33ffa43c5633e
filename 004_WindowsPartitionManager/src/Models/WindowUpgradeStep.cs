/*
 * Upgrade steps in order: download the config and ESD, convert the ESD to an ISO,
 * Windows11Upgrade, WindowsCrateBoot, then Finish.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowUpgradeStep
    {
        DownloadConfig,
        DownloadEsd,
        ConvertEsdToIso,
        Windows11Upgrade,
        WindowsCrateBoot,
        Finish
    }

}
