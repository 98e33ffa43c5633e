/*
 * Names BitLocker states starting at Unknown = -1, so NotProtected is 0 and WrongPassword is 8,
 * and an unset field reads NotProtected rather than Unknown.
 */
namespace WindowsPartitionManager.Helper
{
	public enum BitLockerVolumeStatus
	{
		Unknown = -1,
		NotProtected,
		Locked,
		Unlocked,
		EncryptionInProgress,
		DecryptionInProgress,
		EncryptionPaused,
		DecryptionPaused,
		FullyEncrypted,
		WrongPassword
	}
}
