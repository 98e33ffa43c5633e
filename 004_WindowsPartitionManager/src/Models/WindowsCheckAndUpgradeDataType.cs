/*
 * Kinds of check-and-upgrade data, numbered 1 to 3: upgrade data, environment data, and stop data.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsCheckAndUpgradeDataType
    {
        WindowsUpgradeData = 1,
        GetWindowsEnvData,
        WindowsUpgradeStopData,
    }
}
