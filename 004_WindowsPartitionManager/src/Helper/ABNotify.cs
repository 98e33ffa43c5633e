/*
 * Names appbar notification codes valued 0 to 3, in the order of the Win32 ABN_ codes.
 */
namespace WindowsPartitionManager.Helper
{
	public enum ABNotify
	{
		ABN_STATECHANGE,
		ABN_POSCHANGED,
		ABN_FULLSCREENAPP,
		ABN_WINDOWARRANGE
	}
}
