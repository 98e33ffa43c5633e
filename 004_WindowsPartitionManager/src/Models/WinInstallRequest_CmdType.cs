/*
 * Windows install command codes: 1 gets the ISO version list, 2 starts a WinToGo install, 3
 * selects the download path.
 */
namespace WindowsPartitionManager.Models
{
	public enum WinInstallRequest_CmdType
	{
		GetIsoVerisonList = 1,
		StartWinToGoInstall = 2,
		SelectDownloadPath = 3,
	}
}
