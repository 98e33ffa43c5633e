using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using TS.CommonRegister.Model;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Language;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.WinowsCleanModels;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The scan and the clean: the recycle bins are read by the junk manager, the other junk is found
    /// and deleted by the base library, which answers with progress and data before its last reply.
    /// </summary>
    public partial class WindowsGarbageCleanPageVM
    {
        private System.Timers.Timer _scanTimer;

        private CancellationTokenSource _scanCancellation;

        private CancellationTokenSource _cleanCancellation;

        /// <summary>
        /// The choice made in the cleanup guide, until the guide sends its disk.
        /// </summary>
        private TipsMessage _guideChoice;

        private static bool _guideShown;

        /// <summary>
        /// 加载遮罩是否显示
        /// </summary>
        public Visibility LoadingVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// 加载遮罩上的文字
        /// </summary>
        public string LoadingInfo { get; set; }

        /// <summary>
        /// 垃圾扫描是否正在进行
        /// </summary>
        public bool WindowsCleanScanCarbageIsStart { get; private set; }

        /// <summary>
        /// The product the cleanup's files and registration are for.
        /// </summary>
        private SystemType SystemType => App.Settings.SoftWareIdentifyMode;

        private WindowsGarbageManager GarbageManager => WindowsGarbageManager.Instance;

        private string LastCleanSelectionPath => AppStoreInfo.Instance.GetFileSavePath(strSaveWindowsCleanConfigFileName, SystemType);

        #region 扫描
        /// <summary>
        /// 开始扫描垃圾：扫描勾选的大类，耗时每秒更新
        /// </summary>
        private void StartWindowsGarbageScan()
        {
            if (!CanScanGarbage())
            {
                return;
            }
            ResetScanDatas();
            ResetCleanDatas();
            ScanClickStartTime = DateTime.Now;
            ApplyMainHeadInfo();
            ChangeUIStatus(WindowsCleanViewType.StartGarbageScanning);

            _scanTimer = new System.Timers.Timer(1000);
            _scanTimer.Elapsed += delegate
            {
                ScanTotalCostTime = DateTime.Now - ScanClickStartTime;
                UpdateMainHeadInfo();
            };
            _scanTimer.Start();

            List<GarbageCategoryType> categories = new List<GarbageCategoryType>();
            if (IsCheckedSystemGarbage)
            {
                categories.Add(GarbageCategoryType.System);
                categories.Add(GarbageCategoryType.CurrentUser);
            }
            if (IsCheckedDownloadsRecycleBin)
            {
                categories.Add(GarbageCategoryType.DownloadsRecycleBin);
            }
            if (IsCheckedApplicationCache)
            {
                categories.Add(GarbageCategoryType.Application);
            }
            if (IsCheckedBrowserClean)
            {
                categories.Add(GarbageCategoryType.Browser);
            }

            WindowsCleanScanCarbageIsStart = true;
            _scanCancellation = new CancellationTokenSource();
            CancellationToken token = _scanCancellation.Token;
            Task.Run(() =>
            {
                // The first use of the manager reads the recycle bins.
                _ = GarbageManager;
                SendToGarbageEngine(WindowsGarbageCleanRequest_CmdType.WindowsGarbageScan, new WindowsGarbageRetrievePipMsgSendInfo { Trash_category = categories }, token);
                if (!token.IsCancellationRequested)
                {
                    UIHelper.RunInUIThread(FinishGarbageScan);
                }
            });
        }

        private void FinishGarbageScan()
        {
            CloseScanTimer();
            WindowsCleanScanCarbageIsStart = false;
            GarbageScanProgress = 100;
            RefreshCategoryStates();
            IsHaveSelectedLastItemEnabled = File.Exists(LastCleanSelectionPath);
            ChangeUIStatus(WindowsCleanViewType.AfterScanPage);
        }

        /// <summary>
        /// 是否可以开始扫描：没有扫描在进行，且至少勾选了一个大类
        /// </summary>
        private bool CanScanGarbage()
        {
            return !WindowsCleanScanCarbageIsStart
                && (IsCheckedDownloadsRecycleBin || IsCheckedSystemGarbage || IsCheckedApplicationCache || IsCheckedBrowserClean);
        }

        /// <summary>
        /// 取消扫描，丢弃扫描到的数据
        /// </summary>
        private void CancelGarbageScan()
        {
            StopScanProcess();
            CloseScanTimer();
            ResetScanDatas();
        }

        private void CloseScanTimer()
        {
            if (_scanTimer != null)
            {
                _scanTimer.Stop();
                _scanTimer.Dispose();
                _scanTimer = null;
            }
        }

        /// <summary>
        /// Ends the scan's exchange with the base library; the scan then stops there.
        /// </summary>
        private void StopScanProcess()
        {
            _scanCancellation?.Cancel();
            WindowsCleanScanCarbageIsStart = false;
        }

        /// <summary>
        /// 向扫描进程发出文字指令
        /// </summary>
        private void SendCommandToScanProcess(string e)
        {
            BaseLibCommunicationSendInfo<string> request = new BaseLibCommunicationSendInfo<string>
            {
                Request_cmd = (int)WindowsGarbageCleanRequest_CmdType.WindowsGarbageScan,
                Module_id = ModuleIdType.WindowsPartitionMangerModuleId,
                Has_data = !string.IsNullOrEmpty(e),
                Data_size = e?.Length ?? 0,
                Data = e,
            };
            NamePipeBaseLibrary.Instance.SendMsg(request.Json, out BaseLibCommunicationReceiveInfo _);
        }

        private void ResetScanDatas()
        {
            GarbageScanProgress = 0;
            ScanTotalCostTime = TimeSpan.Zero;
            CurrentScanCarbageTotalSize = 0;
            CurrentScanPathStr = null;
            DownloadsRecycleBinTotalSize = SystemGarbageTotalSize = ApplicationCacheTotalSize = BrowserCleanTotalSize = 0;
            DownloadsRecycleBinTotalCount = SystemGarbageTotalCount = ApplicationCacheTotalCount = BrowserCleanTotalCount = 0;
            ResetSelectedDatas();

            // The manager keeps its recycle bins; what the base library found is dropped.
            List<GCSystemCarbageInfo> bins = GarbageManager.GCSystemCarbageCollection.Where(e => e.Trash_type == GarbageSubType.RecycleBinFiles).ToList();
            GarbageManager.GCSystemCarbageCollection.Clear();
            bins.ForEach(GarbageManager.GCSystemCarbageCollection.Add);
            GarbageManager.GCRecycleBinAndDowloadsInfoCollection.Clear();
            GarbageManager.GCAppLicationCacheInfoCollection.Clear();
            GarbageManager.GCBrowserCarbageInfoCollection.Clear();
        }
        #endregion

        #region 清理
        /// <summary>
        /// 开始或停止清理：清理中则停止，否则清理扫描选中的条目，清理前先关闭占用文件的进程
        /// </summary>
        private void SendCleanCommand()
        {
            if (WindowsCleanView == WindowsCleanViewType.StartCleanRubbish)
            {
                _cleanCancellation?.Cancel();
                return;
            }
            // A clean starts from the scan's result, after the start command has greyed its button.
            if (IsCanClickCleanOperate || WindowsCleanView != WindowsCleanViewType.AfterScanPage)
            {
                return;
            }

            List<WindowsGarbageInfo> chosen = AllEntries().Where(e => e.IsChecked).ToList();
            List<WindowsGarbageInfo> bins = chosen.Where(e => e.Trash_type == GarbageSubType.RecycleBinFiles).ToList();
            List<string> paths = chosen.Except(bins).Select(e => e.Path).ToList();
            List<string> names = chosen.OfType<GCBrowserCarbageInfo>().Select(e => e.BrowserName)
                .Concat(chosen.OfType<GCAppLicationCacheInfo>().Select(e => e.AppName))
                .Where(e => !string.IsNullOrEmpty(e)).Distinct().ToList();

            ResetCleanDatas();
            NeedCanCleanCarbageTotalSize = chosen.Sum(e => e.Size);
            CarbageCleanProgressInfos = ScannedCategories().Select(e => new CarbageCleanProgressInfo
            {
                CarbageType = (int)e,
                CarbageTotalSzie = EntriesOf(e).Where(o => o.IsChecked).Sum(o => o.Size),
            }).ToList();
            UpdateCarbageCleanProgressInfos(CarbageCleanProgressInfos, false);
            ChangeUIStatus(WindowsCleanViewType.StartCleanRubbish);

            _cleanCancellation = new CancellationTokenSource();
            CancellationToken token = _cleanCancellation.Token;
            Task.Run(() =>
            {
                _processesToClose = new List<CleanNeedsClosedProcess>();
                if (names.Count > 0)
                {
                    SendToGarbageEngine(WindowsGarbageCleanRequest_CmdType.CheckCleanProcessState, new WindowsCleanCheckProcessPipMsgSendInfo { Names = names }, token);
                }
                List<CleanNeedsClosedProcess> processes = _processesToClose;
                bool closed = true;
                if (processes.Count > 0)
                {
                    UIHelper.RunInUIThread(() => closed = DialogHelper.ShowWindowsCleanWarmTipsDialog(processes));
                }
                if (!closed)
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        ChangeUIStatus(WindowsCleanViewType.AfterScanPage);
                        HandleProcessesToClose(processes);
                    });
                    return;
                }

                if (bins.Count > 0)
                {
                    SuccessCleanCarbageTotalSize += GarbageManager.CleanerAllCarbageDatas();
                }
                if (paths.Count > 0 && SendToGarbageEngine(WindowsGarbageCleanRequest_CmdType.WindowsGarbageClean, new WindowsGarbageCleanPipMsgSendInfo { Paths = paths, Is_final = true }, token))
                {
                    SuccessCleanCarbageTotalSize += chosen.Except(bins).Sum(e => e.Size);
                }
                UIHelper.RunInUIThread(() => FinishClean(token.IsCancellationRequested, chosen));
            });
        }

        private List<CleanNeedsClosedProcess> _processesToClose = new List<CleanNeedsClosedProcess>();

        private void FinishClean(bool stopped, List<WindowsGarbageInfo> chosen)
        {
            if (stopped)
            {
                return;
            }
            GarbageCleanProgress = 100;
            CarbageCleanProgressInfos.ForEach(e => e.CurrentCleanStats = 2);
            SaveLastCleanSelection(chosen);
            UpdateSelectedTotalSize(true);
            IsCanClickCleanOperate = true;
            ChangeUIStatus(WindowsCleanViewType.AfterCleanPage);
        }

        /// <summary>
        /// 设置清理进度里大目录和子目录的状态：canClean 为可清理(0)，否则为清理中(1)
        /// </summary>
        private void UpdateCarbageCleanProgressInfos(List<CarbageCleanProgressInfo> infos, bool canClean)
        {
            if (infos == null)
            {
                return;
            }
            foreach (CarbageCleanProgressInfo info in infos)
            {
                info.CurrentCleanStats = canClean ? 0 : 1;
                info.CarbageCleanProgressItemInfos.ForEach(e => e.CurrentItemCleanStats = info.CurrentCleanStats);
            }
        }

        private void ResetCleanDatas()
        {
            SuccessCleanCarbageTotalSize = 0;
            NeedCanCleanCarbageTotalSize = 0;
            NeedCleanFilesTotalSize = 0;
            GarbageCleanProgress = 0;
            CurrentCleaningFilePath = null;
            CarbageCleanProgressInfos = null;
        }

        /// <summary>
        /// 按扫描结果刷新各大类的大小和数量；isStopClean 时清理已停止，页面回到可清理状态
        /// </summary>
        private void RefreshCategoryStates(bool isStopClean = false)
        {
            DownloadsRecycleBinTotalSize = EntriesOf(GarbageCategoryType.DownloadsRecycleBin).Sum(e => e.Size);
            SystemGarbageTotalSize = EntriesOf(GarbageCategoryType.System).Sum(e => e.Size);
            ApplicationCacheTotalSize = EntriesOf(GarbageCategoryType.Application).Sum(e => e.Size);
            BrowserCleanTotalSize = EntriesOf(GarbageCategoryType.Browser).Sum(e => e.Size);
            DownloadsRecycleBinTotalCount = EntriesOf(GarbageCategoryType.DownloadsRecycleBin).Count();
            SystemGarbageTotalCount = EntriesOf(GarbageCategoryType.System).Count();
            ApplicationCacheTotalCount = EntriesOf(GarbageCategoryType.Application).Count();
            BrowserCleanTotalCount = EntriesOf(GarbageCategoryType.Browser).Count();
            CurrentScanCarbageTotalSize = DownloadsRecycleBinTotalSize + SystemGarbageTotalSize + ApplicationCacheTotalSize + BrowserCleanTotalSize;
            RefreshSelectedDatas();
            if (isStopClean)
            {
                IsCanClickCleanOperate = true;
                ChangeUIStatus(WindowsCleanViewType.AfterScanPage);
            }
        }

        /// <summary>
        /// 是否还需要读取系统盘数据
        /// </summary>
        private bool NeedGetSystemDiskData()
        {
            return CurrentSystemPartInfos == null;
        }

        /// <summary>
        /// Reads the system disk's partitions from the last disk enumeration; true when the system
        /// partition is among them. Only an NTFS system partition can be extended.
        /// </summary>
        private bool IsSupportedSystemPartition()
        {
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Is_system_disk);
            CurrentSystemPartInfos = disk?.Partitions.ToList() ?? new List<PartitionInfo>();
            IsGetSystemDiskData = false;
            PartitionInfo system = CurrentSystemPartInfos.FirstOrDefault(e => e.Is_system_partition);
            IsCanPartExpansion = system != null && system.System_type == FileSystemType.NTFS;
            return system != null;
        }
        #endregion

        #region 基础库通信
        /// <summary>
        /// Sends a junk request to the base library and handles its replies; false when the base
        /// library could not be reached or the token ended the exchange.
        /// </summary>
        private bool SendToGarbageEngine<T>(WindowsGarbageCleanRequest_CmdType cmd, T data, CancellationToken token)
        {
            BaseLibCommunicationSendInfo<T> request = new BaseLibCommunicationSendInfo<T>
            {
                Request_cmd = (int)cmd,
                Module_id = ModuleIdType.WindowsPartitionMangerModuleId,
                Has_data = data != null,
                Data_size = JsonConvert.SerializeObject(data).Length,
                Data = data,
            };
            return NamePipeBaseLibrary.Instance.SendMsg(request.Json, OnGarbageEngineReply, token);
        }

        /// <summary>
        /// One reply of the base library; the exchange goes on while it reports Excuting.
        /// </summary>
        private bool OnGarbageEngineReply(BaseLibCommunicationInfo<string> e)
        {
            switch ((WindowsGarbageCleanDataType)e.Data_type)
            {
                case WindowsGarbageCleanDataType.WindowsGarbageScanProgress:
                case WindowsGarbageCleanDataType.GarbageCleaningFinish:
                    OnGarbageProgressReceived(e);
                    break;
                case WindowsGarbageCleanDataType.WindowsGarbageData:
                    foreach (WindowsGarbageInfo info in JsonConvert.DeserializeObject<List<WindowsGarbageInfo>>(e.Data))
                    {
                        info.IsChecked = true;
                        GarbageManager.ConvertBaseInfoToShowInfo(info);
                    }
                    break;
                case WindowsGarbageCleanDataType.WindowsGarbageStatisticsData:
                    List<GarbageStatisticsDataInfo> statistics = JsonConvert.DeserializeObject<List<GarbageStatisticsDataInfo>>(e.Data);
                    GarbageManager.UpdateStatisticsDataInfo(statistics);
                    CurrentScanCarbageTotalSize = statistics.Sum(o => o.TotalSize);
                    break;
                case WindowsGarbageCleanDataType.CheckCleanProcessStateResult:
                    _processesToClose = JsonConvert.DeserializeObject<List<CleanNeedsClosedProcess>>(e.Data) ?? new List<CleanNeedsClosedProcess>();
                    break;
            }
            return e.Status == StatusType.Excuting;
        }
        #endregion

        #region 选择
        /// <summary>
        /// The categories the last scan looked at.
        /// </summary>
        private IEnumerable<GarbageCategoryType> ScannedCategories()
        {
            return new[] { GarbageCategoryType.DownloadsRecycleBin, GarbageCategoryType.System, GarbageCategoryType.Application, GarbageCategoryType.Browser }
                .Where(e => EntriesOf(e).Any());
        }

        /// <summary>
        /// The entries the scan found in the category, if the category was chosen for the scan.
        /// </summary>
        private IEnumerable<WindowsGarbageInfo> EntriesOf(GarbageCategoryType category)
        {
            switch (category)
            {
                case GarbageCategoryType.DownloadsRecycleBin:
                    return IsCheckedDownloadsRecycleBin ? GarbageManager.GCRecycleBinAndDowloadsInfoCollection : Enumerable.Empty<WindowsGarbageInfo>();
                case GarbageCategoryType.Application:
                    return IsCheckedApplicationCache ? GarbageManager.GCAppLicationCacheInfoCollection : Enumerable.Empty<WindowsGarbageInfo>();
                case GarbageCategoryType.Browser:
                    return IsCheckedBrowserClean ? GarbageManager.GCBrowserCarbageInfoCollection : Enumerable.Empty<WindowsGarbageInfo>();
                default:
                    return IsCheckedSystemGarbage ? GarbageManager.GCSystemCarbageCollection : Enumerable.Empty<WindowsGarbageInfo>();
            }
        }

        private IEnumerable<WindowsGarbageInfo> AllEntries()
        {
            return new[] { GarbageCategoryType.DownloadsRecycleBin, GarbageCategoryType.System, GarbageCategoryType.Application, GarbageCategoryType.Browser }.SelectMany(EntriesOf);
        }

        /// <summary>
        /// How much of the entries is chosen: all, none or some, and their size.
        /// </summary>
        private static ObservableCollection<WindowsGarbageSelectedStateModel> SelectedStateOf(IEnumerable<WindowsGarbageInfo> entries)
        {
            List<WindowsGarbageInfo> list = entries.ToList();
            int chosen = list.Count(e => e.IsChecked);
            return new ObservableCollection<WindowsGarbageSelectedStateModel>
            {
                new WindowsGarbageSelectedStateModel
                {
                    GarbageSelectedStateType = chosen == 0 ? GarbageSelectedType.SelectedNull : chosen == list.Count ? GarbageSelectedType.SelectedAll : GarbageSelectedType.SelectedCurrent,
                    GarbageTotalSize = list.Where(e => e.IsChecked).Sum(e => e.Size),
                    IsShwoItem = list.Count > 0,
                }
            };
        }

        private static long SumSelectedSize(ObservableCollection<WindowsGarbageSelectedStateModel> datas)
        {
            return (long)datas.Where(e => e.GarbageSelectedStateType != GarbageSelectedType.SelectedNull).Sum(e => e.GarbageTotalSize);
        }

        private void RefreshSelectedDatas()
        {
            DownloadsRecycleBinSelectedDatas = SelectedStateOf(EntriesOf(GarbageCategoryType.DownloadsRecycleBin));
            SystemSelectedDatas = SelectedStateOf(EntriesOf(GarbageCategoryType.System));
            ApplicationSelectedDatas = SelectedStateOf(EntriesOf(GarbageCategoryType.Application));
            BrowserSelectedDatas = SelectedStateOf(EntriesOf(GarbageCategoryType.Browser));
            IsSelectedDownloadsRecycleBin = EntriesOf(GarbageCategoryType.DownloadsRecycleBin).Count(e => e.IsChecked);
            IsSelectedSystemGarbage = EntriesOf(GarbageCategoryType.System).Count(e => e.IsChecked);
            IsSelectedApplicationCache = EntriesOf(GarbageCategoryType.Application).Count(e => e.IsChecked);
            IsSelectedBrowserClean = EntriesOf(GarbageCategoryType.Browser).Count(e => e.IsChecked);
            DownloadsRecycleBinSelectedTotalSize = SumSelectedSize(DownloadsRecycleBinSelectedDatas);
            SystemGarbageSelectedTotalSize = SumSelectedSize(SystemSelectedDatas);
            ApplicationCacheSelectedTotalSize = SumSelectedSize(ApplicationSelectedDatas);
            BrowserCleanSelectedTotalSize = SumSelectedSize(BrowserSelectedDatas);
            SelectCleanableTotalSize = DownloadsRecycleBinSelectedTotalSize + SystemGarbageSelectedTotalSize + ApplicationCacheSelectedTotalSize + BrowserCleanSelectedTotalSize;
            RaisePropertyChanged(string.Empty);
        }

        private void ResetSelectedDatas()
        {
            DownloadsRecycleBinSelectedDatas = new ObservableCollection<WindowsGarbageSelectedStateModel>();
            SystemSelectedDatas = new ObservableCollection<WindowsGarbageSelectedStateModel>();
            ApplicationSelectedDatas = new ObservableCollection<WindowsGarbageSelectedStateModel>();
            BrowserSelectedDatas = new ObservableCollection<WindowsGarbageSelectedStateModel>();
            IsSelectedDownloadsRecycleBin = IsSelectedSystemGarbage = IsSelectedApplicationCache = IsSelectedBrowserClean = 0;
            DownloadsRecycleBinSelectedTotalSize = SystemGarbageSelectedTotalSize = ApplicationCacheSelectedTotalSize = BrowserCleanSelectedTotalSize = 0;
            SelectCleanableTotalSize = 0;
        }

        /// <summary>
        /// Chooses the entries below the row whose paths are among the selected ones, and gives the
        /// category's choice.
        /// </summary>
        private ObservableCollection<WindowsGarbageSelectedStateModel> BuildSelectedDatas(IEnumerable items, List<string> selectedPaths, GarbageCategoryType rowType, WindowsGarbageInfo info)
        {
            foreach (dynamic item in items ?? new object[0])
            {
                item.IsCheckedItem = selectedPaths.Contains((string)item.File_Path);
            }
            info.IsChecked = selectedPaths.Contains(info.Path);
            return SelectedStateOf(EntriesOf(rowType));
        }

        /// <summary>
        /// 选中或反选：1001 为扫描中的行，1003-1006 为四个大类（扫描前选扫描的大类，扫描后选清理的条目）
        /// </summary>
        private void UpdateGarbageSelected(int e, string rowId = null)
        {
            GarbageCategoryType category;
            switch (e)
            {
                case 1001:
                    CurrentScanPathStr = rowId;
                    return;
                case 1003:
                    category = GarbageCategoryType.DownloadsRecycleBin;
                    break;
                case 1004:
                    category = GarbageCategoryType.System;
                    break;
                case 1005:
                    category = GarbageCategoryType.Application;
                    break;
                case 1006:
                    category = GarbageCategoryType.Browser;
                    break;
                default:
                    return;
            }
            if (WindowsCleanView == WindowsCleanViewType.StartInitPage)
            {
                IsCheckedDownloadsRecycleBin ^= category == GarbageCategoryType.DownloadsRecycleBin;
                IsCheckedSystemGarbage ^= category == GarbageCategoryType.System;
                IsCheckedApplicationCache ^= category == GarbageCategoryType.Application;
                IsCheckedBrowserClean ^= category == GarbageCategoryType.Browser;
                RaisePropertyChanged(string.Empty);
                return;
            }
            List<WindowsGarbageInfo> entries = EntriesOf(category).ToList();
            bool choose = !entries.All(o => o.IsChecked);
            entries.ForEach(o => o.IsChecked = choose);
            RefreshSelectedDatas();
        }

        /// <summary>
        /// The category given by name or number (GarbageCategoryType) is chosen or left.
        /// </summary>
        private void UpdateGarbageSelected(object e)
        {
            if (Enum.TryParse(e?.ToString(), out GarbageCategoryType category))
            {
                UpdateGarbageSelected(GetCategoryCommandId((int)category));
            }
        }

        /// <summary>
        /// 选中上次清理的垃圾项
        /// </summary>
        private void SelectLastCleanItem()
        {
            List<WinGarbageCleanSelectedConfig> configs = File.Exists(LastCleanSelectionPath)
                ? JsonConvert.DeserializeObject<List<WinGarbageCleanSelectedConfig>>(File.ReadAllText(LastCleanSelectionPath)) ?? new List<WinGarbageCleanSelectedConfig>()
                : new List<WinGarbageCleanSelectedConfig>();
            foreach (WindowsGarbageInfo entry in AllEntries())
            {
                entry.IsChecked = configs.Any(o => o.SelectedPath == entry.Path);
            }
            if (configs.Count > 0)
            {
                // Each category is read back with its first row of this scan.
                foreach (GarbageCategoryType category in new[] { GarbageCategoryType.DownloadsRecycleBin, GarbageCategoryType.Application, GarbageCategoryType.Browser })
                {
                    WindowsGarbageInfo row = EntriesOf(category).FirstOrDefault() ?? NewRowOf(category);
                    configs.Where(o => o.RowType == (int)category).ToList().ForEach(o => o.RowInfo = row);
                    if (!configs.Any(o => o.RowType == (int)category))
                    {
                        configs.Add(new WinGarbageCleanSelectedConfig { RowType = (int)category, RowInfo = row });
                    }
                }
            }
            ApplyDefaultSelection(configs);
            UpdateSelectedTotalSize(false);
        }

        private static WindowsGarbageInfo NewRowOf(GarbageCategoryType category)
        {
            switch (category)
            {
                case GarbageCategoryType.DownloadsRecycleBin:
                    return new GCRecycleBinAndDowloadsInfo();
                case GarbageCategoryType.Application:
                    return new GCAppLicationCacheInfo();
                default:
                    return new GCBrowserCarbageInfo();
            }
        }

        /// <summary>
        /// Keeps the paths of this clean for the next "select last clean".
        /// </summary>
        private void SaveLastCleanSelection(List<WindowsGarbageInfo> chosen)
        {
            List<WinGarbageCleanSelectedConfig> configs = chosen.Select(e => new WinGarbageCleanSelectedConfig
            {
                RowType = (int)CategoryOf(e),
                SelectedPath = e.Path,
                Garbage_SubType = (int)e.Trash_type,
                App_Name = e.Name,
            }).ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(LastCleanSelectionPath));
            File.WriteAllText(LastCleanSelectionPath, JsonConvert.SerializeObject(configs));
            IsHaveSelectedLastItemEnabled = true;
        }

        private static GarbageCategoryType CategoryOf(WindowsGarbageInfo e)
        {
            return e is GCRecycleBinAndDowloadsInfo ? GarbageCategoryType.DownloadsRecycleBin
                : e is GCAppLicationCacheInfo ? GarbageCategoryType.Application
                : e is GCBrowserCarbageInfo ? GarbageCategoryType.Browser
                : GarbageCategoryType.System;
        }
        #endregion

        #region 页面
        /// <summary>
        /// 切换页面状态
        /// </summary>
        private void ChangeUIStatus(WindowsCleanViewType view)
        {
            WindowsCleanView = view;
            IsEnabledStartBtn = view != WindowsCleanViewType.StartGarbageScanning && view != WindowsCleanViewType.StartCleanRubbish;
            IsCanClickCleanOperate = view == WindowsCleanViewType.AfterScanPage;
            UpdateMainHeadInfo();
        }

        /// <summary>
        /// Puts the cleanup's head line over the screen; its text follows the scan and the clean.
        /// </summary>
        private void ApplyMainHeadInfo()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (MainWindowVM.Instance != null)
                {
                    MainWindowVM.Instance.CurrentMainHead = new MainHead
                    {
                        HeadStr = Languages.Current.Swps_No_130,
                        HeadStr_en = Languages.Current.Swps_No_130,
                        ContentStr = string.Empty,
                        ContentStr_en = string.Empty,
                        ShowLoadingBar = false,
                    };
                }
            });
        }

        private static string FormatSize(long size)
        {
            return SizeStringHelper.ByteToString(size, 2, showUnit: true);
        }

        /// <summary>
        /// 资源注销：停止扫描和清理
        /// </summary>
        private void Dispose()
        {
            CloseScanTimer();
            StopScanProcess();
            _cleanCancellation?.Cancel();
        }

        /// <summary>
        /// 点击详情：在详情窗口里选择要清理的条目，可直接开始清理
        /// </summary>
        private void ShowCarbageDetailsByRowId(string rowID)
        {
            WindowsCleanDialogResult result = DialogHelper.ShowWindowsCleanDetailDialog(rowID, IsCheckedDownloadsRecycleBin, IsCheckedSystemGarbage);
            RefreshSelectedDatas();
            if (result != null && result.IsNowGotoClean)
            {
                StartCleanCarbageFiles();
            }
        }

        /// <summary>
        /// 显示注册提示：垃圾清理的购买窗口
        /// </summary>
        private void ShowRegisterTip(string gaLabel, string tip)
        {
            _logger.Info("Register tip: " + gaLabel + " " + tip);
            DialogHelper.ShowWindowsCleanBuyDialog(gaLabel);
        }

        /// <summary>
        /// The cleanup's feedback goes to the log; no server receives it.
        /// </summary>
        private void ReportCleanFeedback(string sizeText, long size, string selectedDatasJson, string label)
        {
            _logger.Info($"Cleanup feedback {label}: {sizeText} ({size} bytes) {selectedDatasJson}");
        }

        /// <summary>
        /// 收集反馈用的垃圾扫描文件
        /// </summary>
        private void GetAllDatasToFeedbackFilePath()
        {
            PrepareFeedbackCacheFiles();
        }

        /// <summary>
        /// Reads a JSON array of rows into the table; a missing file leaves it empty.
        /// </summary>
        private static void LoadJsonToDataTable(DataTable table, string path)
        {
            if (File.Exists(path))
            {
                DataTable rows = JsonConvert.DeserializeObject<DataTable>(File.ReadAllText(path));
                if (rows != null)
                {
                    table.Merge(rows);
                }
            }
        }

        /// <summary>
        /// 返回首页
        /// </summary>
        private void WindowsGarbageReturnHome()
        {
            CancelGarbageScan();
            _cleanCancellation?.Cancel();
            ResetCleanDatas();
            ChangeUIStatus(WindowsCleanViewType.StartInitPage);
            MainWindowVM.Instance.GoHome();
        }

        /// <summary>
        /// 空间不足时迁移系统：跳转到系统克隆页面
        /// </summary>
        private void DropToSystemClone()
        {
            MainWindowVM.Instance.Navigate("CloneSystemDisk");
        }

        /// <summary>
        /// The cleanup guide opens once a run, over the first visit of this screen, for the system disk.
        /// </summary>
        private void ShowExpandPartGuideOnce()
        {
            if (_guideShown)
            {
                return;
            }
            _guideShown = true;
            IsSupportedSystemPartition();
            DialogHelper.ShowWinCleanExpandPartGuide(App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Is_system_disk));
        }

        /// <summary>
        /// The guide sends its choice, then its disk: clean the system disk, or extend its partition.
        /// </summary>
        private void RegisterGuideMessages()
        {
            Messenger.Default.Register<TipsMessage>(this, e => _guideChoice = e);
            Messenger.Default.Register<DiskInfo>(this, e =>
            {
                TipsMessage choice = _guideChoice;
                _guideChoice = null;
                if (choice == null)
                {
                    return;
                }
                if (choice.ExpPart)
                {
                    DropToExtend();
                }
                else if (choice.AutoClean)
                {
                    StartWindowsGarbageScan();
                }
            });
        }
        #endregion
    }
}
