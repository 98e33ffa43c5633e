namespace WindowsPartitionManager.Helper
{
	/// <summary>
	/// Byte-backed values start at 200 and run to 216; adding past 255 overflows the type.
	/// </summary>
	public enum CollectType : byte
	{
		DiskInfoIsNull = 200,
		NoSystemPartition,
		BugSplatUp,
		RepairPartFailed,
		DiskCloneFailed,
		SystemMigFailed,
		SlowScanning,
		SlowScanningWithoutBackup,
		QuickScanning,
		QuickScanningWithoutBackup,
		SearchResume,
		SearchTooFewResume,
		ResumeFile,
		Backup,
		Formatting,
		FileFiltering,
		BasicInfoCollection
	}
}
