/*
 * Holds byte-backed size units where TB is an alias of T, so both are 0 and compare equal.
 */
namespace WindowsPartitionManager.Controls
{
	public enum DigitUnit : byte
	{
		T,
		GB,
		MB,
		MiB,
		GiB,
		TiB,
		TB = T
	}
}
