namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The base library's answer to a partition task: its error code, 0 being success.
    /// </summary>
    public enum FormatErrCode
    {
        BaseLib_OP_Init_OK,
        BaseLib_OP_Format_Failed
    }

    /// <summary>
    /// The base library's error codes a task dialog tells apart.
    /// </summary>
    public enum RetErrCode
    {
        csPartitionExtendedPartitionExists,
        csErrPartModeFormat
    }

    /// <summary>
    /// The base library's modules that report errors.
    /// </summary>
    public enum ErrCodeType
    {
        BaseLib_Module_Partition_Manager
    }
}
