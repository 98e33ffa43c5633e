/*
 * Names dock positions where None is 0, so each screen edge is one above its ABEdge value, for
 * example ScreenTop 2 against ABE_TOP 1.
 */
namespace WindowsPartitionManager.Helper
{
	public enum AppBarDockStyle
	{
		None,
		ScreenLeft,
		ScreenTop,
		ScreenRight,
		ScreenBottom
	}
}
