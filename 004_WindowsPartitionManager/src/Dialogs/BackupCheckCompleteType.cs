/*
 * Names five backup check states valued 0 to 4, with None as the zero default.
 */
namespace WindowsPartitionManager.Dialogs
{
	public enum BackupCheckCompleteType
	{
		None,
		BackupChecking,
		BackupCheckSuccess,
		BackupCheckSelfFailed,
		BackupCheckDependFailed
	}
}
