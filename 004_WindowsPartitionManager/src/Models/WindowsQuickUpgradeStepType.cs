/*
 * States of a quick Windows upgrade. Download, install and ESD-to-ISO conversion each have an
 * in-progress, success and failure state. These are followed by the component, Windows update
 * preparation and plan-switching states; None is 0.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsQuickUpgradeStepType
    {
        None,
        Downloading,
        DownloadSuccess,
        DownladFailed,
        Installing,
        InstallSuccess,
        InstallFailed,
        ESDToISOConverting,
        ESDToISOConvertSuccess,
        ESDToISOConvertFailed,
        InstallComponentsCompleted, // 安装更新组件完成
        PreparingWindowsUpdate,     // 准备windows更新中
        WindowsUpdatePrepared,      // 准备windows更新完成
        WindowsUpdatePrepareFailed, // 准备windows更新失败
        SwitchingUpgradePlan,       // 正在切换升级方案
    }
}
