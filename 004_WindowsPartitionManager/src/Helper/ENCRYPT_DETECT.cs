/*
 * ED_UNKNOWN is -1, the two ISO results are 0 and 1, and ED_MAX is 2, their count.
 */
namespace WindowsPartitionManager.Helper
{
	public enum ENCRYPT_DETECT
	{
		ED_UNKNOWN = -1,
		ED_UNENCRYPT_ISO,
		ED_ENCRYPT_ISO,
		ED_MAX
	}
}
