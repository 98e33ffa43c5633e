namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Messages the pages and their helper processes send one another.
    /// </summary>
    public enum MsgType
    {
        MT_WARN_OK,
        Error,
        Confirm,
        ExitAccount,
        CloneDataFail,
        BackMainPageFromCloneTargetPage,
        BackMainPageFromCloneView,
        ExitCloneInConnection,
        GetWindowsInfo,
        BackupToImpart,
        RestoreSystemBackup,
        CLONE_VIDEO,
        MBRDiskOnlyOne,
        StartSelectSourcePartition,
        CloneDataSuccess,
        IsAppleSys,
        BackMainPageFromDiskChoiceDynamicSpace,
        UpdateUIThread,
        CloneDataCliked,
        GPTSourceDiskContainsMBRPartition,
        StopCloneData,
        CloneDataAccountFail,
        BackFromExitAccoutPage,
        GetBackupWindowsInfo,
        Warn,
        MsgPipeRequestHeartBeatStatus,
        MsgWPEStartRequestReportWpeVolumeInfo,
        MsgWPEStartRequestWimFile,
        MsgWPEStartRequestHardInfo,
        MsgWPEProgressInfo,
        MsgWPEProgressInfoAbout,
        RE_TRY_MSG,
        CANCEL_MSG
    }
}
