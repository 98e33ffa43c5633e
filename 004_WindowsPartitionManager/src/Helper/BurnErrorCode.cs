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
		FirmwareError,
		ISO_FILE_NOT_FOUND,
		UNDEFINED_ERROR,
		USB_FILE_COPY_FAILED,
		/// <summary>
		/// The name the burn code uses for Formatfail.
		/// </summary>
		MEDIA_FORMAT_FAIL = Formatfail
	}
}
