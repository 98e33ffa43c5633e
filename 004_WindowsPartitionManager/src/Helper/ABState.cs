/*
 * Names appbar states where ABS_AUTOHIDEANDONTOP is 3, the bits of AUTOHIDE (1) and ALWAYSONTOP
 * (2) combined.
 */
namespace WindowsPartitionManager.Helper
{
	public enum ABState
	{
		ABS_MANUAL,
		ABS_AUTOHIDE,
		ABS_ALWAYSONTOP,
		ABS_AUTOHIDEANDONTOP
	}
}
