/*
 * Command code for starting a BitLocker unlock; StartBitlockerUnlock is 1.
 */
namespace WindowsPartitionManager.Models
{
	public enum SearchUnLockBitLocker_CmdType
	{
		StartBitlockerUnlock = 1,
	}
}
