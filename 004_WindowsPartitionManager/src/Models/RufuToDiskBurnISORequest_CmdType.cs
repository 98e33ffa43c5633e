/*
 * Command code for burning an ISO to a disk; StartDiskBurn is 2.
 */
namespace WindowsPartitionManager.Models
{
	public enum RufuToDiskBurnISORequest_CmdType
	{
		StartDiskBurn = 2,
	}
}
