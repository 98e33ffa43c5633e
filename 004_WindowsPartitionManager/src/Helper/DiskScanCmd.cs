/*
 * Names scan commands where None is -1 and Start is 1, which leaves 0 unnamed, and Reconnect is 5.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DiskScanCmd
	{
		None = -1,
		Start = 1,
		Pause,
		Resume,
		Stop,
		Reconnect
	}
}
