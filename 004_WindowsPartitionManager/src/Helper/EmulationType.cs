/*
 * Names boot emulation types valued 0 to 4, with EmulationNone as the zero default.
 */
namespace WindowsPartitionManager.Helper
{
	public enum EmulationType
	{
		EmulationNone,
		Emulation12MFloppy,
		Emulation144MFloppy,
		Emulation288MFloppy,
		EmulationHardDisk
	}
}
