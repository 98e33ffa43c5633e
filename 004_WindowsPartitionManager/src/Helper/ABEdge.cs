/*
 * Names screen edges valued 0 to 3, in the same order as the Win32 ABE_ appbar edge constants.
 */
namespace WindowsPartitionManager.Helper
{
	public enum ABEdge
	{
		ABE_LEFT,
		ABE_TOP,
		ABE_RIGHT,
		ABE_BOTTOM
	}
}
