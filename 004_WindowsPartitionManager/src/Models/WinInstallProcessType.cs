namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Values follow the task order: subscribe, fetch the ISO, install, then retry.
    /// </summary>
    public enum WinInstallProcessType
    {
        None,
        StartTask,      //开始任务-请求订阅
        StartGetISO,    //开始下载iso
        GetISOSuccess,
        GetISOFailed,
        StartInstall,   //开始安装
        InstallSuccess,
        InstallFailed,
        UserRetry,      //用户点击重新尝试
        RetryFailed,    //重试任务失败
        // The ten steps the deployment process reports while it installs.
        WinInstallProcess1,
        WinInstallProcess2,
        WinInstallProcess3,
        WinInstallProcess4,
        WinInstallProcess5,
        WinInstallProcess6,
        WinInstallProcess7,
        WinInstallProcess8,
        WinInstallProcess9,
        WinInstallProcess10,
    }
}
