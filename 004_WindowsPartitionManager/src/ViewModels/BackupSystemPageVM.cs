using System;
using System.IO;
using System.Linq;
using System.Windows;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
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
            // current choices; without a prepared backup folder nothing starts.
            if (!PrepareBackupFolder())
            {
                return;
            }
            SaveBackupAlgorithmRelevantSettings();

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
            // The log of the folder the backups go to.
            ShowLogDialog(TargetPath);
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
            OnUpdateDiskInfo();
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

        #region backup

        /// <summary>
        /// The folder made for the backups on the target partition.
        /// </summary>
        private const string BackupFolderName = "WindowsPartitionManagerBackup";

        /// <summary>
        /// The partition the backup goes to by default: the lettered partition, other than the
        /// system partition, with the most free space.
        /// </summary>
        public PartitionInfo TargetDisk
        {
            get
            {
                return App.DiskInfoCollection.Disks.SelectMany(e => e.Partitions)
                    .Where(e => !e.Is_system_partition && !string.IsNullOrEmpty(e.Mount_point) && Directory.Exists(e.Mount_point))
                    .OrderByDescending(e => e.Free_size)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// The kind of backup task whose runs this page makes.
        /// </summary>
        protected virtual BackupTaskType TaskType => BackupTaskType.BackupMachine;

        /// <summary>
        /// The image this run writes: the task's guid and the start time, in the target folder.
        /// </summary>
        private string BackupFilePath { get; set; }

        private void ShowMainPage()
        {
            MainWindowVM.Instance.GoHome();
        }

        private void NavigateToBackupProgressPage()
        {
            ViewType = SystemDiskBackupViewType.SystemDiskBackuping;
            WorkFlowType = BackupWorkFlowType.Backup;
        }

        private void NavigateToBackupSettingsPage()
        {
            WorkFlowType = BackupWorkFlowType.Settings;
        }

        /// <summary>
        /// The system disk with the partitions Windows starts from: the system partition and the
        /// boot partitions. Null when no system disk is listed.
        /// </summary>
        private BackDiskInfo GetSystemCanBackupBackupDisk()
        {
            HardwareHelper.RefreshHardware();
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Is_system_disk);
            if (disk == null)
            {
                return null;
            }
            WindowsVersion = disk.Partitions.FirstOrDefault(e => e.Is_system_partition)?.WindowsVersion;
            return ToBackDiskInfo(disk, e => e.Is_system_partition || e.Boot_indicator);
        }

        /// <summary>
        /// The disk as the backup agent takes it, with the partitions that are saved; null for no disk.
        /// </summary>
        protected static BackDiskInfo ToBackDiskInfo(DiskInfo disk, Func<PartitionInfo, bool> saved)
        {
            if (disk == null)
            {
                return null;
            }
            return new BackDiskInfo
            {
                Disk_path = disk.Device_id,
                Sector_size = (int)disk.Sector_size,
                Total_bytes = disk.Total_size,
                Dpt_type = disk.Dpt_type,
                Disk_name = disk.Name,
                Vendor = disk.Vendor_name,
                Serial_number = disk.Serial_number,
                Model = disk.Product_name,
                Uuid = disk.Uuid,
                Signature = disk.Signature,
                Part_infos = disk.Partitions.Where(saved).Select(e => new BackPartitionInfo
                {
                    Volume_path = e.Device_id,
                    Letter = e.Mount_point,
                    Filesys_type = e.System_type,
                    Bitlocker_status = e.Bitlocker_status,
                    Offset = e.Disk_offset,
                    Used_size = (long)e.Used_size,
                    Total_size = (long)e.Total_size,
                    Volume_name = e.Name,
                    Windows_version = e.WindowsVersion
                }).ToList()
            };
        }

        /// <summary>
        /// Makes the target partition's backup folder the default path, and the path itself while
        /// the user has chosen no other.
        /// </summary>
        protected void SetPath(PartitionInfo target)
        {
            TargetPartInfo = target;
            DafaultPath = target == null ? null : Path.Combine(PEConfigHelper.DriveRoot(target.Mount_point), BackupFolderName);
            if (IsUseDefaultPath)
            {
                TargetPath = DafaultPath;
                TargetPathName = target?.Name;
            }
        }

        private void OpenFolderDialog_ShowDialog()
        {
            // The program's own picker, in folder mode; null means nothing was chosen.
            string folder = DialogHelper.ShowSelectFileOrFolderDialog("*", true);
            if (!string.IsNullOrEmpty(folder))
            {
                IsUseDefaultPath = false;
                TargetPath = folder;
                string name = Path.GetFileName(folder.TrimEnd('\\'));
                TargetPathName = string.IsNullOrEmpty(name) ? folder : name;
            }
        }

        /// <summary>
        /// Names this run's image and makes its folder; false when there is no target path or the
        /// folder can't be made.
        /// </summary>
        private bool PrepareBackupFolder()
        {
            if (string.IsNullOrEmpty(TargetPath))
            {
                return false;
            }
            BackupTask = BackupTaskManager.Instance.BackupTasks.FirstOrDefault(e => e.BackupTask_Type == TaskType);
            Task_Guid = BackupTask?.BackupTask_Guid ?? Guid.NewGuid().ToString();
            BackupFilePath = Path.Combine(TargetPath, $"{Task_Guid}_{DateTime.Now:yyyyMMddHHmmss}.img");
            return CreateDirectory(BackupFilePath);
        }

        private void SaveBackupAlgorithmRelevantSettings()
        {
            base.SaveBackupSettings();
        }

        /// <summary>
        /// Hands the system disk to the backup agent. The agent reports on the same event: while it
        /// works, the bytes saved so far; when it ends, the result, which goes to the task list and
        /// the backup log of the target folder.
        /// </summary>
        private void StartBackupTask()
        {
            IsNotBackingUp = false;
            BackupSettingsToBackupWorkFlow();
            if (BackupTask != null)
            {
                BackupTask.BackupFolder = TargetPath;
            }
            BackUp_TotalSize = BackupWorkFlow.DiskInfos.Where(e => e != null).SelectMany(e => e.Part_infos).Sum(e => e.Used_size);
            _backupStartTime = DateTime.Now;
            BackupProxySendingHelper.Instance.Received -= OnBackupAgentMessage;
            BackupProxySendingHelper.Instance.Received += OnBackupAgentMessage;
            BackupProxySendingHelper.Instance.SendObjectMsg((int)EventType.EventType_BackupProxy_DiskBackup, new DiskBackUpPipeMsgSendInfo
            {
                Backup_guid = Task_Guid,
                Backup_time = new DateTimeOffset(_backupStartTime).ToUnixTimeSeconds(),
                Compress_level = CompressionLevel,
                Backup_file_path = BackupFilePath,
                Session_guid = Guid.NewGuid().ToString(),
                Disk_infos = BackupWorkFlow.DiskInfos
            });
        }

        private DateTime _backupStartTime;

        private void OnBackupAgentMessage(BaseLibCommunicationInfo<string> info)
        {
            if (info.Request_cmd != (int)EventType.EventType_BackupProxy_DiskBackup || IsNotBackingUp)
            {
                return;
            }
            ConsumedTime = DateTime.Now - _backupStartTime;
            if (info.Status == StatusType.Excuting)
            {
                BackUp_CopySize = Global.JsonHelper.FromJson<DiskBackUpPipeProgressReceiveInfo>(info.Data)?.Backup_size ?? BackUp_CopySize;
                Progress = BackUp_TotalSize > 0 ? Math.Min(100.0, BackUp_CopySize * 100.0 / BackUp_TotalSize) : 0;
                return;
            }
            IsNotBackingUp = true;
            WorkFlowType = BackupWorkFlowType.None;
            AutomateManager.Current.RestoreOperateArgsModel.BackupPath = TargetPath;
            BackUpLogManager.Instance.ReadBackupLogsFromFile();
            AutomateManager.Current.BackupOperateArgsModel.OperateType = BackupModeType.Backup;
            if (info.Status == StatusType.Finish && info.Error_code == ErrorCode.None)
            {
                Progress = 100;
                BackupTaskManager.Instance.AddBackupSuccessDocument(Task_Guid, BackupFilePath);
                BackupTaskManager.Instance.SaveBackupTaskDatasToFile();
                BackUpLogManager.Instance.AddBackupLog(Task_Guid, OperateLogType.OpreateSuccess, new OperateDetailInfo
                {
                    BackupTask_Type = TaskType,
                    BackUpFile_Path = BackupFilePath,
                    BackUpFile_Name = Path.GetFileName(BackupFilePath),
                    BackUpFile_Size = BackUp_CopySize,
                    Operate_Time = DateTime.Now
                });
                // Logged after the entry, so the success joins the group the entry opened and opens
                // no group of its own.
                BackUpLogManager.Instance.AddBackupSuccessLog(Task_Guid, BackupExtentType.ByFull, "100%", BackupFilePath, BackUp_CopySize, null);
                ViewType = SystemDiskBackupViewType.SystemDiskBackupSuccess;
            }
            else
            {
                Fail_Result = info.Error_code;
                BackUpLogManager.Instance.AddBackupFailedLog(Task_Guid, BackupFilePath, BackUp_CopySize, info.Error_code, null);
                ViewType = SystemDiskBackupViewType.SystemDiskBackupFailed;
            }
        }

        private void ExecuteStop()
        {
            QuitCurOperate();
        }

        /// <summary>
        /// Leaves the progress or result view for the backup settings.
        /// </summary>
        private void CloseCurBackupProgressDialog()
        {
            ViewType = SystemDiskBackupViewType.SystemDiskBackupConfigureAscertain;
        }

        /// <summary>
        /// Asks the backup agent to stop the running backup; it answers on the backup's event.
        /// </summary>
        private void QuitCurOperate()
        {
            if (!IsNotBackingUp)
            {
                BackupProxySendingHelper.Instance.SendStringMsg((int)EventType.EventType_BackupProxy_StopBackup, Task_Guid);
            }
        }

        private void ResetData()
        {
            IsNotBackingUp = true;
            Progress = 0;
            BackUp_CopySize = 0;
            BackUp_TotalSize = 0;
            ConsumedTime = TimeSpan.Zero;
            Fail_Result = ErrorCode.None;
        }

        /// <summary>
        /// The log of the backups kept in the folder.
        /// </summary>
        private void ShowLogDialog(string folder)
        {
            AutomateManager.Current.RestoreOperateArgsModel.BackupPath = folder;
            DialogHelper.ShowBackupLogManagerDialog();
        }

        private void ShowGuideDialog()
        {
            DialogHelper.ShowBackupGuideDialog();
        }

        /// <summary>
        /// The system is restored from a backup of the target folder.
        /// </summary>
        private void ShowSqeUndoSystemRestoreDialog()
        {
            DialogHelper.ShowBackupRestoreImpartDialog(BackupRestoreInvokeType.SystemRestore, TargetPath);
        }

        #endregion
    }
}
