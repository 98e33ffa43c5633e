/*
 * Garbage-clean command codes 1 to 4: scan, clean, check the clean process state, and the shutdown
 * query.
 */
namespace WindowsPartitionManager.Models
{
	public enum WindowsGarbageCleanRequest_CmdType
	{
		WindowsGarbageScan = 1,
		WindowsGarbageClean = 2,
		CheckCleanProcessState = 3,
		IsShutDownCleanProcess = 4,
	}
}
