using System;
using System.Windows;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Language;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.UserControls;
using TS.MvvmLight.Command;
using System.Timers;

namespace WindowsPartitionManager.ViewModels
{
    public class BackupSystemPageVM : BackupPageVMBase
    {

        /// <summary>
        /// SystemDiskInfo
        /// </summary>
        public BackDiskInfo SystemDiskInfo { get; set; }

        public bool IsCheckSystemPartition { get; set; } = true;

        public bool IsNotBackingUp { get; set; } = true;

        public SystemDiskBackupViewType ViewType { get; set; }

        public BackupWorkFlowType WorkFlowType { get; set; }

        /// <summary>
        /// 当前系统正在使用windows系统的版本信息
        /// </summary>
        public string WindowsVersion { get; set; }

        /// <summary>
        /// 备份已使用的字节大小
        /// </summary>
        public long BackupHaveSize { get; set; } = 0;

        public string Task_Guid { get; set; }

        public BackupTaskData BackupTask { get; set; }

        public string TargetPathName { get; set; }

        public string TargetPath { get; set; }

        public string DafaultPath { get; set; }

        public PartitionInfo TargetPartInfo { get; set; }

        public bool IsUseDefaultPath { get; set; } = true;

        public bool IsNormalEnter { get; set; } = true;

        public double Progress { get; set; } = 0;

        public bool IsShowProgress { get; set; } = true;

        public long BackUp_CopySize { get; set; } = 0;

        public long BackUp_TotalSize { get; set; } = 0;

        public TimeSpan ConsumedTime { get; set; }

        public ErrorCode Fail_Result { get; set; }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand, so a binding never shares
        /// one instance with another read.
        /// </summary>
        public DelegateCommand ExecuteBack  => new DelegateCommand(() =>
        {
            // Settings are saved before leaving so the page's choices persist when the main page
            // is shown.
            SaveBackupSettings();
            ShowMainPage();
        });

        public DelegateCommand ExecuteGoto => new DelegateCommand(() =>
        {
            // Settings must be saved before navigating and starting, so the task starts from the
            // current choices.
            SaveBackupSettings();

            // 切换到备份进度页
            NavigateToBackupProgressPage();

            // 执行逻辑
            StartBackupTask();
        });

        public DelegateCommand ExecuteBackupSettingsCommand => new DelegateCommand(() =>
        {
            SaveBackupSettings();

            NavigateToBackupSettingsPage();
        });

        public DelegateCommand ExcuteResotreCommand => new DelegateCommand(() =>
        {
            SaveBackupSettings();

            ShowSqeUndoSystemRestoreDialog();
        });

        public DelegateCommand ExcuteCheckChangeCommand => new DelegateCommand(() =>
        {
            OnUpdateDiskInfo();
        });

        public DelegateCommand ExecuteSelectTargetPathCommand => new DelegateCommand(() =>
        {

            // While a backup is running, the path button only opens the existing target folder
            // instead of letting the user pick a new one.
            if (this.WorkFlowType == BackupWorkFlowType.Backup)
            {
                ItsUtil.TryOpenFolder(this.TargetPath);
                return;
            }

            OpenFolderDialog_ShowDialog();
        });

        public DelegateCommand ExcuteStopCommand => new DelegateCommand(() =>
        {
            ExecuteStop();
        });

        public DelegateCommand ExcuteRetryCommand => new DelegateCommand(() =>
        {
            // Retry closes the progress dialog, quits the current operation and resets data before
            // starting again, so the new task does not begin on top of the old one's state.
            CloseCurBackupProgressDialog();

            QuitCurOperate();

            ResetData();

            StartBackupTask();
        });

        public DelegateCommand ExcuteOpenLogDialogCommand => new DelegateCommand(() =>
        {
            // This dereferences BackupTask, so it needs a task to have been set.
            ShowLogDialog(BackupTask.BackupFolder);
        });

        public DelegateCommand ExcuteOpenGuideDialogCommand => new DelegateCommand(() =>
        {
            ShowGuideDialog();
        });

        public DelegateCommand ExcuteDropTargetPathCommand => new DelegateCommand(() =>
        {
        OpenFolderDialog_ShowDialog();
        });

        #region override

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
        }

        protected override void OnUpdateDiskInfo()
        {
            // 获取磁盘
            SystemDiskInfo = GetSystemCanBackupBackupDisk();

            // The path is refreshed after the disk info so the target follows the newly read
            // system disk.
            SetPath(TargetDisk);
        }

        protected override void BackupSettingsToBackupWorkFlow()
        {
            BackupWorkFlow.SetDiskPartDiskBackup(SystemDiskInfo);
            return;
        }

        protected override void SaveBackupSettings()
        {
            // When the backup folder cannot be prepared, the algorithm settings are not saved at
            // all.
            var result = PrepareBackupFolder();

            if(result == false)
            {
                return;
            }

            SaveBackupAlgorithmRelevantSettings();
        }

        #endregion
    }
}
