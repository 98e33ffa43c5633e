/*
 * Holds power-of-two file kinds, so photo | video is 3, and SCAN_FILE_ALL sets all sixteen low
 * bits.
 */
namespace WindowsPartitionManager.Helper
{
	public enum DiskFileType
	{
		SCAN_FILE_PHOTO = 1,
		SCAN_FILE_VIDEO = 2,
		SCAN_FILE_AUDIO = 4,
		SCAN_FILE_DOCUMENT = 8,
		SCAN_FILE_SYSTEM = 0x10,
		SCAN_FILE_OTHER = 0x1000,
		SCAN_FILE_ALL = 0xFFFF
	}
}
