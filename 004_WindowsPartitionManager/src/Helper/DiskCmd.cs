/*
 * Holds signed-byte disk command codes valued 0 to 4, with Enum first.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DiskCmd : sbyte
	{
		Enum,
		DiskExist,
		PartitionExist,
		GetPartitionInfo,
		GetPartitionNumber
	}
}
