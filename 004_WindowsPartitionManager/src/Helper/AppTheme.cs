/*
 * Names two themes where Default is an alias of Light, so both are 0.
 */
namespace WindowsPartitionManager.Helper
{
	public enum AppTheme
	{
		Light,
		Dark,
		Default = Light
	}
}
