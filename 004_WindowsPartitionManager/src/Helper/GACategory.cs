using Microsoft.Win32;
using System.Windows.Forms;

namespace WindowsPartitionManager.Helper {
    /// <summary>
    /// GA事件分类常量
    /// </summary>
    public enum GACategory : byte
    {
        /// <summary> 崩溃 </summary>
        Crash = 0,
        /// <summary> 崩溃率 </summary>
        CrashRate = 1,
        /// <summary> 用户首次使用 </summary>
        IsItTheFirstTime = 2,
        /// <summary> PC基本信息 </summary>
        PCInfo = 3,
        /// <summary> 硬盘详情 </summary>
        DiskInfo = 4,
        /// <summary> 用户购买的授权 </summary>
        BuyFrom = 5,
        /// <summary> 功能点击事件 </summary>
        FunctionClick = 6,
        /// <summary> "系统迁移"功能事件 </summary>
        SystemMigrate = 7,
        /// <summary> 用户最常使用的功能，用于产品分析 </summary>
        UserData = 8,
        /// <summary> 磁盘管理工具相关事件 </summary>
        PartitionManager = 9,
        /// <summary> "分区管理"功能事件 </summary>
        PartitionManage = 10,
        /// <summary>  用户分区管理相关数据，用于产品分析 </summary>
        PmanagerUserData = 11,
        /// <summary> 用户的操作流程数据， 用于产品分析 </summary>
        UserOperation = 12,
        /// <summary> 功能执行结果统计 </summary>
        ExeResult = 13,

        /// <summary> 克隆系统盘 </summary>
        CloneOSDisk = 14,
        /// <summary> 克隆数据盘 </summary>
        CloneDataDisk = 15,
        /// <summary> 克隆分区 </summary>
        ClonePartition = 16,
        /// <summary> 磁盘克隆向导主界面 </summary>
        MainPage = 17,
        /// <summary>磁盘克隆向导转换磁盘数 </summary>
        CovertDisk = 18,
        /// <summary>磁盘克隆向导创建PE数 </summary>
        CreatePE = 19,
        /// <summary> 分区恢复 </summary>
        PartitionM = 20,
        /// <summary> 磁盘复原 </summary>
        PartitionRec = 21,
        /// <summary> 磁盘修复 </summary>
        PartitionRepair = 22,
        /// <summary> 磁盘引导修复 </summary>
        BootRepair = 23,
        /// <summary> 是否原厂系统 </summary>
        Native = 24,
        /// <summary> 只是否uefi3.2 gpt4kb分区 </summary>
        Disk = 25,
        /// <summary> 磁盘健康度 </summary>
        Healthy = 26,
        /// <summary> 点击升级按钮数 </summary> 
        RegistTip = 27,
        /// <summary> 磁盘克隆向导创建PE数 </summary>
        ClickPE = 28,
        /// <summary> 原因统计 </summary>
        CauseLose = 29,
        /// <summary> 原因统计 </summary>
        SwitchNF = 30,
        /// <summary> 原因统计 </summary>
        SwitchFN = 31,
        /// <summary> 彻底抹除功能事件 </summary>
        Eraser = 32,
        /// <summary> 扩张移动事件 </summary>
        ResizeAndMove = 33,
        /// <summary> 推荐事件 </summary>
        Recommend = 34,
        /// <summary> Windows功能组合事件 </summary>
        WinFunction = 35,
        /// <summary> Windows11升级确认次数记录 </summary>
        UpWin11 = 36,
        /// <summary> 续费更新弹窗 </summary>
        Renewal_Update_Popup = 37,
        /// <summary> 磁盘未初始化弹窗 </summary>
        DiskNull_PopUp = 38,
        /// <summary> 磁盘健康度推送次数 </summary>
        Healthy_PopUp = 39,
        /// <summary> 可用空间不足推送次数 </summary>
        Space_PopUp = 40,
        /// <summary> 数据备份 备份功能共用 </summary>
        CommenOfBackup = 41,
        /// <summary> 数据备份 管理备份 </summary>
        ManageBackup = 42,
        /// <summary> 数据备份 备份前 </summary>
        BeforeBackup = 43,
        /// <summary> 数据备份 备份信息 </summary>
        BackupInformation = 44,
        /// <summary> 数据恢复 恢复流程 </summary>
        RestoreProcess = 45,
        /// <summary> 数据备份 从转ddig转化 </summary>
        Refer4ddig = 46,
        /// <summary> 统计恢复数据 </summary>
        UpRecoveryData = 47,
        /// <summary> 进入限时优惠页面 </summary>
        DiscountPage = 48,
        /// <summary> 功能 未启用部分点击事件，供维护统计 </summary>
        FuncClick = 49,
        /// <summary> 应用程序转移 </summary>
        AppMove = 50,
        /// <summary> 隐藏测试，用户定向数据 </summary>
        HideTest = 51,
        /// <summary> 扩张移动功能 </summary>
        NewResize = 52,
        /// <summary> 购买红联/磁盘健康卡弹窗 </summary>
        BuyResize = 53,
        /// <summary> 万能镜像功能事件 </summary>
        Wintogo = 54,
        /// <summary> Bitlocker解锁功能 </summary>
        BitlockerRemover = 55,
        /// <summary> 垃圾清理功能事件 </summary>
        WindowsCleanup = 56,
        /// <summary> 主题色切换事件 </summary>
        ThemeColor = 57,
        /// <summary> 购买红联/磁盘健康卡弹窗-切换主题 </summary>
        BuyFrom_ColorTheme = 58,
        /// <summary> juhe弹窗-关于我们-切换主题 </summary>
        AboutMX = 59,
        /// <summary> 修复菜单内的修复恢复分区的栏位 </summary>
        Repair_RecoveryPartition = 60,

        /// <summary> 提升性能 </summary>
        PromoteResize = 61
    }
}
