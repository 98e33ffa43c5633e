/*
 * Holds negative mode numbers matching the Win32 ENUM_CURRENT_SETTINGS and ENUM_REGISTRY_SETTINGS
 * values passed to EnumDisplaySettings.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DEVMODE_SETTINGS
	{
		ENUM_CURRENT_SETTINGS = -1,
		ENUM_REGISTRY_SETTINGS = -2
	}
}
