namespace WindowsPartitionManager.Helper
{
	/// <summary>
	/// Burnsuccess is 0, so a default value reads as success.
	/// </summary>
	public enum BurnErrorCode
	{
		Burnsuccess,
		Formatfail,
		Unzipfail,
		FirmwareError
	}
}
