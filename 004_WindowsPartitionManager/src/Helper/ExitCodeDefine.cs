namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// How a base-library call ended; Undefine asks for the core recovery.
    /// </summary>
    public enum ExitCodeDefine
    {
        Success = 0,
        Undefine,
        CheckBaseLibraryFailed,
        SendMsgFailed
    }
}
