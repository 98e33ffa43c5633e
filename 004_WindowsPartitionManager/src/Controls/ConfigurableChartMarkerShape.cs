/*
 * Names three marker shapes valued 0 to 2, with Circle as the zero default.
 */
namespace WindowsPartitionManager.Controls
{
	public enum ConfigurableChartMarkerShape
	{
		Circle,
		Square,
		Diamond
	}
}
