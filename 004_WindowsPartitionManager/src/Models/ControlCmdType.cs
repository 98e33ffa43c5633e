namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Command of a base-library message; numeric on the wire (control_cmd).
    /// </summary>
    public enum ControlCmdType
    {
        ContextMenu,
        Operate,
        OperateResult,
        BaseLib_Partition_Manage_Task,
        Destroy,
        CmdRecoverDrive,
        CmdMergeDrive,
        RebootNow,
        REPAIRANDOPT,
        GetDiskList,
        PauseBadSectorScan,
        ResumeBadSectorScan,
        StopBadSectorScan,
        ReStartBadSectorScan,
        TestDiskLifetime,
        CheckCommand,
        StartDiskHealthTest,
        StopDiskHealthTest
    }
}
