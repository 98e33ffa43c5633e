/*
 * Backs a dialog that lists backup log entries. The constructor has the log manager reread its
 * file, flattens every record's entries into one list sorted by operate time, and splits that list
 * into success and non-success lists. BackupTasks is the same collection object the task manager
 * holds, so a change made through either reference shows in both. A dropped path reaches the
 * driver form through the drop command.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace WindowsPartitionManager.Dialogs
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using WindowsPartitionManager.Models;
    using WindowsPartitionManager.ViewModels;

    /// <summary>
    /// 备份操作日志管理.
    /// </summary>
    public class BackupLogManagerVM : PageVMBase
    {
        /// <summary>
        /// 获取运行鼠标拖入并执行此命令
        /// </summary>
        public TS.MvvmLight.Command.DelegateCommand<string> ExcuteDropTargetPathCommand
        {
            // Get-only; it is set once in the constructor for the view to bind to.
            get;
        }

        /// <summary>
        /// 备份操作日志;
        /// </summary>
        public ObservableCollection<OperateTypeInfo> BackupLogs { get; set; } = new ObservableCollection<OperateTypeInfo>();
        /// <summary>
        /// 备份成功日志;
        /// </summary>
        public ObservableCollection<OperateTypeInfo> SuccBackupLogs { get; set; } = new ObservableCollection<OperateTypeInfo>();
        /// <summary>
        /// 备份失败日志;
        /// </summary>
        public ObservableCollection<OperateTypeInfo> FailBackupLogs { get; set; } = new ObservableCollection<OperateTypeInfo>();

        /// <summary>
        /// 备份数据;
        /// </summary>
        public ObservableCollection<BackupTaskData> BackupTasks { get; set; } = Managers.BackupTaskManager.Instance.BackupTasks;
        /// <summary>
        /// 自定义分区快捷按钮备份数据
        /// </summary>
        public ObservableCollection<BackupTaskData> CustomBackupTasks { get; set; } = new ObservableCollection<BackupTaskData>();

        /// <summary>
        /// 当前备份任务;
        /// </summary>
        public BackupTaskData BackupTask { get; set; }

        /// <summary>
        /// Target of the drop command; the string it receives is passed on unchanged to the driver
        /// form's BackupLog.
        /// </summary>
        private void ExcuteDropTargetPath(string e)
        {
            App.DriverForm.BackupLog(e);
        }

        /// <summary>
        /// 构造函数 .
        /// </summary>
        public BackupLogManagerVM() : base()
        {
            // The lists are built from the log of the backup folder as it stands now; later entries
            // show the next time the dialog opens.
            this.ExcuteDropTargetPathCommand = new TS.MvvmLight.Command.DelegateCommand<string>(this.ExcuteDropTargetPath);
            //载入日志;
            Managers.BackUpLogManager.Instance.ReadBackupLogsFromFile();
            // An entry whose OperateDetailInfo is null gets a null sort key, which the default
            // ordering places before all timed entries.
            this.BackupLogs = Managers.BackUpLogManager.Instance.BackupLogs.SelectMany(e => e.OperateTypeInfos).OrderBy(e => e.OperateDetailInfo?.Operate_Time).ToObservableCollection();
            this.SuccBackupLogs = this.BackupLogs.Where(e => e.OperateLog_Type == OperateLogType.OpreateSuccess).OrderBy(e => e.OperateDetailInfo?.Operate_Time).ToObservableCollection();
            // Every type other than OpreateSuccess lands here, so each entry appears in exactly
            // one of the two filtered lists.
            this.FailBackupLogs = this.BackupLogs.Where(e => e.OperateLog_Type != OperateLogType.OpreateSuccess).OrderBy(e => e.OperateDetailInfo?.Operate_Time).ToObservableCollection();
        }

        private bool IsBackupTaskOperationDocumentAvailable(BackupTaskOperateDocuments e)
        {
            return true;
        }
    }
}
