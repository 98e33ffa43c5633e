/*
 * Restores a backup from the PE environment. It reads the versions saved in a backup folder and
 * builds disk and partition collections from the newest version's disk preview. It then sends the
 * restore parameters to the backup agent through the shared sending helper. Parsing starts either
 * on page load, from the path in the PE config, or from a folder chosen in a dialog, and runs on a
 * worker task. Agent replies come back through the Received handler set up in the constructor: the
 * Windows-info reply continues the import in Edit view, and any other reply updates the progress
 * text. One CancellationTokenSource is shared by the import, the cancel hook and SendMessage,
 * which sends nothing once it is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using WindowsPartitionManager.Models;
using System.Collections.ObjectModel;
using NLog;
using TS.Language;
using System.IO;
using WindowsPartitionManager.Views;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using TS.MvvmLight.Command;
using TSMessageBoxNamespace;
using WindowsPartitionManager.Helper;
using System.IO.Pipes;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Overrides the base page's load, unload, disk-update and cancel hooks, and logs through the
    /// inherited _logger.
    /// </summary>
    public class BackupRestorePEPageVM : BackupPageVMBase
    {
        /// <summary>
        /// Set to true by ComponentInit; together with the BackupRestore wizard mode it makes
        /// DataInit show the progress popup instead of resetting the page and reparsing.
        /// </summary>
        public bool PageIsOnceLoaded { get; set; }
        public PEBackupRestorePreviewViewType PEPreviewViewType { get; set; }
        public bool IsNotBackupParsing { get; set; }
        /// <summary>
        /// Folder of the chosen backup, set when parsing starts; it is sent to the agent as the
        /// restore source and is the base for the backup config file path.
        /// </summary>
        public string SelectBackupValue { get; set; }
        /// <summary>
        /// Ordered by ascending version; null until a parse finishes, and a restore throws while it
        /// is null.
        /// </summary>
        public List<BackupSuccessDocument> BackupSuccessDocuments { get; set; }
        public ObservableCollection<DiskPartitionManagerItem> DiskPartManagerItemCollection { get; set; }
        public ObservableCollection<DiskInfo> DiskPartInfoItemCollection { get; set; }
        public DiskInfo SelectSystemRestoreTargetDiskItem { get; set; }
        /// <summary>
        /// Sum of the free sizes of Base and Windows partitions with three-character mount points;
        /// FileSelector compares the P:\ drive's space against it.
        /// </summary>
        public long SourceItemTotalSize { get; set; }
        public string SourceItemMountpoints { get; set; }
        public string SystemWindowsVersion { get; set; }

        public DelegateCommand ExecuteBackupImpart { get; }
        public DelegateCommand ExcuteStartRestoreSystemBackup { get; }
        public DelegateCommand ExecuteSelectBackupFile { get; }

        /// <summary>
        /// The link to the backup agent, which does the restore.
        /// </summary>
        private readonly BackupProxySendingHelper _sendingHelper = BackupProxySendingHelper.Instance;

        /// <summary>
        /// Replaced on each import; cancelled by CancelCurrOperate and by the OK path in
        /// FileSelector. DataInit reports an error if it is null or already cancelled when
        /// resuming.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Cancelled with the page's work; nothing else ends it.
        /// </summary>
        private CancellationToken _cancellationToken;

        /// <summary>
        /// Brackets the analyse step with StartTimer and EndTimer and is asked for partition free
        /// space.
        /// </summary>
        private readonly PEWorkHelper _jalnorioPE = new PEWorkHelper();

        /// <summary>
        /// Shows the agent's progress messages.
        /// </summary>
        private readonly UtilityHelper _utilityHelper = new UtilityHelper();

        public double CurrentProgessValue { get; set; }
        public bool IsShowProgressPopupBox { get; set; }
        public bool IsEnableComponent { get; set; }
        /// <summary>
        /// AnalyzeBackup while a folder is parsed, StartRestore during an import or restore, None
        /// when idle.
        /// </summary>
        public BackupTaskType CurrentBackupTask { get; set; }

        /// <summary>
        /// The version of the backup to restore; 0 until one is chosen.
        /// </summary>
        public int SelectedBackupVersionNumber { get; set; }

        /// <summary>
        /// Continues an import once the agent has named the Windows of the running system.
        /// </summary>
        public Action OnPreImpart { get; set; }

        #region 页面初始化时调用

        public BackupRestorePEPageVM()
        {
            ExecuteBackupImpart = new DelegateCommand(BackupImpart);
            ExcuteStartRestoreSystemBackup = new DelegateCommand(StartRestoreSystemBackup);
            // An empty or null dialog result, as on cancel, makes SelectBackup return without
            // parsing.
            ExecuteSelectBackupFile = new DelegateCommand(() => SelectBackup(DialogHelper.ShowSelectFileOrFolderDialog("*", true)));
            // An Edit-view Windows reply therefore sends the BackupToImpart message; assigning
            // another action changes what follows that reply.
            OnPreImpart = BackBackupImpart;
            // The agent's answer to the Windows request goes to GetWindowsVersion, every other
            // message to the progress display.
            _sendingHelper.Received += info =>
            {
                if (info.Request_cmd == (int)EventType.EventType_BackupProxy_GetWindowsInfo)
                    GetWindowsVersion(info);
                else
                    OnReceiveDataHandler(info);
            };
        }

        /// <summary>
        /// 页面加载方法
        /// </summary>

        protected override void OnPageLoaded()
        {
            // Runs on every load; the branch inside decides between resuming and resetting.
            DataInit();
        }

        protected override void OnPageUnLoaded()
        {
            // Unloading returns the page to its idle Display state and also marks it as loaded
            // once.
            ComponentInit();
        }

        /// <summary>
        /// 加载硬盘信息
        /// </summary>
        protected override void OnUpdateDiskInfo()
        {
            // Disk changes are not reloaded here; the user is only asked to restart.
            MessageBox.Show(LanguageManager.GetValueByKey("请重新启动应用程序！"));
        }

        private void DataInit()
        {
            // Resuming in BackupRestore mode assumes work is still running, so the popup is shown
            // and the controls are locked. The token-source errors are only reported and logged,
            // and do not stop this.
            if (PageIsOnceLoaded && SettingInfo.WizardMode == WizardMode.BackupRestore)
            {
                if (_cancellationTokenSource == null)
                {
                    var err_msg = $"{nameof(BackupRestorePEPageVM)} {nameof(_cancellationTokenSource)} 非法为null!";
                    TSMessageBox.Show(err_msg, MessageBoxButton.OK, MessageBoxImage.Warning);
                    _logger.Error(err_msg);
                }
                else if (_cancellationTokenSource.Token.IsCancellationRequested)
                {
                    var err_msg = $"{nameof(BackupRestorePEPageVM)} {nameof(_cancellationTokenSource)} 取消状态非法为true!";
                    TSMessageBox.Show(err_msg, MessageBoxButton.OK, MessageBoxImage.Warning);
                    _logger.Error(err_msg);
                }
                CurrentProgessValue = 0;
                IsShowProgressPopupBox = true;
                IsEnableComponent = false;
            }
            else
            {
                // On a first load or in any other mode the page is reset. A null path makes the
                // parse task do nothing except set IsNotBackupParsing.
                ComponentInit();
                // A PE made to restore a backup names it in its description.
                SelectBackupFile(PEConfigHelper.PEConfig?.BackupFilePath);
            }
        }

        #endregion

        #region 页面卸载时调用

        /// <summary>
        /// 取消当前操作
        /// </summary>
        protected override void CancelCurrOperate()
        {
            // Only signals the token; SendMessage checks it on entry, but a parse already running
            // does not look at it.
            _cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// 组件信息初始化
        /// PE备份环境
        /// </summary>
        private void ComponentInit()
        {
            PageIsOnceLoaded = true;
            IsShowProgressPopupBox = false;
            IsEnableComponent = true;
            IsNotBackupParsing = true;
            CurrentBackupTask = BackupTaskType.None;
            PEPreviewViewType = PEBackupRestorePreviewViewType.Display;
        }

        #endregion


        #region 业务方法

        /// <summary>
        /// 获取备份目标地址集合
        /// </summary>
        public List<string> FileSelector()
        {
            // Returns every available mount point in drive order and checks only entries at P:\.
            // Example: with SourceItemTotalSize 50 GB, P:\ having 30 GB free plus 10 GB
            // pre-occupied gives 40 GB, so the user is prompted. Without a P:\ drive the list is
            // returned as is.
            FileListViewModel fileListViewModel = new FileListViewModel();
            List<string> senderArray = new List<string>();
            // ToList forces the Select, whose lambda adds each mount point to senderArray.
            fileListViewModel.AvailableDrivesCollection.Select(x => { senderArray.Add(x.Mountpoint); return x; }).ToList();
            int i = 0;
            //备份目标FSBox框选P3 数据卷
            var item = fileListViewModel.AvailableDrivesCollection.Where(p => p.Mountpoint.Equals("P:\\"));
            foreach (var it in item)
            {
                // Enough room: the P:\ index becomes the selectable disk and the loop stops.
                if (it.Freespace + it.PreOccupySize > SourceItemTotalSize)
                {
                    i = fileListViewModel.AvailableDrivesCollection.IndexOf(it);
                    fileListViewModel.EnableSelectDisk = i;
                    break;
                }
                else
                {
                    MessageBoxResult res = TSMessageBox.Show(LanguageManager.GetValueByKey("建议您选择剩余空间足够的磁盘作为备份目标!"), MessageBoxButton.OKCancel);
                    // Cancel returns an empty list, which makes the restore throw in SendMessage.
                    if (res != MessageBoxResult.OK) return new List<string>();
                    // On OK the page is reset and the token cancelled, yet the full list is still
                    // returned. SendMessage checks the token only on entry, so its remaining sends
                    // still go out.
                    IsShowProgressPopupBox = false;
                    IsEnableComponent = true;
                    ComponentInit();
                    IsNotBackupParsing = true;
                    _cancellationTokenSource?.Cancel();
                }

            }
            return senderArray;
        }

        /// <summary>
        /// Restores from the backup folder: the program's own PE description, which the page reads
        /// at start, names it, and its versions are read. Nothing happens without a folder.
        /// </summary>
        public void SelectBackup(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            PEConfigHelper.GeneralConfigBackupRestoreInfo(null, folder);
            SelectBackupFile(folder);
        }

        /// <summary>
        /// 选择已备份文件 备份还原备份列表
        /// </summary>
        /// <param name="filePath"></param>
        private void SelectBackupFile(string filePath)
        {
            // Runs on the thread pool, so bound properties change off the UI thread.
            // IsNotBackupParsing is set to true at the end after success, failure or an empty
            // path.
            Task.Run(() =>
            {
                try
                {
                    // A blank path skips the parse; any earlier selection stays.
                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        SelectBackupValue = filePath;
                        CurrentBackupTask = BackupTaskType.AnalyzeBackup;
                        _jalnorioPE.StartTimer(new WorkInfoStaging()
                        {
                            WorkNum = WorkNumType.Other,
                            WorkName = BackupTaskType.AnalyzeBackup.ToString()
                        }, new WorkMainProperty() { WorkDataNumValue = 1 });
                        // Parse failures from the version files land in the catch below; in that
                        // case EndTimer is not reached and CurrentBackupTask stays AnalyzeBackup.
                        BackupSuccessDocuments = GetBackupVersionInfo(filePath);
                        // The newest version is offered for the restore, onto the first disk it holds.
                        var latest = BackupSuccessDocuments.LastOrDefault();
                        // LastOrDefault on the ascending list picks the highest version: files
                        // with versions 1, 3 and 2 sort to 1, 2, 3, and 3 is chosen. With no
                        // versions, SelectedBackupVersionNumber keeps its earlier value, 0 at
                        // first, which blocks a restore.
                        if (latest != null)
                        {
                            SelectedBackupVersionNumber = latest.Document.Version;
                            // A missing preview gives empty collections, so the target becomes
                            // null and StartRestoreSystemBackup returns early.
                            SetBackupDataSources(StreamingHelper.GetStreamingGlobalInfo<PreviewDiskInfo>(latest.PathDir) ?? new List<PreviewDiskInfo>());
                            SelectSystemRestoreTargetDiskItem = DiskPartInfoItemCollection.FirstOrDefault();
                        }
                        CurrentBackupTask = BackupTaskType.None;
                        _jalnorioPE.EndTimer(new WorkInfoStaging()
                        {
                            WorkNum = WorkNumType.Other,
                            WorkName = BackupTaskType.AnalyzeBackup.ToString()
                        }, new WorkMainProperty() { WorkDataNumValue = 1 });
                    }
                }
                catch (Exception ex)
                {
                    // Only logged; properties set before the failure keep their values.
                    _logger.Error($"选择已备份文件解析时出错{ex}");
                }
                IsNotBackupParsing = true;
            });
        }
        /// <summary>
        /// The versions kept in a backup folder, oldest first: the documents the backup agent
        /// writes into the folder's BackupSuccessDocument folder, one file each.
        /// </summary>
        private List<BackupSuccessDocument> GetBackupVersionInfo(string filePath)
        {
            // For "D:\Backup" the versions are read from "D:\Backup\BackupSuccessDocument"; a
            // missing folder means no versions.
            string folder = Path.Combine(filePath, nameof(BackupSuccessDocument));
            if (!Directory.Exists(folder))
            {
                return new List<BackupSuccessDocument>();
            }
            // Each file is parsed as JSON; files giving null or a null Document are dropped before
            // sorting by version.
            return Directory.GetFiles(folder)
                .Select(e => Newtonsoft.Json.JsonConvert.DeserializeObject<BackupSuccessDocument>(File.ReadAllText(e)))
                .Where(e => e?.Document != null)
                .OrderBy(e => e.Document.Version)
                .ToList();
        }

        /// <summary>
        /// 将备份文件信息加载到 "系统教授和还原" 备份列表中
        /// </summary>
        /// <param name="datas"></param>
        private void SetBackupDataSources(List<PreviewDiskInfo> datas)
        {
            //需要复制几份,不然页面会报错
            DiskPartManagerItemCollection = new ObservableCollection<DiskPartitionManagerItem>(datas.Select(x => new DiskPartitionManagerItem(x)));
            DiskPartInfoItemCollection = new ObservableCollection<DiskInfo>(CopyHelper<PreviewDiskInfo>.Copy(datas));
            // OrderByDescending on a bool puts each disk's Base partitions first; the query runs
            // only when the loop enumerates it.
            var diskPartManagerItem = DiskPartManagerItemCollection.Select(x => x.PartitionManagerItems.OrderByDescending(p => p.PartType == PartitionType.Base)).ToList();
            foreach (var disk in diskPartManagerItem)
            {
                // ToList starts one Task.Run per partition. The tasks are not awaited, so the
                // totals below are computed while these tasks may still be updating drive letters
                // and sizes.
                disk.Select(x => Task.Run(() =>
                {
                    // FAT and FAT32 partitions first get a drive letter associated with their
                    // partition number.
                    if (x.FilesysType == FileSystemType.Fat32 || x.FilesysType == FileSystemType.FAT)
                    {
                        var mountpoint = x.DriveLetter;
                        WindowsAPI.AssociatingDisks(ref mountpoint, x.PartitionNumber);
                        x.DriveLetter = mountpoint;
                    }
                    // The result is discarded; CfgData bytes are decoded with the system default
                    // encoding.
                    _jalnorioPE.GetPartitionFreeSpaceSize(System.Text.Encoding.Default.GetString(x.CfgData));
                    // Normalises to a root path: null becomes ":\\"; "C" becomes "C:" and then
                    // "C:\\"; "C:" gains only the backslash.
                    if (x.DriveLetter == null)
                    {
                        x.DriveLetter = ":\\";
                    }
                    if (!x.DriveLetter.Contains(":"))
                    {
                        x.DriveLetter = x.DriveLetter + ':';
                    }
                    if (!x.DriveLetter.Contains(":\\"))
                    {
                        x.DriveLetter = x.DriveLetter + '\\';
                    }
                    DriveInfo di = new DriveInfo(x.DriveLetter);
                    if (di.IsReady)
                    {
                        string type = FileSystemType.UNKNOWN.ToString();
                        // Only the last out value is kept, as Freespace further down.
                        WindowsAPI.GetDiskFreeSpaceEx(x.DriveLetter, out ulong availableFreeSpace, out ulong lpTotalNumberOfBytes, out ulong freespace);
                        var fileSystem = new StringBuilder(52);
                        var cluster = new StringBuilder(52);
                        var sector = new StringBuilder(52);
                        var total = new StringBuilder(52);
                        var free = new StringBuilder(52);
                        // The counts come back as text and are parsed below; text that is not
                        // numeric makes Convert throw inside the task.
                        WindowsAPI.GetDiskFreeSpace(
                            x.DriveLetter,
                            cluster,
                            sector,
                            free,
                            total
                            );
                        var total_num = Convert.ToInt64(total.ToString());
                        var sector_num = Convert.ToInt32(sector.ToString());
                        var cluster_num = Convert.ToInt32(cluster.ToString());
                        var free_num = Convert.ToInt64(free.ToString());

                        WindowsAPI.GetVolumeInformation(
                            x.DriveLetter,
                            null,
                            0,
                            out uint sn,
                            out uint maxlen,
                            out uint flag,
                            fileSystem,
                            fileSystem.Capacity + 1
                            );
                        type = Convert.ToString(fileSystem);
                        // Case-insensitive; if parsing fails, the enum's default value is stored.
                        Enum.TryParse(type, true, out FileSystemType fileSystemType);
                        x.FileSystem = fileSystemType;
                        // Product of the three counts: for example 1,000,000 × 8 × 512 =
                        // 4,096,000,000 bytes.
                        x.TotalSpace = total_num * cluster_num * sector_num;
                        x.Freespace = freespace;
                    }
                    else
                    {
                        // A drive that is not ready takes its total from the partition size, and
                        // Freespace is left unchanged.
                        x.TotalSpace = x.PartSize;
                    }
                })).ToList();
            }
            // Reads the copied DiskInfo collection, not the items updated by the tasks above, and
            // skips SYSTEM_SHIELD partitions.
            var temp1 = DiskPartInfoItemCollection.Select(x => x.Partitions.Where(p => p.Origin_partition_type != OriginPartitionType.SYSTEM_SHIELD).ToList()).ToList();
            var temp2 = temp1.SelectMany(p => p.ToList()).ToList();
            // Keeps root mount points such as "C:\" on Base or Windows partitions and sums free
            // size per mount point. Example: C:\ with 10 and 5 GB and D:\ with 20 GB give a total
            // of 35 GB, and C:\ becomes SourceItemMountpoints as the first group.
            var SourceItemMountpointGroup = temp2
                .Where(PartitionInfo => PartitionInfo.Mount_point.Length == 3)
                .Where(e => e.Partition_type == PartitionType.Base | e.Partition_type == PartitionType.Windows)
                .GroupBy(PartitionInfo => PartitionInfo.Mount_point)
                .Select(e => new
                {
                    Key = e.Key,
                    TotalFreeSpace = e.Sum(k => (long)k.Free_size)
                });
            Debug.WriteLine("PartitionInfo.Mountpoint：==>" + SourceItemMountpointGroup);
            SourceItemTotalSize = SourceItemMountpointGroup
                .Sum(e => e.TotalFreeSpace);
            SourceItemMountpoints = SourceItemMountpointGroup
                .Select(e => e.Key)
                .FirstOrDefault();
        }

        #region 调用传参

        /// <summary>
        /// Send command To Agent
        /// 向Proxy发送消息方法
        /// </summary>
        /// <param name="msg"></param>
        private void SendMessage(MsgType msg)
        {
            // Either token being cancelled drops the message silently.
            if (_cancellationTokenSource.Token.IsCancellationRequested || _cancellationToken.IsCancellationRequested)
            {
                return;
            }

            switch (msg)
            {
                case MsgType.GetWindowsInfo:
                    _sendingHelper.SendStringMsg((int)EventType.EventType_BackupProxy_GetWindowsInfo, SystemWindowsVersion);
                    break;
                case MsgType.BackupToImpart:
                    // The Windows-info reply is used as a base path: the result folder is created
                    // locally before the agent is told about it.
                    IOHelper.CreateDirectory(Path.Combine(SystemWindowsVersion, nameof(BackupSuccessDocument)));
                    _sendingHelper.SendStringMsg((int)EventType.EventType_BackupProxy_BackupImpart, Path.Combine(SystemWindowsVersion, nameof(BackupSuccessDocument)));
                    break;
                //开始还原系统备份数据方法
                case MsgType.RestoreSystemBackup:
                    // The selected target disk is changed in place and then sent.
                    var diskPartInfoTargetItem = SelectSystemRestoreTargetDiskItem;
                    DiskPartitionManagerItem diskPartInfoSourceItem = null;
                    if (BackupSuccessDocuments == null)
                    {
                        // This exception propagates out of the command, since
                        // StartRestoreSystemBackup has no catch.
                        throw new Exception(nameof(BackupSuccessDocuments));
                    }

                    // Only the first disk of the chosen version's preview serves as the source.
                    if (BackupSuccessDocuments.Exists(bsd => bsd.Document.Version == SelectedBackupVersionNumber))
                    {
                        var data = StreamingHelper.GetStreamingGlobalInfo<PreviewDiskInfo>(BackupSuccessDocuments.FirstOrDefault(bsd => bsd.Document.Version == SelectedBackupVersionNumber).PathDir);
                        if (data != null)
                        {
                            diskPartInfoSourceItem = data
                                .Select(x => new DiskPartitionManagerItem(x))
                                .FirstOrDefault();
                        }
                    }

                    if (diskPartInfoSourceItem != null)
                    {
                        var getDiskPartInfoBasePartitionInfoItem = diskPartInfoSourceItem
                            .PartitionManagerItems
                            .FirstOrDefault(p => p.PartType.FindValueAttribute<PartitionType>() == PartitionType.Base);

                        // The target disk must have a Base partition, otherwise the serial-number
                        // assignment below fails on null.
                        if (getDiskPartInfoBasePartitionInfoItem != null)
                        {
                            //将备份文件中的白底板分区序列号赋值给目标分区(可理解为强制使用备份分区序列号)
                            diskPartInfoTargetItem.Partitions.FirstOrDefault(p => p.Partition_type.FindValueAttribute<PartitionType>() == PartitionType.Base).PartitionSerialNumber = getDiskPartInfoBasePartitionInfoItem.BackupPartitionSerialNumber;
                        }

                        // Messages go out in this order: source folder, target directory, version
                        // number, target disk. FileSelector runs after the first send, so the
                        // source folder has already been sent when a cancelled prompt makes this
                        // method throw.
                        _sendingHelper.SendStringMsg((int)EventType.EventType_BackupProxy_RestoreSystemBackup, SelectBackupValue);
                        var targetLetterList = FileSelector();
                        if (targetLetterList == null || targetLetterList.Count == 0)
                        {
                            throw new Exception(nameof(targetLetterList));
                        }

                        // Takes the first of all available mount points, which need not be the P:\
                        // drive FileSelector marked.
                        _sendingHelper.SendStringMsg((int)EventType.EventType_BackupProxy_RestoreTargetDirectory,
                            targetLetterList.FirstOrDefault());
                        _sendingHelper.SendStringMsg((int)EventType.EventType_BackupProxy_RestoreVersionNumber,
                            SelectedBackupVersionNumber.ToString());
                        _sendingHelper.SendObjectMsg((int)EventType.EventType_BackupProxy_RestoreTargetDiskInfo, diskPartInfoTargetItem);
                    }

                    break;
                //获取备份的Windows版本
                case MsgType.GetBackupWindowsInfo:
                    // A config that does not cast to BackupCofig sends nothing; a missing file
                    // throws.
                    var BackupCofigurationPath = Path.Combine(SelectBackupValue, GlobalConstData.BackupCfgFileName);
                    if (File.Exists(BackupCofigurationPath))
                    {
                        var backupCofigurationData = FileHelper.ReadAsStreamingText<BackupCofigDataBase>(BackupCofigurationPath, FileMode.Open, FileAccess.ReadWrite, System.Text.Encoding.UTF8) as BackupCofig;
                        if (backupCofigurationData != null)
                        {
                            string wimPath = Path.Combine(
                                SelectBackupValue, backupCofigurationData.SaveDir, "system.wim");
                            _sendingHelper.SendStringMsg((int)EventType.EventType_BackupProxy_GetBackupWindowsInfo,
                                wimPath);
                        }
                    }
                    else
                    {
                        throw new Exception(nameof(BackupCofigurationPath));
                    }
                    break;
                default:
                    break;
            }
        }


        #endregion

        #endregion

        #region 接收返回数据

        /// <summary>
        /// Got command from Proxy
        /// 数据返回处理方法
        /// </summary>
        /// <param name="info"></param>
        private void OnReceiveDataHandler(BaseLibCommunicationInfo<string> info)
        {
            //进度展示区
            if (!string.IsNullOrWhiteSpace(info.Data))
            {
                // Blank data is ignored, so the last message stays on display.
                _utilityHelper.ShowMessage = info.Data;
            }


        }

        /// <summary>
        /// 备份系统前的准备工作
        /// 获取Windows版本号
        /// </summary>
        private void BackupImpart()
        {
            // The previous token source is cancelled and replaced before anything else, so an
            // earlier cancel does not block this import. Without a parsed backup the method
            // returns, but the new source remains.
            Task.Run(() =>
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = new CancellationTokenSource();
                if (DiskPartManagerItemCollection == null)
                {
                    return;
                }

                CurrentProgessValue = 0;
                IsShowProgressPopupBox = true;
                IsEnableComponent = false;
                // In Edit view the agent's answer to the Windows request names the folder, and the
                // import goes on from GetWindowsVersion.
                PEPreviewViewType = PEBackupRestorePreviewViewType.Edit;
                CurrentBackupTask = BackupTaskType.StartRestore;
                CurrentProgessValue = 0;
                // The import continues only when the agent answers this request, through
                // GetWindowsVersion.
                SendMessage(MsgType.GetWindowsInfo);
            });

        }

        private void BackBackupImpart()
        {
            SendMessage(MsgType.BackupToImpart);
        }

        private void GetWindowsVersion(BaseLibCommunicationInfo<string> info)
        {
            // Stored first because BackupToImpart builds its folder from it.
            SystemWindowsVersion = info.Data;
            // Edit is set by BackupImpart and stays until ComponentInit sets Display.
            if (PEPreviewViewType == PEBackupRestorePreviewViewType.Edit)
            {
                OnPreImpart?.Invoke();
            }
            else
            {
                // Outside Edit view the restore data is emptied. A later restore then finds no
                // matching version and sends nothing; SelectedBackupVersionNumber is left as it
                // was.
                BackupSuccessDocuments = new List<BackupSuccessDocument>();
                SelectSystemRestoreTargetDiskItem = new DiskInfo();
                CurrentBackupTask = BackupTaskType.None;
            }
        }

        /// <summary>
        /// The new DiskInfo keeps only type, index and non-shield partitions; the PartitionInfo
        /// objects themselves are shared, not copied.
        /// </summary>
        private DiskInfo GetDiskPartInfoItemCustomer(DiskInfo disk)
        {
            return new DiskInfo()
            {
                Dpt_type = disk.Dpt_type,
                Index = disk.Index,
                Partitions = new ObservableCollection<PartitionInfo>(disk.Partitions.Where(p => p.Origin_partition_type != OriginPartitionType.SYSTEM_SHIELD))
            };
        }

        #endregion
        #region 开始还原系统备份数据--方法重写



        private void StartRestoreSystemBackup()
        {
            // A restore needs a parsed backup, a target disk, a non-zero version and a source
            // folder; otherwise it does nothing.
            if (DiskPartManagerItemCollection == null || SelectSystemRestoreTargetDiskItem == null || SelectedBackupVersionNumber == 0 || string.IsNullOrEmpty(SelectBackupValue))
            {
                return;
            }
            // Marks the restore as running before SendMessage sends the sequence; exceptions from
            // SendMessage are not caught here.
            CurrentBackupTask = BackupTaskType.StartRestore;
            CurrentProgessValue = 0;
            SendMessage(MsgType.RestoreSystemBackup);
        }

        #endregion
    }
}
