/*
 * Names scan data kinds numbered from 1, so the value 0 names no member.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DiskDataType
	{
		SCAN_DELETE_DATA = 1,
		SCAN_EXIST_DATA,
		SCAN_ALL_DATA
	}
}
