/*
 * Drives a Windows junk-cleaning page: it starts and stops a scan, turns progress messages into
 * the page's state, applies saved selections, and starts or stops cleaning. Page state lives in
 * plain auto-properties with no change notification, such as the view stage, the per-category
 * totals, counts, selected sizes, selected path collections and progress values. After progress
 * changes, UpdateMainHeadInfo raises a change for every property and rebuilds the main window's
 * header text. Progress arrives as "|"-separated strings in OnGarbageProgressReceived. How they
 * are read depends on whether WindowsCleanView is in the scanning or the cleaning stage. Around
 * this flow sit registration checks, feedback reporting, and copying the scan files into a per-run
 * cache folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;
using System.Windows;
using System.Threading.Tasks;
using System.Data;
using WindowsPartitionManager.Models.WinowsCleanModels;
using System.Timers;
using WindowsPartitionManager.Language;
using TS.Common;
using TS.MvvmLight.Command;
using System.Collections.ObjectModel;
using WindowsPartitionManager.Common;
using TS.Base;
using TSEmbeddedPurchase;
using TS.CommonRegister;
using TS.CommonRegister.Model;
using TS.Json;
using NLog;

namespace WindowsPartitionManager.ViewModels
{
    public partial class WindowsGarbageCleanPageVM : PageVMBase
    {
        #region 此页面全局变量
        /// <summary>
        /// 保存Windows垃圾清理配置文件名
        /// </summary>
        readonly string strSaveWindowsCleanConfigFileName = "WindowsPartitionManager_WindowsGarbageClean.json";
        /// <summary>
        /// 保存日志 带颜色数据的文件名
        /// </summary>
        readonly string strSaveJsonLogColorTxtFileName = "Windows-Garbage-Clean-Log-Color.txt";
        /// <summary>
        /// 记录 扫描垃圾时开始时间
        /// </summary>
        DateTime ScanClickStartTime = DateTime.Now;
        #endregion

        #region 此页面全局参数
        /// <summary>
        /// 当前View显示状态:  0=启动初始页面  1=扫描垃圾ing  2=扫描垃圾结束  3=清理垃圾ing  4=清理垃圾结束
        /// </summary>
        public WindowsCleanViewType WindowsCleanView { get; set; }
        /// <summary>
        /// 是否选中了  下载 - 回收站
        /// </summary>
        public bool IsCheckedDownloadsRecycleBin
        {
            // Like every property in this block, this is a plain auto-property that raises no
            // change notification of its own. The view sees new values when UpdateMainHeadInfo
            // raises PropertyChanged with an empty name.
            get;
            set;
        } = true;
        /// <summary>
        /// 是否选中了  系统垃圾
        /// </summary>
        public bool IsCheckedSystemGarbage
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 是否选中了  应用软件缓存
        /// </summary>
        public bool IsCheckedApplicationCache
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 是否选中了  浏览器清理
        /// </summary>
        public bool IsCheckedBrowserClean
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 扫描 开始按钮 是否可用
        /// </summary>
        public bool IsEnabledStartBtn
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 当前垃圾扫描的路径
        /// </summary>
        public string CurrentScanPathStr
        {
            get;
            set;
        }
        /// <summary>
        /// windows垃圾扫描耗时
        /// </summary>
        public TimeSpan ScanTotalCostTime
        {
            // UpdateMainHeadInfo formats this with "hh\:mm\:ss". hh is only the hours part of the
            // TimeSpan, so a scan over a day long shows no days.
            get;
            set;
        } = new TimeSpan(0, 0, 0);
        /// <summary>
        /// 垃圾扫描进度条值
        /// </summary>
        public int GarbageScanProgress
        {
            // Once this reaches 99, OnGarbageProgressReceived stops overwriting it, so later scan
            // messages leave the bar at 99.
            get;
            set;
        } = 0;
        /// <summary>
        /// 扫描出来的垃圾总大小
        /// </summary>
        public long CurrentScanCarbageTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 是否可以点击清理垃圾的操作
        /// </summary>
        public bool IsCanClickCleanOperate
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 垃圾清理进度条百分比
        /// </summary>
        public double GarbageCleanProgress
        {
            // Declared as double but filled from an int parsed out of the progress message. Like
            // the scan bar, it is frozen once it equals 99.
            get;
            set;
        } = 0;
        /// <summary>
        /// 是否正在获取系统盘数据
        /// </summary>
        public bool IsGetSystemDiskData
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 是否可以进行分区扩容
        /// </summary>
        public bool IsCanPartExpansion
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 当前系统盘磁盘分区信息
        /// </summary>
        public List<PartitionInfo> CurrentSystemPartInfos
        {
            // Starts as null, not as an empty list, so any reader must allow for no partition data
            // having been loaded.
            get;
            set;
        } = null;
        /// <summary>
        /// 当前正在扫描的垃圾大类目录名 - 垃圾清理进度条那里展示的数据
        /// </summary>
        public List<CarbageCleanProgressInfo> CarbageCleanProgressInfos
        {
            get;
            set;
        }
        /// <summary>
        /// 当前正在扫描或清理哪个文件 - 垃圾清理的进度条下面展示
        /// </summary>
        public string CurrentCleaningFilePath
        {
            get;
            set;
        }
        /// <summary>
        /// 用户是否已经注册
        /// </summary>
        public bool UserIsRegister
        {
            get;
            set;
        }
        /// <summary>
        /// 成功清理的总大小
        /// </summary>
        public long SuccessCleanCarbageTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 垃圾清理状态下 能清理的垃圾总大小  忽略的文件 本来就是清理失败的
        /// </summary>
        public long NeedCanCleanCarbageTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 垃圾清理 回收站 日志文件 临时文件 删除之前的容量大小
        /// </summary>
        public long NeedCleanFilesTotalSize
        {
            // Filled during cleaning from the third "|" field of each progress message.
            // UpdateSelectedTotalSize reports it both as text and as a number.
            get;
            set;
        } = 0;
        /// <summary>
        /// 当前页面选中的可清理总大小
        /// </summary>
        public double SelectCleanableTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 垃圾选中数量 - 回收站和下载目录
        /// </summary>
        public int IsSelectedDownloadsRecycleBin
        {
            // Despite the Is prefix this is an int count. UpdateSelectedTotalSize writes it into
            // the feedback JSON next to the category's total count.
            get;
            set;
        } = 0;
        /// <summary>
        /// 垃圾选中数量 - 系统目录
        /// </summary>
        public int IsSelectedSystemGarbage
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 垃圾选中数量 - 应用缓存
        /// </summary>
        public int IsSelectedApplicationCache
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 垃圾选中数量 - 浏览器
        /// </summary>
        public int IsSelectedBrowserClean
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 回收站和下载目录总大小
        /// </summary>
        public long DownloadsRecycleBinTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 系统垃圾目录总大小
        /// </summary>
        public long SystemGarbageTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 应用软件缓存总大小
        /// </summary>
        public long ApplicationCacheTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 浏览器垃圾目录总大小
        /// </summary>
        public long BrowserCleanTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 回收站和下载目录总数量
        /// </summary>
        public int DownloadsRecycleBinTotalCount
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 系统垃圾目录总数量
        /// </summary>
        public int SystemGarbageTotalCount
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 应用软件缓存总数量
        /// </summary>
        public int ApplicationCacheTotalCount
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 浏览器垃圾目录总数量
        /// </summary>
        public int BrowserCleanTotalCount
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 回收站和下载目录 选中要删除大小
        /// </summary>
        public long DownloadsRecycleBinSelectedTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 系统垃圾目录 选中要删除大小
        /// </summary>
        public long SystemGarbageSelectedTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 应用软件缓存 选中要删除大小
        /// </summary>
        public long ApplicationCacheSelectedTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 浏览器垃圾目录 选中要删除大小
        /// </summary>
        public long BrowserCleanSelectedTotalSize
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// 回收站和下载目录 是否需要被本工具清理
        /// </summary>
        public bool DownloadsRecycleBinNeedTrigger
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 系统垃圾目录 是否需要被本工具清理
        /// </summary>
        public bool SystemNeedTrigger
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 应用软件缓存 是否需要被本工具清理
        /// </summary>
        public bool ApplicationNeedTrigger
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 浏览器垃圾目录 是否需要被本工具清理
        /// </summary>
        public bool BrowserNeedTrigger
        {
            get;
            set;
        } = true;
        /// <summary>
        /// 保存回收站和下载目录 被用户选择的 垃圾，然后其他垃圾清理时 计算保存路径， 路径会进行截取，最终如果保存的是目录路径，则目录下要全删除掉
        /// </summary>
        public ObservableCollection<WindowsGarbageSelectedStateModel> DownloadsRecycleBinSelectedDatas
        {
            get;
            set;
        } = new ObservableCollection<WindowsGarbageSelectedStateModel>();
        /// <summary>
        /// 保存系统垃圾目录 被用户选择的 垃圾，然后其他垃圾清理时 计算保存路径， 路径会进行截取，最终如果保存的是目录路径，则目录下要全删除掉
        /// </summary>
        public ObservableCollection<WindowsGarbageSelectedStateModel> SystemSelectedDatas
        {
            get;
            set;
        } = new ObservableCollection<WindowsGarbageSelectedStateModel>();
        /// <summary>
        /// 保存应用软件缓存 被用户选择的 垃圾，然后其他垃圾清理时 计算保存路径， 路径会进行截取，最终如果保存的是目录路径，则目录下要全删除掉
        /// </summary>
        public ObservableCollection<WindowsGarbageSelectedStateModel> ApplicationSelectedDatas
        {
            get;
            set;
        } = new ObservableCollection<WindowsGarbageSelectedStateModel>();
        /// <summary>
        /// 保存浏览器垃圾目录 被用户选择的 垃圾，然后其他垃圾清理时 计算保存路径， 路径会进行截取，最终如果保存的是目录路径，则目录下要全删除掉
        /// </summary>
        public ObservableCollection<WindowsGarbageSelectedStateModel> BrowserSelectedDatas
        {
            get;
            set;
        } = new ObservableCollection<WindowsGarbageSelectedStateModel>();
        /// <summary>
        /// 是否可以选中上次清理的垃圾项
        /// </summary>
        public bool IsHaveSelectedLastItemEnabled
        {
            get;
            set;
        }
        #endregion

        #region 全局函数
        /// <summary>
        /// Guide messages are registered once per instance, when the view model is created, not on
        /// each page load.
        /// </summary>
        public WindowsGarbageCleanPageVM()
        {
            RegisterGuideMessages();
        }
        #endregion

        #region 数据加载 PageVMBase virtual 函数
        /// <summary>
        /// 取消当前操作
        /// </summary>
        protected override void CancelCurrOperate()
        {
            // The view state is switched first, so anything ApplyMainHeadInfo reads already sees
            // StartInitPage.
            ChangeUIStatus(WindowsCleanViewType.StartInitPage);

            ApplyMainHeadInfo();
        }
        protected override void OnPageLoaded()
        {
            // The loading overlay and its text are set on the calling thread before the background
            // work starts.
            LoadingVisibility = Visibility.Visible;
            LoadingInfo = $"{Languages.Current.S_Loading}";

            // The half-second wait runs on a thread-pool task so the page can render while the
            // overlay is shown.
            System.Threading.Tasks.Task.Run(() =>
            {
                // The flag is set to true here, so the branch below runs on every page load.
                UserIsRegister = true;

                if (UserIsRegister)
                {
                    // A blocking wait on the background thread keeps the overlay up for at least
                    // 500 ms.
                    System.Threading.Tasks.Task.Delay(500).Wait();

                    ExecuteStartWindowsGarbageScanCommond.RaiseCanExecuteChanged();

                    // Overlay properties and the guide belong to the UI, so they are marshalled to
                    // the UI thread. The overlay is cleared before the guide is shown.
                    UIHelper.RunInUIThread(() =>
                    {
                        LoadingVisibility = Visibility.Collapsed;
                        LoadingInfo = string.Empty;

                        ShowExpandPartGuideOnce();
                    });
                }
            });
        }
        /// <summary>
        /// Each unload disposes this view model.
        /// </summary>
        protected override void OnPageUnLoaded()
        {
            // 资源注销
            Dispose();
        }
        #endregion

        #region 命令
        /// <summary>
        /// Each read of a command property builds a new DelegateCommand around its handler. Every
        /// command property below follows the same pattern.
        /// </summary>
        public DelegateCommand ExecuteStartWindowsGarbageScanCommond
        {
            get
            {
                return new DelegateCommand(StartWindowsGarbageScan);
            }
        }
        public DelegateCommand ExecuteStopWindowsGarbageScanCommond
        {
            get
            {
                return new DelegateCommand(StopWindowsGarbageScan);
            }
        }
        public DelegateCommand ExecuteWindowsGarbageReturnHomeCommond
        {
            get
            {
                return new DelegateCommand(WindowsGarbageReturnHome);
            }
        }
        /// <summary>
        /// The parameter is expected to be a row id string; other parameter types are dropped in
        /// ShowCarbageDetails.
        /// </summary>
        public DelegateCommand<object> ExecuteCarbageDetailsShowCommond
        {
            get
            {
                return new DelegateCommand<object>(ShowCarbageDetails);
            }
        }
        /// <summary>
        /// The command parameter is forwarded untouched to UpdateGarbageSelected.
        /// </summary>
        public DelegateCommand<object> ExecuteCarbageDetailsSelectCommond
        {
            get
            {
                return new DelegateCommand<object>(SelectCarbageDetails);
            }
        }
        public DelegateCommand ExecuteStartCleanCarbageFilesCommond
        {
            get
            {
                return new DelegateCommand(StartCleanCarbageFiles);
            }
        }
        public DelegateCommand ExecuteDropToExtendCommond
        {
            get
            {
                return new DelegateCommand(DropToExtend);
            }
        }
        public DelegateCommand ExecuteDropToSystemCloneCommond
        {
            get
            {
                return new DelegateCommand(DropToSystemClone);
            }
        }
        public DelegateCommand ExecuteStopCleanCarbageFilesCommond
        {
            get
            {
                return new DelegateCommand(StopCleanCarbageFiles);
            }
        }
        public DelegateCommand ExecuteGotoRegisterCommond
        {
            get
            {
                return new DelegateCommand(GotoRegister);
            }
        }
        public DelegateCommand ExecuteCleanSuccessReturnHomeCommond
        {
            get
            {
                return new DelegateCommand(CleanSuccessReturnHome);
            }
        }
        public DelegateCommand ExecuteSelectedLastCleanItemCommond
        {
            get
            {
                return new DelegateCommand(SelectLastCleanItem);
            }
        }
        #endregion

        #region 垃圾清理任务操作
        /// <summary>
        /// 停止垃圾扫描
        /// </summary>
        private void StopWindowsGarbageScan()
        {
            // The Start button is re-enabled first. Then the scan timer is closed, the scan
            // process is stopped and the scan data is reset, in that order, before the view
            // changes.
            IsEnabledStartBtn = true;

            CloseScanTimer();

            StopScanProcess();

            ResetScanDatas();

            // On the application's first launch the main window reloads its page content instead
            // of sending this page back to its start view.
            if (App.Settings.IsFirstLaunch)
            {
                ((MainWindow)Application.Current.MainWindow).LoadPageContent();
            }
            else
            {
                ChangeUIStatus(WindowsCleanViewType.StartInitPage);
            }
        }
        /// <summary>
        /// windows垃圾清理  点击详情按钮操作
        /// </summary>
        /// <param name="e"></param>
        private void ShowCarbageDetails(object e)
        {
            // "as string" gives null for a non-string parameter, and IsNullOrEmpty then filters
            // out both null and an empty id.
            var rowID = e as string;
            if (!string.IsNullOrEmpty(rowID))
            {
                ShowCarbageDetailsByRowId(rowID);
            }
        }
        /// <summary>
        /// windows垃圾清理  选中或反选垃圾项
        /// </summary>
        /// <param name="e"></param>
        private void SelectCarbageDetails(object e)
        {
            UpdateGarbageSelected(e);
        }
        /// <summary>
        /// 开始清理垃圾文件 
        /// </summary>
        private void StartCleanCarbageFiles()
        {
            // The clean action is disabled before the command is sent, so the bound control is off
            // while cleaning runs.
            IsCanClickCleanOperate = false;

            SendCleanCommand();
        }
        /// <summary>
        /// 垃圾清理空间不足，跳转到分区扩容页面进行扩容处理
        /// </summary>
        private void DropToExtend()
        {
            // IsCanPartExpansion defaults to true. When it is true the main window switches to the
            // partition-extension content; otherwise a warning box is shown and nothing navigates.
            if (IsCanPartExpansion)
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                mainWindow.toPageCommon("MinCpageContent", "Content_Type_Partition_Ext");
            }
            else
            {
                WindowsPartitionManager.Common.MessageBox.Show($"{Languages.Current.Swps_No_407}", "",
                    System.Windows.MessageBoxButton.OK, Models.MsgType.Warn);
            }
        }
        /// <summary>
        /// 停止垃圾清理文件  
        /// </summary>
        private void StopCleanCarbageFiles()
        {
            // 将当前大目录和子目录设置为可清理状态
            UpdateCarbageCleanProgressInfos(CarbageCleanProgressInfos, true);

            // The same SendCleanCommand is used to start cleaning. Here it runs after the current
            // category and its subfolders are marked cleanable again, and before the category
            // states are refreshed with true.
            SendCleanCommand();

            RefreshCategoryStates(true);
        }
        /// <summary>
        /// 打开注册页面
        /// </summary>
        private void GotoRegister()
        {
            try
            {
                // The registration window gets its settings from this RegistrationMode: logo
                // image, product type from SystemType, app version, and a task model that asks for
                // the MAC address.
                RegistrationMode mydata = new RegistrationMode();

                mydata.borderLabel = "垃圾清理需要注册，显示此窗口";

                // The logo path is the application base directory joined with a relative Resources
                // path by plain string concatenation.
                string LogoPath = AppDomain.CurrentDomain.BaseDirectory + @"Resources\backimg.jpg";
                mydata.LogoPath = LogoPath;
                mydata.productType = SystemType;

                mydata.verificationCodeType = 0;

                mydata.productVersion = App.Settings.AppVersion;

                TasksModel tasksModel = new TasksModel();
                tasksModel.MacAddress = true;
                mydata.tasksModel = tasksModel;

                FormMain formMain = new FormMain();
                // IntPtr.Zero is passed as the owner window handle. CloseForm runs after
                // ShowRegisterWindow returns, and any exception in this method is caught and
                // dropped.
                formMain.ShowRegisterWindow(mydata, IntPtr.Zero);
                formMain.CloseForm();
            }
            catch (Exception error)
            {

            }
        }
        /// <summary>
        /// 清理成功后返回首页
        /// </summary>
        private void CleanSuccessReturnHome()
        {
            // Clean results are reset first. Then the same path as stopping a scan clears scan
            // data and returns to the start view, or reloads the main window content on first
            // launch.
            ResetCleanDatas();

            StopWindowsGarbageScan();
        }
        /// <summary>
        /// 回收站 下载目录 
        /// </summary>
        private void SelectDownloadsRecycleBin()
        {
            // 1003 is the id GetCategoryCommandId returns for the downloads and recycle bin
            // category. The next three methods pass 1004, 1005 and 1006 for system, application
            // and browser.
            UpdateGarbageSelected(1003);
        }
        /// <summary>
        /// 系统垃圾
        /// </summary>
        private void SelectSystemGarbage()
        {
            UpdateGarbageSelected(1004);
        }
        /// <summary>
        /// 应用软件缓存
        /// </summary>
        private void SelectApplicationCache()
        {
            UpdateGarbageSelected(1005);
        }
        /// <summary>
        /// 浏览器清理
        /// </summary>
        private void SelectBrowserClean()
        {
            UpdateGarbageSelected(1006);
        }
        /// <summary>
        /// 选中垃圾文件时 更新总大小
        /// </summary>
        /// <param name="IsUseRecApply"></param>
        private void UpdateSelectedTotalSize(bool IsUseRecApply)
        {
            // With false, the selected collections are rebuilt before summing. With true, the four
            // collections are summed as they stand.
            if (IsUseRecApply == false)
            {
                RefreshSelectedDatas();
            }

            // actualCleanSize adds the selected sizes from all four collections. totalScanSize
            // adds the four category totals, so totals of 100, 200, 300 and 400 give 1000.
            long actualCleanSize = SumSelectedSize(DownloadsRecycleBinSelectedDatas)
                + SumSelectedSize(SystemSelectedDatas)
                + SumSelectedSize(ApplicationSelectedDatas)
                + SumSelectedSize(BrowserSelectedDatas);

            long totalScanSize = DownloadsRecycleBinTotalSize + SystemGarbageTotalSize + ApplicationCacheTotalSize + BrowserCleanTotalSize;

            // In this verbatim interpolated string, {{ and }} become literal braces and "" becomes
            // one quote. The result is a JSON object whose keys are localized strings: counts per
            // category, the two sizes, and registration as 1 or 0.
            string selectedDatasjsonStr = $@"{{
                ""{Languages.Current.Swps_No_130}"":
                    {{
                    ""{Languages.Current.Swps_No_51}"":{DownloadsRecycleBinTotalCount},
                    ""{Languages.Current.Swps_No_74}"":{IsSelectedDownloadsRecycleBin},
                    ""{Languages.Current.Swps_No_75}"":{SystemGarbageTotalCount},
                    ""{Languages.Current.Swps_No_76}"":{IsSelectedSystemGarbage},
                    ""{Languages.Current.Swps_No_77}"":{ApplicationCacheTotalCount},
                    ""{Languages.Current.Swps_No_78}"":{IsSelectedApplicationCache},
                    ""{Languages.Current.Swps_No_79}"":{BrowserCleanTotalCount},
                    ""{Languages.Current.Swps_No_80}"":{IsSelectedBrowserClean},
                    ""{Languages.Current.Swps_No_131}"":{totalScanSize},
                    ""{Languages.Current.Swps_No_132}"":{actualCleanSize},
                    ""{Languages.Current.Swps_No_66}"":{(UserIsRegister ? 1 : 0)}
                }}
            }}";

            // NeedCleanFilesTotalSize is passed twice, once as text and once as a number, along
            // with the JSON built above.
            ReportCleanFeedback(NeedCleanFilesTotalSize.ToString(), NeedCleanFilesTotalSize, selectedDatasjsonStr,
                AppStoreInfo.Instance.R_YJ_KUAI_SAO_HUI_SHOU_ZHAN_317_M746);
        }
        /// <summary>
        /// 根据垃圾大类获取对应的选中指令编号
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private int GetCategoryCommandId(int e)
        {
            // Maps a category to a selection command id. Windows and CurrentUser both map to 1004,
            // so system garbage covers both. Any value not listed falls back to 1003, the same id
            // as downloads and recycle bin.
            if (e == (int)GarbageCategoryType.DownloadsRecycleBin)
            {
                return 1003;
            }
            else if (e == (int)GarbageCategoryType.Windows)
            {
                return 1004;
            }
            else if (e == (int)GarbageCategoryType.CurrentUser)
            {
                return 1004;
            }
            else if (e == (int)GarbageCategoryType.Application)
            {
                return 1005;
            }
            else if (e == (int)GarbageCategoryType.Browser)
            {
                return 1006;
            }

            return 1003;
        }
        /// <summary>
        /// 检查是否注册
        /// </summary>
        /// <param name="gaLabel"></param>
        /// <returns></returns>
        public bool CheckRegister(string gaLabel)
        {
            // On first launch the check passes without reading any registration data or showing a
            // tip.
            if (App.Settings.IsFirstLaunch)
            {
                // 如果第一次启动 则不提示注册
                return true;
            }

            // The cached registration status is only examined in the WindowsPARTS and WPMTry
            // modes. In any other mode the method goes straight to the tip and returns false.
            if (App.Settings.SoftWareIdentifyMode == SystemType.WindowsPARTS ||
                 App.Settings.SoftWareIdentifyMode == SystemType.WPMTry)
            {
                RegisterStatusInfo registerStatus = GlobalAppData.Instance.LocalRegisterStatusCache;

                // A missing cache returns false without showing the registration tip.
                if (registerStatus == null)
                {
                    return false;
                }

                // The enterprise flag or any of the five listed token types is enough to pass.
                if (registerStatus.isEnterprise ||
                    registerStatus.code == TokenType.QYXL ||
                    registerStatus.code == TokenType.QYYJ ||
                    registerStatus.code == TokenType.QYYJLS ||
                    registerStatus.code == TokenType.QYNJ ||
                    registerStatus.code == TokenType.QYNJLS)
                {
                    return true;
                }

                // Contains is case-sensitive, so only an upper-case "W" anywhere in the code
                // passes.
                if (registerStatus.registerCode != null && registerStatus.registerCode.Contains("W"))
                {
                    return true;
                }
            }

            // Every path that reaches here shows the tip, labelled with gaLabel, and reports not
            // registered.
            ShowRegisterTip(gaLabel, "");

            return false;
        }
        /// <summary>
        /// 更新垃圾清理 进度条上面的文字信息
        /// </summary>
        private void UpdateMainHeadInfo()
        {
            // All work happens on the UI thread, so callers may invoke this from background
            // progress handlers.
            UIHelper.RunInUIThread(() =>
            {
                // The page's results are plain properties: the view reads them all again here.
                RaisePropertyChanged(string.Empty);

                // mainHead is null when the DataContext is not a MainWindowVM or no header is set.
                // The null checks then skip the text update and the header is not replaced.
                MainHead mainHead = (MainWindow.Instance.DataContext as MainWindowVM)?.CurrentMainHead;

                switch (WindowsCleanView)
                {
                    case WindowsCleanViewType.StartInitPage:
                        {
                            break;
                        }
                    case WindowsCleanViewType.StartGarbageScanning:
                        {
                            // The header reads progress, found size and elapsed time. Progress 45,
                            // size 1.2 GB and 65 seconds give the text for 68, then "45%，", then
                            // the text for 69, the formatted size, the text for 121, the text for
                            // 67, and "00:01:05".
                            if (mainHead != null)
                            {
                                mainHead.ContentStr = Languages.Current.Swps_No_68
                                + GarbageScanProgress + "%，"
                                + Languages.Current.Swps_No_69
                                + FormatSize(CurrentScanCarbageTotalSize)
                                + Languages.Current.Swps_No_121
                                + Languages.Current.Swps_No_67
                                + ScanTotalCostTime.ToString(@"hh\:mm\:ss");
                            }
                            break;
                        }
                    case WindowsCleanViewType.AfterScanPage:
                        {
                            if (mainHead != null)
                            {
                                mainHead.ContentStr = Languages.Current.Swps_No_69
                                    + FormatSize(CurrentScanCarbageTotalSize)
                                    + Languages.Current.Swps_No_121
                                    + Languages.Current.Swps_No_67
                                    + ScanTotalCostTime.ToString(@"hh\:mm\:ss");
                            }
                            break;
                        }
                    case WindowsCleanViewType.StartCleanRubbish:
                        {
                            if (mainHead != null)
                            {
                                // GarbageCleanProgress is a double, so a whole value such as 45
                                // prints as "45" before the "%，" suffix.
                                mainHead.ContentStr = Languages.Current.Swps_No_70
                                + GarbageCleanProgress + "%，"
                                + Languages.Current.Swps_No_71
                                + FormatSize(SuccessCleanCarbageTotalSize)
                                + Languages.Current.Swps_No_121;
                            }
                            break;
                        }
                    case WindowsCleanViewType.AfterCleanPage:
                        {
                            if (mainHead != null)
                            {
                                mainHead.ContentStr = Languages.Current.Swps_No_71
                                    + FormatSize(SuccessCleanCarbageTotalSize)
                                    + Languages.Current.Swps_No_121;
                            }
                            break;
                        }
                    default:
                        break;
                }

                // Assigning null and then a fresh copy makes CurrentMainHead change twice, so
                // bindings on it re-read every field. That includes the ContentStr just written on
                // the old instance.
                if (mainHead == null)
                {
                    return;
                }

                (MainWindow.Instance.DataContext as MainWindowVM).CurrentMainHead = null;
                (MainWindow.Instance.DataContext as MainWindowVM).CurrentMainHead = new MainHead()
                {
                    ContentStr = mainHead.ContentStr,
                    ContentStr_en = mainHead.ContentStr_en,
                    HeadStr = mainHead.HeadStr,
                    HeadStr_en = mainHead.HeadStr_en,
                    ShowLoadingBar = mainHead.ShowLoadingBar,
                };
            });
        }
        #endregion

        #region 垃圾清理任务操作异常反馈数据收集
        /// <summary>
        /// 保存垃圾扫描异常数据
        /// </summary>
        /// <param name="e"></param>
        private void SaveScanFeedbackData(WindowsPartitionManager.Models.WinowsCleanModels.WindowsGarbageInfo e)
        {
            // Files go into a folder named by the current day (yyyyMMdd) under the feedback save
            // path. The file name carries a seconds-precision timestamp, so two saves in the same
            // second write to the same file, and WriteAllText overwrites it. Any failure is caught
            // and dropped.
            try
            {
                string folderPath = AppStoreInfo.Instance.GetFileSavePath("Feedback", SystemType) + DateTime.Now.ToString("yyyyMMdd") + "\\";

                // CreateDirectory also creates any missing parent folders of the dated path.
                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }

                string filePath = folderPath + (DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + "Windows垃圾扫描.json");

                // The whole garbage info object is written as JSON through Newtonsoft.Json.
                System.IO.File.WriteAllText(filePath, Newtonsoft.Json.JsonConvert.SerializeObject(e));
            }
            catch (Exception error)
            {
            }
        }
        /// <summary>
        /// 搜集上传数据
        /// </summary>
        private void CollectFeedbackData()
        {
            GetAllDatasToFeedbackFilePath();
        }
        /// <summary>
        /// 创建反馈缓存文件夹， 并将垃圾扫描相关文件拷贝到这个文件夹下，
        /// 再从其中的列表文件里去掉指向目标目录的记录
        /// </summary>
        private void PrepareFeedbackCacheFiles()
        {
            // The work runs on a thread-pool task, and nothing waits for it. The task returns 0
            // and its continuation is empty, so callers get no result or error back.
            var tupleTask = System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // The path built from the config file name is the copy source. The path built
                    // from the log color file name is both the folder cleared below and the parent
                    // of the cache root.
                    string sourcePath = AppStoreInfo.Instance.GetFileSavePath(strSaveWindowsCleanConfigFileName, SystemType);
                    string targetPath = AppStoreInfo.Instance.GetFileSavePath(strSaveJsonLogColorTxtFileName, SystemType);
                    // 删除过期目录
                    if (System.IO.Directory.Exists(targetPath))
                    {
                        System.IO.Directory.Delete(targetPath, true);
                    }
                    // The cache root sits under the target path, then the app folder name, then
                    // Feedback\Garbage, then a folder named by CacheHelper's formatted current UTC
                    // time.
                    string cacheRoot = System.IO.Path.Combine(targetPath, $@"{AppStoreInfo.Instance.FolderName}\Feedback\Garbage\{CacheHelper.GetFormatUTCTime(DateTime.UtcNow)}");

                    // The cache root is recreated empty and the source is copied into it. Only the
                    // copies are edited below, not the source files.
                    CacheHelper.DeleteAndCreateDriectory(cacheRoot);
                    CacheHelper.CopyDirectory(sourcePath, cacheRoot);

                    // The target path is normalized once so each row's path can be normalized the
                    // same way and compared.
                    var targetFullPath = System.IO.Path.GetFullPath(targetPath);
                    // The flag is not reset between the three tables. Once a row is removed from
                    // one list, each later list is written back too, even without removals of its
                    // own.
                    bool isRowRemoved = false;

                    // "回收站和下载文件夹"
                    using (DataTable dataTable = new DataTable())
                    {
                        // The first list is loaded from the cache copy, at a relative path built
                        // from two AppStoreInfo members.
                        LoadJsonToDataTable(dataTable, $@"{cacheRoot}\{AppStoreInfo.Instance.R_YJ_KU_SAO_HUI_SHOU_ZHAN_E58_LG15429}\{AppStoreInfo.Instance.R_YJ_KUAI_SAO_HUI_SHOU_ZHAN_522_RZ46205}");

                        // The loop walks backwards so that removing a row does not shift rows not
                        // yet visited. With 3 rows, removing index 2 leaves indexes 1 and 0 valid.
                        for (int rowIndex = dataTable.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                        {
                            DataRow item = dataTable.Rows[rowIndex];

                            // The column name comes from GetMLGLSC_840. A non-string cell gives
                            // null, and GetFullPath then throws; the outer catch absorbs this and
                            // ends the whole method.
                            var path = item[AppStoreInfo.Instance.GetMLGLSC_840("193BD48D-CD1A-4BE3-BA1D-9561C92380B7")] as string;

                            // string.Compare with two arguments is culture-aware and
                            // case-sensitive, so paths that differ only in letter case are kept.
                            if (string.Compare(System.IO.Path.GetFullPath(path), targetFullPath) == 0)
                            {
                                dataTable.Rows.Remove(item);

                                isRowRemoved = true;
                            }
                        }

                        // The cached file is only rewritten when the flag is set. A failed write
                        // is ignored and the unedited copy stays in place.
                        if (isRowRemoved)
                        {
                            try
                            {
                                System.IO.File.WriteAllText($@"{cacheRoot}\{AppStoreInfo.Instance.R_YJ_KU_SAO_HUI_SHOU_ZHAN_E58_LG15429}\{AppStoreInfo.Instance.R_YJ_KUAI_SAO_HUI_SHOU_ZHAN_522_RZ46205}", dataTable.EnhancedToJson());
                            }
                            catch (Exception error)
                            {
                            }
                        }
                    }

                    // "垃圾清理扫描文件"
                    using (DataTable dataTable = new DataTable())
                    {
                        // The second list, the scan file, goes through the same load, backward
                        // removal and rewrite steps as the first.
                        LoadJsonToDataTable(dataTable, $@"{cacheRoot}\{AppStoreInfo.Instance.GetMLGLSC_840("2C7EE87A-3AC9-470D-A88B-340ED9A18C23")}\{AppStoreInfo.Instance.GetMLGLSC_840("148ED267-9C4F-40B5-AEAE-72231484A720")}");

                        for (int rowIndex = dataTable.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                        {
                            DataRow item = dataTable.Rows[rowIndex];

                            var path = item[AppStoreInfo.Instance.GetMLGLSC_840("193BD48D-CD1A-4BE3-BA1D-9561C92380B7")] as string;

                            if (string.Compare(System.IO.Path.GetFullPath(path), targetFullPath) == 0)
                            {
                                dataTable.Rows.Remove(item);

                                isRowRemoved = true;
                            }
                        }

                        if (isRowRemoved)
                        {
                            try
                            {
                                System.IO.File.WriteAllText($@"{cacheRoot}\{AppStoreInfo.Instance.GetMLGLSC_840("2C7EE87A-3AC9-470D-A88B-340ED9A18C23")}\{AppStoreInfo.Instance.GetMLGLSC_840("148ED267-9C4F-40B5-AEAE-72231484A720")}", dataTable.EnhancedToJson());
                            }
                            catch (Exception error)
                            {
                            }
                        }
                    }

                    // "浏览器垃圾"
                    using (DataTable dataTable = new DataTable())
                    {
                        // The third list, browser garbage, repeats those steps with its own folder
                        // and file names.
                        LoadJsonToDataTable(dataTable, $@"{cacheRoot}\{AppStoreInfo.Instance.GetMLGLSC_840("70F1C81E-818D-4F63-B8BF-79435AF9D4DE")}\{AppStoreInfo.Instance.GetMLGLSC_840("BC6546A4-61DF-441C-AEB0-80ADB3FAA23C")}");

                        for (int rowIndex = dataTable.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                        {
                            DataRow item = dataTable.Rows[rowIndex];

                            var path = item[AppStoreInfo.Instance.GetMLGLSC_840("193BD48D-CD1A-4BE3-BA1D-9561C92380B7")] as string;

                            if (string.Compare(System.IO.Path.GetFullPath(path), targetFullPath) == 0)
                            {
                                dataTable.Rows.Remove(item);

                                isRowRemoved = true;
                            }
                        }

                        if (isRowRemoved)
                        {
                            try
                            {
                                System.IO.File.WriteAllText($@"{cacheRoot}\{AppStoreInfo.Instance.GetMLGLSC_840("70F1C81E-818D-4F63-B8BF-79435AF9D4DE")}\{AppStoreInfo.Instance.GetMLGLSC_840("BC6546A4-61DF-441C-AEB0-80ADB3FAA23C")}", dataTable.EnhancedToJson());
                            }
                            catch (Exception error)
                            {
                            }
                        }
                    }
                }
                catch (Exception error)
                {
                }

                // The value 0 only gives the task a result type.
                return 0;
            });

            tupleTask.ContinueWith(t =>
            {

            });
        }
        #endregion

        #region 垃圾清理任务操作
        /// <summary>
        /// 清理垃圾前 检查需要关闭的进程后的处理
        /// </summary>
        /// <param name="e"></param>
        private void HandleProcessesToClose(List<CleanNeedsClosedProcess> e)
        {
            // Three checks run in order: no system disk data needed, partition not supported,
            // garbage can be scanned. If none applies, nothing changes. The list of processes
            // passed in is not read here.
            if (!NeedGetSystemDiskData())
            {
                RefreshCategoryStates();
            }
            else if (!IsSupportedSystemPartition())
            {
                CancelGarbageScan();

                // The view state is assigned directly here rather than through ChangeUIStatus.
                WindowsCleanView = WindowsCleanViewType.StartInitPage;
            }
            else if (CanScanGarbage())
            {
                RefreshCategoryStates();

                ExecuteStartCleanCarbageFilesCommond.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// 向垃圾清理扫描线程发出指令
        /// </summary>
        /// <param name="e"></param>
        private void SendScanCommand(string e = "")
        {
            try
            {
                // Commands are only forwarded while the scan process is marked as started. Any
                // exception from sending is caught and dropped.
                if (WindowsCleanScanCarbageIsStart)
                {
                    SendCommandToScanProcess(e);
                }
            }
            catch (Exception error)
            {

            }
        }
        #endregion

        #region 扫描垃圾结束后（选中垃圾后） 和 垃圾清理页面进度状态
        /// <summary>
        /// 垃圾清理进度条数据更新
        /// </summary>
        /// <param name="e"></param>
        private void OnGarbageProgressReceived(BaseLibCommunicationInfo<string> e)
        {
            try
            {
                // Data is "rowId|progress" during scanning and needs a third size field during
                // cleaning. A missing field or a non-numeric progress throws, which the catch
                // absorbs, and the message is ignored.
                string[] arr = e.Data.Split('|');

                int progress = int.Parse(arr[1]);

                if (WindowsCleanView == WindowsCleanViewType.StartGarbageScanning)
                {
                    // 垃圾清理进度条那里
                    string rowID = arr[0];

                    // During scanning, a row id of exactly 4 characters updates the selection
                    // state but not the bar. For data "12345|40" the id has 5 characters, so the
                    // bar moves to 40 unless it already sits at 99.
                    if (rowID.Length != 4 && GarbageScanProgress != 99)
                    {
                        GarbageScanProgress = progress;
                    }

                    // Every scan message updates the selection with command 1001 and its row id,
                    // whatever its length or the bar's value.
                    UpdateGarbageSelected(1001, rowID);

                    UpdateMainHeadInfo();
                }
                else if (WindowsCleanView == WindowsCleanViewType.StartCleanRubbish)
                {
                    // The progress value is stored before the size is parsed. If the third field
                    // is missing, the new progress is kept and NeedCleanFilesTotalSize is left as
                    // it was.
                    if (GarbageCleanProgress != 99)
                    {
                        GarbageCleanProgress = progress;

                        NeedCleanFilesTotalSize = long.Parse(arr[2]);
                    }
                }
            }
            catch (Exception error)
            {

            }
        }
        #endregion

        #region 垃圾扫描完成后的默认数据选择逻辑
        /// <summary>
        /// 保存默认选中
        /// </summary>
        private void ApplyDefaultSelection(List<WinGarbageCleanSelectedConfig> e)
        {
            // An empty configuration list resets the selections and applies nothing.
            if (e.Count <= 0)
            {
                ResetSelectedDatas();

                return;
            }

            GarbageCategoryType rowType = GarbageCategoryType.DownloadsRecycleBin;

            // OrderBy is stable and the Where keeps a single RowType, so matches stay in list
            // order and the first one supplies RowInfo. With no entry of that type, [0] throws. If
            // RowInfo is not of the cast type, the cast throws.
            GCRecycleBinAndDowloadsInfo gCRecycleBinAnd = (GCRecycleBinAndDowloadsInfo)e.OrderBy(t => t.RowType).Where(t => t.RowType == (int)rowType).Select(t => t.RowInfo).ToList()[0];

            // The selected paths of every entry with this row type are gathered and passed in with
            // the category's item list.
            DownloadsRecycleBinSelectedDatas = BuildSelectedDatas(gCRecycleBinAnd.RecycleBinDownCarbageItemInfos, e.OrderBy(t => t.RowType).Where(t => t.RowType == (int)rowType).Select(t => t.SelectedPath).ToList(), rowType, gCRecycleBinAnd);

            // Only downloads and recycle bin, application and browser are rebuilt here;
            // SystemSelectedDatas keeps whatever it held before.
            rowType = GarbageCategoryType.Application;

            GCAppLicationCacheInfo gCAppLicationCache = (GCAppLicationCacheInfo)e.OrderBy(t => t.RowType).Where(t => t.RowType == (int)rowType).Select(t => t.RowInfo).ToList()[0];
            ApplicationSelectedDatas = BuildSelectedDatas(gCAppLicationCache.AppCarbageItemInfos, e.OrderBy(t => t.RowType).Where(t => t.RowType == (int)rowType).Select(t => t.SelectedPath).ToList(), rowType, gCAppLicationCache);

            rowType = GarbageCategoryType.Browser;

            GCBrowserCarbageInfo gCBrowserCarbage = (GCBrowserCarbageInfo)e.OrderBy(t => t.RowType).Where(t => t.RowType == (int)rowType).Select(t => t.RowInfo).ToList()[0];
            BrowserSelectedDatas = BuildSelectedDatas(gCBrowserCarbage.BrowserCarbageTypeItemInfos, e.OrderBy(t => t.RowType).Where(t => t.RowType == (int)rowType).Select(t => t.SelectedPath).ToList(), rowType, gCBrowserCarbage);
        }
        #endregion
    }
}
