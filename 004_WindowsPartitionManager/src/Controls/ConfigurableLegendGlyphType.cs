/*
 * Names three legend glyph kinds valued 0 to 2, with SolidLine as the zero default.
 */
namespace WindowsPartitionManager.Controls
{
	public enum ConfigurableLegendGlyphType
	{
		SolidLine,
		DashedLine,
		FillBlock
	}
}
