/*
 * Names three keyword kinds valued 0 to 2, with None as the zero default.
 */
namespace WindowsPartitionManager.Controls
{
	public enum KeywordType
	{
		None,
		KeywordOne,
		KeywordTwo
	}
}
