namespace WindowsPartitionManager.Helper
{
	/// <summary>
	/// STEP_UNKNOWN is 0 and covers an unset step.
	/// </summary>
	public enum CloneStep
	{
		STEP_UNKNOWN,
		SHADOWCREATE,
		SHADOWSUCCESS,
		SHADOWFAIL,
		/// <summary>
		/// The steps of a disk clone as the clone pages show them.
		/// </summary>
		COPYING_DATA,
		COPY_FINISHED,
		REPARING_BOOT,
		REPAIR_BOOT_SUCCESS,
		REPAIR_BOOT_FAIL,
		MSG_TIP_SUCCESS,
		MSG_TIP_TOSUCCESS,
		MSG_TIP_FAIL,
		CANCELING,
		Clone_End,
		/// <summary>
		/// Other names the clone pages use for the steps above.
		/// </summary>
		NONE = STEP_UNKNOWN,
		Cloning = COPYING_DATA,
		COMPLETE = COPY_FINISHED,
		RepairBootIng = REPARING_BOOT,
		RepairBootComplete = REPAIR_BOOT_SUCCESS,
		RepairBootError = REPAIR_BOOT_FAIL,
		IsCancel = CANCELING
	}
}
