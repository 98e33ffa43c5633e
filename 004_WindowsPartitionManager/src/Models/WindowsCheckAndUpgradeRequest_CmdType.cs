/*
 * Check-and-upgrade command codes: 1 gets the Windows data info, 2 runs the upgrade.
 */
namespace WindowsPartitionManager.Models
{
	public enum WindowsCheckAndUpgradeRequest_CmdType
	{
		GetWindowsDataInfo = 1,
		ExecuteWindowsUpgrade = 2,
	}
}
