/*
 * Names four resize boundary kinds valued 0 to 3, with None as the zero default.
 */
namespace WindowsPartitionManager.Controls
{
	public enum ResizeBoundaryKind
	{
		None,
		LeftUnavailable,
		RightUnavailable,
		Minimum
	}
}
