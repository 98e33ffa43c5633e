/*
 * Declares an internal status whose only member is Failed at 1, so the value 0 names no member.
 */
namespace WindowsPartitionManager
{
	internal enum OperationStatus
	{
		Failed = 1
	}
}
