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
		SHADOWFAIL
	}
}
