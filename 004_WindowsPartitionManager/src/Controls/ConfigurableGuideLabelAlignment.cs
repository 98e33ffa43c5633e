/*
 * Names four guide label alignments valued 0 to 3, with Start as the zero default.
 */
namespace WindowsPartitionManager.Controls
{
	public enum ConfigurableGuideLabelAlignment
	{
		Start,
		Center,
		End,
		Bottom
	}
}
