/*
 * Names two data units, with Cluster at 0 as the default and Sector at 1.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DataType
	{
		Cluster,
		Sector
	}
}
