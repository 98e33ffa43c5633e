/*
 * Names disk risk tip views valued 0 to 14 in declaration order, and None sits at 6, so an unset
 * field reads EmptyDiskToClone rather than None.
 */
namespace WindowsPartitionManager.Dialogs
{
	public enum DiskRiskTipViewType
	{
		EmptyDiskToClone,
		EmptyDiskToMigrate,
		DiskHealthyTip,
		DiskHealthyDetail,
		OverLimitDiskTip,
		OverLimitDiskDetail,
		None,
		OverLimitNext,
		OverLimitDiskOk,
		OverLimitDisk,
		DiskHealthy,
		DiskToClone,
		MigrateOS,
		IsOk,
		MoreNumberIsOk
	}
}
