/*
 * Holds signed-byte device kinds valued 0 to 2, with ENUM_DEV_UNKNOWN as the default.
 */
namespace WindowsPartitionManager.Helper
{
	public enum EnumDeviceType : sbyte
	{
		ENUM_DEV_UNKNOWN,
		ENUM_DEV_DISK_PART,
		ENUM_DEV_VOLUME
	}
}
