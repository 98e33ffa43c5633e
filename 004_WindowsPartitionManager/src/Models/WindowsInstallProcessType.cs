/*
 * Windows install pages. WindowsInstallToDisk and InstallProcess are aliases of
 * InstallWinResourceSet (1) and InstallWinExecuting (2).
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsInstallProcessType
    {
        None,//正在执行
        InstallWinResourceSet,//安装Windows资源集
        InstallWinExecuting,//安装Windows执行
        InstallFucIntroductionModel,//安装功能介绍
        WindowsInstallToDisk = InstallWinResourceSet,
        InstallProcess = InstallWinExecuting,
    }

}
