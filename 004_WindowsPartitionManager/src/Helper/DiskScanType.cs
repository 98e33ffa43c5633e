/*
 * Names four scan types valued 0 to 3, and MAX_SCAN_TYPE at 4 equals their count.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DiskScanType
	{
		FAST_SCAN,
		FORMAT_SCAN,
		DEEP_SCAN,
		COMBINE_SCAN,
		MAX_SCAN_TYPE
	}
}
