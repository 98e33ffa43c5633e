/*
 * View model for a cleanup-detail dialog that shows scanned candidates in four groups (system
 * garbage, recycle bin and downloads, browser garbage, application cache) and lets the user choose
 * what to clean. Selection commands from the view change IsSelected flags on the item trees, clear
 * the scan-time checked flags, and then call ControlCleanButton. ControlCleanButton recomputes the
 * selected file count and size and enables or disables the clean command. StartClean sums the
 * selection again, writes the results as text into CleanDialogResult, and raises CloseRequested
 * with WindowResult true; closing without cleaning raises it with WindowResult false. Private
 * helpers also build wildcard path lists for browser data and filter them through FixedPath and
 * CheckPathIsValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using TS.Language;
using WindowsPartitionManager.Models.WinowsCleanModels;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Management;
using WindowsPartitionManager.Dialogs;
using System.Windows.Threading;
using WindowsPartitionManager.ViewModels;
using TSEmbeddedPurchase;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// Windows清理详情
    /// </summary>
    public class WindowsCleanDetailVM : PageVMBase
    {

        #region 属性
        /// <summary>
        /// 清理结果
        /// </summary>
        private WindowsCleanDialogResult _cleanDialogResult = null;

        /// <summary>
        /// 清理结果
        /// </summary>
        public WindowsCleanDialogResult CleanDialogResult
        {
            // StartClean writes its size and file-count descriptions into this object without
            // creating it, and the field starts as null, so the opener must assign it before the
            // clean command can run.
            get { return _cleanDialogResult; }
            set { _cleanDialogResult = value; }
        }

        /// <summary>
        /// 系统垃圾的集合
        /// </summary>
        private List<GCSystemCarbageInfo> _systemCarbageInfoList = new List<GCSystemCarbageInfo>();

        /// <summary>
        /// 系统垃圾的集合
        /// </summary>
        public List<GCSystemCarbageInfo> SystemCarbageInfos
        {
            // Top-level system garbage entries. This group is flat: select-all, toggling and the
            // totals read only these items' own IsSelected, Files_TotalCount and Size. The setter
            // replaces the list reference, and every handler reads whichever list is stored when
            // it runs.
            get { return _systemCarbageInfoList; }
            set { _systemCarbageInfoList = value; }
        }

        /// <summary>
        /// 选中的系统垃圾类型
        /// </summary>
        private GCSystemCarbageInfo _selectedSystemCarbageInfo = null;

        /// <summary>
        /// 选中的系统垃圾类型
        /// </summary>
        public GCSystemCarbageInfo SelectedSystemCarbageInfo
        {
            // Stored for the view's binding only. The selection and totals logic in this class
            // works from each node's IsSelected flag, not from this value.
            get { return _selectedSystemCarbageInfo; }
            set { _selectedSystemCarbageInfo = value; }
        }

        /// <summary>
        /// 回收站下载的集合
        /// </summary>
        private List<GCRecycleBinAndDowloadsInfo> _recycleBinAndDowloadsInfoCollection = new List<GCRecycleBinAndDowloadsInfo>();

        /// <summary>
        /// 回收站下载的集合
        /// </summary>
        public List<GCRecycleBinAndDowloadsInfo> RecycleBinAndDowloadsInfoCollection
        {
            // Recycle bin and downloads entries. Like the system list, they are flat, so
            // select-all and the totals touch only these items.
            get { return _recycleBinAndDowloadsInfoCollection; }
            set { _recycleBinAndDowloadsInfoCollection = value; }
        }

        /// <summary>
        /// 选中的回收站下载项目
        /// </summary>
        private GCRecycleBinAndDowloadsInfo _selectedRecycleBinAndDowloadsInfo = null;

        /// <summary>
        /// 选中的回收站下载项目
        /// </summary>
        public GCRecycleBinAndDowloadsInfo SelectedRecycleBinAndDowloadsInfo
        {
            get { return _selectedRecycleBinAndDowloadsInfo; }
            set { _selectedRecycleBinAndDowloadsInfo = value; }
        }
        /// <summary>
        /// 浏览器垃圾信息集合
        /// </summary>
        private List<GCBrowserCarbageInfo> _browserGarbageInfoCollection = new List<GCBrowserCarbageInfo>();

        /// <summary>
        /// 浏览器垃圾信息集合
        /// </summary>
        public List<GCBrowserCarbageInfo> BrowserGarbageInfoCollection
        {
            // Three-level tree: each browser entry holds BrowserCarbageTypeItemInfos, and each of
            // those holds CommonCarbageItemInfos. Select-all cascades through all three levels,
            // and the totals add every selected node at every level.
            get { return _browserGarbageInfoCollection; }
            set { _browserGarbageInfoCollection = value; }
        }

        /// <summary>
        /// 选中的浏览器分类
        /// </summary>
        private BrowserCarbageTypeItemInfo _selectedBrowserCarbageTypeItemInfo = null;

        /// <summary>
        /// 选中的浏览器分类
        /// </summary>
        public BrowserCarbageTypeItemInfo SelectedBrowserCarbageTypeItemInfo
        {
            get { return _selectedBrowserCarbageTypeItemInfo; }
            set { _selectedBrowserCarbageTypeItemInfo = value; }
        }

        /// <summary>
        /// 应用程序缓存信息集合
        /// </summary>
        private List<GCAppLicationCacheInfo> _aplicationCacheInfoCollection = new List<GCAppLicationCacheInfo>();

        /// <summary>
        /// 应用程序缓存信息集合
        /// </summary>
        public List<GCAppLicationCacheInfo> AppLicationCacheInfoCollection
        {
            // Also three levels: TypeInfoCollection under each application, then
            // CommonCarbageItemInfos. The type items are usable as BrowserCarbageTypeItemInfo,
            // which lets ListSelectAllChange gather them into a list of that type.
            get { return _aplicationCacheInfoCollection; }
            set { _aplicationCacheInfoCollection = value; }
        }


        /// <summary>
        /// 选中的应用程序
        /// </summary>
        private GCAppLicationCacheInfo _selectedAppLicationCacheInfo = null;

        /// <summary>
        /// 选中的应用程序
        /// </summary>
        public GCAppLicationCacheInfo SelectedAppLicationCacheInfo
        {
            get { return _selectedAppLicationCacheInfo; }
            set { _selectedAppLicationCacheInfo = value; }
        }


        /// <summary>
        /// 全选/全不选
        /// </summary>
        private bool? _isSelectAllSystemCarbage = true;

        /// <summary>
        /// 全选/全不选
        /// </summary>
        public bool? IsSelectAllSystemCarbage
        {
            // Nullable so a header toggle can hold a third, mixed state. RootSelectAllChange
            // copies this value onto every item, while ListSelectAllChange writes the backing
            // field directly through a lambda.
            get { return _isSelectAllSystemCarbage; }
            set { _isSelectAllSystemCarbage = value; }
        }


        /// <summary>
        /// 全选/全不选
        /// </summary>
        private bool? _isSelectAllRecycleBinAndDowloads = true;

        /// <summary>
        /// 全选/全不选
        /// </summary>
        public bool? IsSelectAllRecycleBinAndDowloads
        {
            // Same three-state rule as the system flag, applied to the recycle bin and downloads
            // list.
            get { return _isSelectAllRecycleBinAndDowloads; }
            set { _isSelectAllRecycleBinAndDowloads = value; }
        }


        /// <summary>
        /// 全选/全不选
        /// </summary>
        private bool? _isSelectAllBrowserCarbage = true;

        /// <summary>
        /// 全选/全不选
        /// </summary>
        public bool? IsSelectAllBrowserCarbage
        {
            // Pushed down to all three browser levels by RootSelectAllChange; ToggleSelectionState
            // overwrites the field after a flip.
            get { return _isSelectAllBrowserCarbage; }
            set { _isSelectAllBrowserCarbage = value; }
        }


        /// <summary>
        /// 全选/全不选
        /// </summary>
        private bool? _isSelectAllAppLicationCache = true;

        /// <summary>
        /// 全选/全不选
        /// </summary>
        public bool? IsSelectAllAppLicationCache
        {
            // Pushed down to all three application-cache levels by RootSelectAllChange;
            // ToggleSelectionState overwrites the field after a flip.
            get { return _isSelectAllAppLicationCache; }
            set { _isSelectAllAppLicationCache = value; }
        }

        /// <summary>
        /// 清理文件总个数
        /// </summary>
        private long _total_CleanCount = 0;

        /// <summary>
        /// 清理文件总个数
        /// </summary>
        public long Total_CleanCount
        {
            // Reset to zero and rebuilt by ControlCleanButton after every selection change.
            // StartClean computes its own count rather than reading this value.
            get { return _total_CleanCount; }
            set { _total_CleanCount = value; }
        }

        /// <summary>
        /// 清理文件总大小
        /// </summary>
        private long _total_CleanSize = 0;

        /// <summary>
        /// 清理文件总大小
        /// </summary>
        public long Total_CleanSize
        {
            // Rebuilt from Size at the top level, File_TotalSize at the type level and File_Size
            // at the common-item level, whichever of them is selected.
            get { return _total_CleanSize; }
            set { _total_CleanSize = value; }
        }
        /// <summary>
        /// 清理按钮
        /// </summary>
        private bool _canCleanUp = true;

        /// <summary>
        /// 清理按钮
        /// </summary>
        public bool CanCleanUp
        {
            // This is the CanExecute predicate of ExecuteCleanUpCommond. It starts true, so the
            // clean command stays enabled until the first ControlCleanButton call finds nothing
            // selected.
            get { return _canCleanUp; }
        }

        /// <summary>
        /// 回收站和下载扫描时已被勾选
        /// </summary>
        private bool _isCheckedDownloadsRecycleBinInScan = true;

        /// <summary>
        /// 回收站和下载扫描时已被勾选
        /// </summary>
        public bool IsCheckedDownloadsRecycleBinInScan
        {
            // Seeded by the constructor. Within this class every later write sets it to false, as
            // soon as a selection change touches the tree.
            get { return _isCheckedDownloadsRecycleBinInScan; }
            set { _isCheckedDownloadsRecycleBinInScan = value; }
        }

        /// <summary>
        /// 系统垃圾扫描时已被勾选
        /// </summary>
        private bool _isCheckedSystemGarbageInScan = true;

        /// <summary>
        /// 系统垃圾扫描时已被勾选
        /// </summary>
        public bool IsCheckedSystemGarbageInScan
        {
            // Seeded by the constructor. Every handler in this class may only clear it, never set
            // it back to true.
            get { return _isCheckedSystemGarbageInScan; }
            set { _isCheckedSystemGarbageInScan = value; }
        }

        /// <summary>
        /// 回收站和下载选择操作
        /// </summary>
        private bool _canOperateRecycleBinAndDowloadsSelection = true;

        /// <summary>
        /// 回收站和下载选择操作
        /// </summary>
        public bool CanOperateRecycleBinAndDowloadsSelection
        {
            get { return _canOperateRecycleBinAndDowloadsSelection; }
        }

        /// <summary>
        /// 系统垃圾选择操作
        /// </summary>
        private bool _canOperateSystemGarbageSelection = true;

        /// <summary>
        /// 系统垃圾选择操作
        /// </summary>
        public bool CanOperateSystemGarbageSelection
        {
            get { return _canOperateSystemGarbageSelection; }
        }

        ///<summary>
        /// 注册
        /// </summary>
        private bool _isRegister = true;

        /// <summary>
        /// 注册
        /// </summary>
        public bool IsRegister
        {
            // Starts true. Only ListSelectAllChange updates it, and it writes the field directly.
            get { return _isRegister; }
            set { _isRegister = value; }
        }
        /// <summary>
        /// 窗口返回结果
        /// </summary>
        private bool? _windowResult = false;

        /// <summary>
        /// 窗口返回结果
        /// </summary>
        public bool? WindowResult
        {
            // Stays false unless StartClean finishes. Both closing paths set it before raising
            // CloseRequested, so a handler of that event reads the final value.
            get { return _windowResult; }
            set { _windowResult = value; }
        }

        /// <summary>
        /// TabControl的选择项
        /// </summary>
        private int _tabControlSelectIndex = 0;

        /// <summary>
        /// TabControl的选择项
        /// </summary>
        public int TabControlSelectIndex
        {
            // Chosen once in the constructor from the type string. Index 0 serves both as the
            // system garbage tab and as the fallback for unknown strings.
            get { return _tabControlSelectIndex; }
            set { _tabControlSelectIndex = value; }
        }



        /// <summary>
        /// The five selection commands receive the view's parameter as object. Each handler casts
        /// it with as, so a value of another type becomes null rather than throwing. All five end
        /// by calling ControlCleanButton.
        /// </summary>
        DelegateCommand<Object> _executeRootNodeSelectChangeCommond = null;
        /// <summary>
        /// 根节点选择项发生变化
        /// </summary>
        public DelegateCommand<Object> ExecuteRootNodeSelectChangeCommond
        {
            get { return _executeRootNodeSelectChangeCommond; }
        }

        DelegateCommand<Object> _executeSecNodeSelectChangeCommond = null;
        /// <summary>
        /// 二级节点选择项发生变化
        /// </summary>
        public DelegateCommand<Object> ExecuteSecNodeSelectChangeCommond
        {
            get { return _executeSecNodeSelectChangeCommond; }
        }

        DelegateCommand<Object> _executeLeafNodeSelectChangeCommond = null;
        /// <summary>
        /// 叶子节点选择项发生变化
        /// </summary>
        public DelegateCommand<Object> ExecuteLeafNodeSelectChangeCommond
        {
            get { return _executeLeafNodeSelectChangeCommond; }
        }

        /// <summary>
        /// The parameter only names the group. The value written to the items comes from the
        /// matching IsSelectAll property as it stands when the command runs.
        /// </summary>
        DelegateCommand<Object> _executeRootSelectAllChangeCommond = null;
        /// <summary>
        /// 父级全选操作
        /// </summary>
        public DelegateCommand<Object> ExecuteRootSelectAllChangeCommond
        {
            get { return _executeRootSelectAllChangeCommond; }
        }


        /// <summary>
        /// The parameter names the group whose selection is flipped through ToggleSelectionState;
        /// the group's IsSelectAll field then receives the new state.
        /// </summary>
        DelegateCommand<object> _executeListSelectAllChangeCommond = null;
        /// <summary>
        /// 列表全选/全不选操作
        /// </summary>
        public DelegateCommand<object> ExecuteListSelectAllChangeCommond
        {
            get { return _executeListSelectAllChangeCommond; }
        }

        DelegateCommand _excuteRegisterCommand = null;
        /// <summary>
        /// 执行注册命令
        /// </summary>
        public DelegateCommand ExcuteRegisterCommand
        {
            get { return _excuteRegisterCommand; }
        }

        DelegateCommand _excuteDropToBuyCommand = null;
        /// <summary>
        /// 执行购买
        /// </summary>
        public DelegateCommand ExcuteDropToBuyCommand
        {
            get { return _excuteDropToBuyCommand; }
        }

        /// <summary>
        /// ControlCleanButton calls RaiseCanExecuteChanged on this command, so bound buttons query
        /// CanCleanUp again after every selection change.
        /// </summary>
        DelegateCommand _executeCleanUpCommond = null;
        /// <summary>
        /// 执行清理命令
        /// </summary>
        public DelegateCommand ExecuteCleanUpCommond
        {
            get { return _executeCleanUpCommond; }
        }

        DelegateCommand _excuteCloseWindowCommand = null;
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public DelegateCommand ExcuteCloseWindowCommand
        {
            get { return _excuteCloseWindowCommand; }
        }
        /// <summary>
        /// 打开文件夹
        /// </summary>
        private DelegateCommand<object> _excuteOpenFolderCommand = null;

        /// <summary>
        /// 打开文件夹
        /// </summary>
        public DelegateCommand<object> ExcuteOpenFolderCommand
        {
            // The parameter is a directory path; an empty path or a folder that does not exist is
            // ignored.
            get { return _excuteOpenFolderCommand; }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        private DelegateCommand<object> _excuteOpenFileCommand = null;

        /// <summary>
        /// 打开文件
        /// </summary>
        public DelegateCommand<object> ExcuteOpenFileCommand
        {
            // The parameter is a file path; the file is shown highlighted in its folder rather
            // than opened.
            get { return _excuteOpenFileCommand; }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="typeStr">垃圾类型</param>
        /// <param name="isCheckedDownloadsRecycleBin">回收站和下载扫描时是否已被勾选</param>
        /// <param name="isCheckedSystemGarbage">系统垃圾扫描时是否已被勾选</param>
        public WindowsCleanDetailVM(string typeStr, bool isCheckedDownloadsRecycleBin, bool isCheckedSystemGarbage)
        {
            // These two flags record what was ticked on the scan screen; every selection handler
            // below may only clear them.
            _isCheckedDownloadsRecycleBinInScan = isCheckedDownloadsRecycleBin;

            _isCheckedSystemGarbageInScan = isCheckedSystemGarbage;

            //根据垃圾类型选中对应的页签
            switch (typeStr)
            {
                // Keys are matched exactly and case-sensitively. Any other string, including null,
                // falls to default and leaves the tab index at 0.
                case "SystemGarbage":
                    _tabControlSelectIndex = 0;
                    break;
                case "RecycleBinAndDowloads":
                    _tabControlSelectIndex = 1;
                    break;
                case "BrowserCarbage":
                    _tabControlSelectIndex = 2;
                    break;
                case "ApplicationCache":
                    _tabControlSelectIndex = 3;
                    break;
                default:
                    break;
            }

            // None of the commands runs here, so the totals stay at zero and CanCleanUp stays true
            // until the view fires a selection command.
            _executeRootNodeSelectChangeCommond = new DelegateCommand<object>(RootNodeSelectChange);

            _executeSecNodeSelectChangeCommond = new DelegateCommand<object>(SecNodeSelectChange);

            _executeLeafNodeSelectChangeCommond = new DelegateCommand<object>(LeafNodeSelectChange);

            _executeRootSelectAllChangeCommond = new DelegateCommand<object>(RootSelectAllChange);

            _executeListSelectAllChangeCommond = new DelegateCommand<object>(ListSelectAllChange);

            // The lambda reads CanCleanUp each time the command is queried, so it follows later
            // changes to _canCleanUp once RaiseCanExecuteChanged is called.
            _executeCleanUpCommond = new DelegateCommand(StartClean, () => CanCleanUp);

            _excuteCloseWindowCommand = new DelegateCommand(CloseWindow);

            _excuteOpenFolderCommand = new DelegateCommand<object>(OpenFolder);

            _excuteOpenFileCommand = new DelegateCommand<object>(OpenFile);

            // Registering and buying both go through the cleanup's buy dialog.
            _excuteRegisterCommand = new DelegateCommand(() => Helper.DialogHelper.ShowWindowsCleanBuyDialog());

            _excuteDropToBuyCommand = new DelegateCommand(() => Helper.DialogHelper.ShowWindowsCleanBuyDialog());
        }
        #endregion

        #region 命令事件

        /// <summary>
        /// 根节点选择项发生变化事件
        /// </summary>
        /// <param name="e"></param>
        private void RootNodeSelectChange(object e)
        {
            //获取垃圾类型
            string typeStr = e as string;

            // A non-string parameter skips the switch, but the totals are still recomputed below.
            if (typeStr != null)
            {
                switch (typeStr)
                {
                    // RecycleBin and Dowloads are root keys separate from the
                    // RecycleBinAndDowloads tab key, and both clear the same recycle/downloads
                    // flag. Unknown keys change no flag.
                    case "RecycleBin":
                        IsCheckedDownloadsRecycleBinInScan = false;
                        break;
                    case "Dowloads":
                        IsCheckedDownloadsRecycleBinInScan = false;
                        break;
                    case "SystemGarbage":
                        IsCheckedSystemGarbageInScan = false;
                        break;
                    default:
                        break;
                }
            }

            ControlCleanButton();
        }


        /// <summary>
        /// 二级节点选择项发生变化事件
        /// </summary>
        /// <param name="e"></param>
        private void SecNodeSelectChange(object e)
        {
            //通用垃圾信息
            CommonCarbageItemInfo commonCarbageItemInfo = e as CommonCarbageItemInfo;

            // Only child nodes, those with Parent set, clear the flags; a root node passed here
            // clears nothing. Both flags are cleared whichever group the node belongs to.
            if (commonCarbageItemInfo != null && commonCarbageItemInfo.Parent != null)
            {

                IsCheckedDownloadsRecycleBinInScan = false;

                IsCheckedSystemGarbageInScan = false;
            }

            ControlCleanButton();
        }


        /// <summary>
        /// 叶子节点选择项发生变化事件
        /// </summary>
        /// <param name="e"></param>
        private void LeafNodeSelectChange(object e)
        {
            //通用垃圾信息
            CommonCarbageItemInfo commonCarbageItemInfo = e as CommonCarbageItemInfo;

            // Nodes without a Parent, and nodes that match neither of the two types below, change
            // no flag but still trigger the recount.
            if (commonCarbageItemInfo != null && commonCarbageItemInfo.Parent != null)
            {
                //判断是否是应用缓存里面的叶子节点
                AppCarbageItemInfos appCarbageItemInfos = commonCarbageItemInfo as AppCarbageItemInfos;

                if (appCarbageItemInfos != null)
                {
                    IsCheckedDownloadsRecycleBinInScan = false;

                    IsCheckedSystemGarbageInScan = false;
                }

                //判断是否是浏览器垃圾里面的叶子节点
                BrowserCarbageTypeItemInfo browserCarbageTypeItemInfo = commonCarbageItemInfo as BrowserCarbageTypeItemInfo;

                if (browserCarbageTypeItemInfo != null)
                {
                    IsCheckedDownloadsRecycleBinInScan = false;

                    IsCheckedSystemGarbageInScan = false;
                }
            }

            ControlCleanButton();
        }

        /// <summary>
        /// 全选/全不选
        /// </summary>
        /// <param name="e"></param>
        private void RootSelectAllChange(object e)
        {
            //获取垃圾类型
            string typeStr = e as string;

            // A null or non-string parameter changes no item, but the recount below still runs.
            if (typeStr != null)
            {
                switch (typeStr)
                {
                    // Flat groups: only the top-level items' IsSelected is set.
                    case "SystemGarbage":      //系统垃圾 全选/全不选
                        IsCheckedSystemGarbageInScan = false;
                        foreach (var item in _systemCarbageInfoList)
                        {
                            item.IsSelected = IsSelectAllSystemCarbage;
                        }
                        break;
                    case "RecycleBinAndDowloads":        //回收站和下载 全选/全不选
                        IsCheckedDownloadsRecycleBinInScan = false;
                        foreach (var item in _recycleBinAndDowloadsInfoCollection)
                        {
                            item.IsSelected = IsSelectAllRecycleBinAndDowloads;
                        }
                        break;
                    case "BrowserCarbage":              //浏览器垃圾 全选/全不选
                        // Browser select-all clears both scan flags and writes one value at all
                        // three levels. For example, with IsSelectAllBrowserCarbage false, every
                        // browser, type item and common item ends false; with null, all of them
                        // become null.
                        IsCheckedSystemGarbageInScan = false;
                        IsCheckedDownloadsRecycleBinInScan = false;
                        foreach (var item in _browserGarbageInfoCollection)
                        {
                            item.IsSelected = IsSelectAllBrowserCarbage;

                            if (item.BrowserCarbageTypeItemInfos.Any())
                            {
                                foreach (var subItem in item.BrowserCarbageTypeItemInfos)
                                {
                                    subItem.IsSelected = IsSelectAllBrowserCarbage;

                                    foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                                    {
                                        subSubItem.IsSelected = IsSelectAllBrowserCarbage;
                                    }

                                }

                            }
                        }
                        break;
                    // Application-cache select-all clears only the system flag, while
                    // ListSelectAllChange clears both flags whatever the key.
                    case "ApplicationCache":             //应用程序缓存  全选/全不选
                        IsCheckedSystemGarbageInScan = false;
                        foreach (var item in _aplicationCacheInfoCollection)
                        {
                            item.IsSelected = IsSelectAllAppLicationCache;

                            if (item.TypeInfoCollection.Any())
                            {
                                foreach (var subItem in item.TypeInfoCollection)
                                {
                                    subItem.IsSelected = IsSelectAllAppLicationCache;

                                    foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                                    {
                                        subSubItem.IsSelected = IsSelectAllAppLicationCache;
                                    }
                                }

                            }
                        }
                        break;
                    default:
                        break;
                }

            }

            ControlCleanButton();
        }

        /// <summary>
        /// 列表全选/全不选  列表中其中某一项发生变化方法
        /// </summary>
        /// <param name="e"></param>
        private void ListSelectAllChange(object e)
        {
            //获取垃圾类型
            string typeStr = e as string;

            // A null or unknown key matches no case, but the scan flags and the IsRegister check
            // below still run.
            switch (typeStr)
            {
                case "SystemGarbage":
                    {

                        // The lambda writes the backing field, so the IsSelectAll property setter
                        // is not used.
                        ToggleSelectionState(_systemCarbageInfoList,
                                      item => { _isSelectAllSystemCarbage = item; });
                    }
                    break;
                case "RecycleBinAndDowloads":
                    {
                        ToggleSelectionState(_recycleBinAndDowloadsInfoCollection,
                                                  item => { _isSelectAllRecycleBinAndDowloads = item; });
                    }
                    break;
                case "BrowserCarbage":
                    {
                        //先处理浏览器类型字项
                        var browserCarbageTypeItemInfoCollection = new List<BrowserCarbageTypeItemInfo>();

                        // Collects, across every browser, the type items that hold common items.
                        // Those type items become the toggle target instead of the browser entries
                        // themselves.
                        foreach (var item in _browserGarbageInfoCollection)
                        {
                            var temp = item.BrowserCarbageTypeItemInfos.Where(HaveTypeInfoCollection);

                            if (temp != null)
                            {
                                browserCarbageTypeItemInfoCollection.AddRange(temp);

                            }
                        }

                        // If no type item holds common items, the top-level browser entries are
                        // toggled instead. Example: with two browsers, one of which has a type
                        // item holding files, only that type item is flipped and both browser
                        // entries keep their IsSelected.
                        if (browserCarbageTypeItemInfoCollection.Any())
                        {
                            ToggleSelectionState(browserCarbageTypeItemInfoCollection,
                                                        item => { _isSelectAllBrowserCarbage = item; });
                        }
                        else
                        {
                            ToggleSelectionState(_browserGarbageInfoCollection,
                                                        item => { _isSelectAllBrowserCarbage = item; });
                        }
                    }
                    break;
                case "ApplicationCache":
                    {
                        //先处理应用类型子项
                        var browserCarbageTypeItemInfoCollection = new List<BrowserCarbageTypeItemInfo>();

                        // Same target rule as the browser case, applied to each application's
                        // TypeInfoCollection; the fallback flips the application entries
                        // themselves.
                        foreach (var item in _aplicationCacheInfoCollection)
                        {
                            var temp = item.TypeInfoCollection.Where(HaveTypeInfoCollection);

                            if (temp != null)
                            {
                                browserCarbageTypeItemInfoCollection.AddRange(temp);

                            }
                        }

                        if (browserCarbageTypeItemInfoCollection.Any())
                        {
                            ToggleSelectionState(browserCarbageTypeItemInfoCollection,
                                                              item => { _isSelectAllAppLicationCache = item; });
                        }
                        else
                        {
                            ToggleSelectionState(_aplicationCacheInfoCollection,
                                                            item => { _isSelectAllAppLicationCache = item; });
                        }
                    }
                    break;
                default:
                    break;
            }


            // Both scan flags are cleared for every key, including keys unrelated to the group
            // that owns the flag.
            IsCheckedSystemGarbageInScan = false;

            IsCheckedDownloadsRecycleBinInScan = false;


            //处理清理提示
            if (_systemCarbageInfoList.Any()
                 ||
                 _recycleBinAndDowloadsInfoCollection.Any()
                 ||
                 _browserGarbageInfoCollection.Any()
                 ||
                 _aplicationCacheInfoCollection.Any())
            {
                // Only top-level items are checked here, so a selected type or common item under
                // an unselected browser does not count. Each scan stops at the first selected
                // item, and later groups are skipped once one is found.
                bool isHasAnyItem = false;

                foreach (var item in _systemCarbageInfoList)
                {
                    if (item.IsSelected == true)
                    {
                        isHasAnyItem = true;

                        break;
                    }
                }

                if (!isHasAnyItem)
                {
                    foreach (var item in _recycleBinAndDowloadsInfoCollection)
                    {
                        if (item.IsSelected == true)
                        {
                            isHasAnyItem = true;

                            break;
                        }
                    }
                }

                if (!isHasAnyItem)
                {
                    foreach (var item in _browserGarbageInfoCollection)
                    {
                        if (item.IsSelected == true)
                        {
                            isHasAnyItem = true;

                            break;
                        }
                    }
                }

                if (!isHasAnyItem)
                {
                    foreach (var item in _aplicationCacheInfoCollection)
                    {
                        if (item.IsSelected == true)
                        {
                            isHasAnyItem = true;

                            break;
                        }
                    }
                }

                // IsRegister becomes true when some top-level item is selected and false when the
                // lists hold items but none at the top level is selected. When all four lists are
                // empty, the else branch sets it true.
                _isRegister = isHasAnyItem;

            }
            else
            {
                _isRegister = true;
            }

            ControlCleanButton();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindow()
        {
            // Set before closing so a CloseRequested handler sees false.
            WindowResult = false;
            this.TryClose();
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        /// <param name="e">文件夹路径</param>
        private void OpenFolder(object e)
        {
            string folderPath = e as string;

            // Both checks guard Process.Start, so an empty path or a missing directory does
            // nothing. UseShellExecute hands the folder to the shell, which opens it.
            if (!string.IsNullOrEmpty(folderPath) && Directory.Exists(folderPath))
            {
                Process.Start(new ProcessStartInfo(folderPath) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// 打开文件所在位置
        /// </summary>
        /// <param name="e">文件路径</param>
        private void OpenFile(object e)
        {
            string filePath = e as string;

            // The quoted /select argument makes Explorer open the containing folder with the file
            // highlighted; the quotes keep a path that contains spaces together as one argument.
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                Process.Start("explorer.exe", string.Format("/select,\"{0}\"", filePath));
            }
        }
        #endregion
        #region 函数
        /// <summary>
        /// 切换选择状态【真<==>假】（处理ToggleButton在第三个状态为假的情况）
        /// </summary>
        /// <typeparam name="T">具有选择属性的item</typeparam>
        /// <param name="collection"></param>
        /// <param name="setSelectState"></param>
        private void ToggleSelectionState<T>(IList<T> collection, Action<bool?> setSelectState) where T : class
        {
            //交换当前集合的选择并获取当前集合的元素都选择状态
            var itemWithSelectState = collection.FirstOrDefault(HasSelect);

            // The first item that has an IsSelected property decides the new state for the whole
            // list. If the list is empty or no item has the property, nothing changes and
            // setSelectState is not called, so the IsSelectAll field keeps its old value.
            if (itemWithSelectState != null)
            {
                // Comparing with true maps both null and false to false before negating. Example:
                // a first item that is true gives false for all items; a first item that is null
                // (mixed) or false gives true for all.
                bool? currentItemIsSelectedState = (bool?)itemWithSelectState.GetType().GetProperty("IsSelected").GetValue(itemWithSelectState, null) == true;

                currentItemIsSelectedState = !currentItemIsSelectedState;

                foreach (var item in collection)
                {
                    // Every item receives the same value, so every item, not only the first, needs
                    // a settable IsSelected. The value is never null at this point, so it fits a
                    // bool or a bool? property.
                    item.GetType().GetProperty("IsSelected").SetValue(item, currentItemIsSelectedState, null);
                }

                //把当前集合都全选/全不选选择状态设置给调用方的变量
                setSelectState(currentItemIsSelectedState);
            }
        }


        //是否有‘IsSelect’属性
        private bool HasSelect<T>(T item) where T : class
        {
            // GetType checks the runtime type, so a derived item that declares IsSelected matches
            // even when T itself does not.
            return item.GetType().GetProperty("IsSelected") != null;
        }

        /// <summary>
        /// 是否有类型项目集合
        /// </summary>
        /// <param name="browserCarbageTypeItemInfo"></param>
        /// <returns></returns>
        private bool HaveTypeInfoCollection(BrowserCarbageTypeItemInfo browserCarbageTypeItemInfo)
        {
            // Kept as a method so it can be passed directly to Where and Any as a predicate.
            if (browserCarbageTypeItemInfo.HasCommonCarbageInfoCollection())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 清理按钮置灰
        /// </summary>
        private void ControlCleanButton()
        {
            //检测各项之中是否有选择项，有则按钮亮起，无则按钮置灰
            int tempCount = 0;

            // The totals are reset first and rebuilt from scratch, so repeated calls never
            // accumulate.
            this.Total_CleanCount = 0;

            this.Total_CleanSize = 0;

            #region 清理大小和数量
            //系统垃圾信息
            foreach (var item in _systemCarbageInfoList)
            {
                // Each selected node adds its own totals and counts once in tempCount, independent
                // of its parent or children. Example: a selected browser entry with 10 files plus
                // one of its selected type items with 4 gives Total_CleanCount 14 and tempCount 2.
                if (item.IsSelected == true)
                {
                    this.Total_CleanCount += item.Files_TotalCount;

                    this.Total_CleanSize += item.Size;

                    tempCount++;
                }
            }


            //回收站和下载信息
            foreach (var item in _recycleBinAndDowloadsInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    this.Total_CleanCount += item.Files_TotalCount;

                    this.Total_CleanSize += item.Size;

                    tempCount++;
                }
            }


            //浏览器垃圾信息
            foreach (var item in _browserGarbageInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    this.Total_CleanCount += item.Files_TotalCount;

                    this.Total_CleanSize += item.Size;

                    tempCount++;
                }
                // Below the top level, type items add Files_TotalCount and File_TotalSize, and
                // common items add FileCount and File_Size.
                if (item.BrowserCarbageTypeItemInfos.Any())
                {
                    foreach (var subItem in item.BrowserCarbageTypeItemInfos)
                    {
                        if (subItem.IsSelected == true)
                        {
                            this.Total_CleanCount += subItem.Files_TotalCount;

                            this.Total_CleanSize += subItem.File_TotalSize;

                            tempCount++;
                        }
                        if (subItem.CommonCarbageItemInfos.Any())
                        {
                            foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                            {
                                if (subSubItem.IsSelected == true)
                                {
                                    this.Total_CleanCount += subSubItem.FileCount;

                                    this.Total_CleanSize += subSubItem.File_Size;

                                    tempCount++;
                                }
                            }

                        }
                    }

                }
            }


            //应用程序缓存信息
            foreach (var item in _aplicationCacheInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    this.Total_CleanCount += item.Files_TotalCount;

                    this.Total_CleanSize += item.Size;

                    tempCount++;
                }
                // Unlike the browser loop, this one walks TypeInfoCollection without an Any check
                // and reaches the third level only when HasCommonCarbageInfoCollection is true.
                foreach (var subItem in item.TypeInfoCollection)
                {
                    if (subItem.IsSelected == true)
                    {
                        this.Total_CleanCount += subItem.Files_TotalCount;

                        this.Total_CleanSize += subItem.File_TotalSize;

                        tempCount++;
                    }
                    if (subItem.HasCommonCarbageInfoCollection())
                    {
                        foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                        {
                            if (subSubItem.IsSelected == true)
                            {
                                this.Total_CleanCount += subSubItem.FileCount;

                                this.Total_CleanSize += subSubItem.File_Size;

                                tempCount++;
                            }
                        }
                    }
                }
            }

            #endregion


            // One selected node at any level enables the clean command; when nothing is selected
            // anywhere, the command is disabled.
            if (tempCount == 0)
                _canCleanUp = false;
            else
                _canCleanUp = true;
            // Bound buttons query CanCleanUp again only after this notification, so it must follow
            // the update of _canCleanUp.
            _executeCleanUpCommond?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 开始清理
        /// </summary>
        private void StartClean()
        {
            //清理的大小
            long cleanSize = 0;

            //系统垃圾信息
            foreach (var item in _systemCarbageInfoList)
            {
                // This size pass walks the same groups, levels and gates as ControlCleanButton, so
                // the reported size equals the Total_CleanSize shown for the same selection.
                if (item.IsSelected == true)
                {
                    cleanSize += item.Size;
                }
            }


            //回收站与下载项
            foreach (var item in _recycleBinAndDowloadsInfoCollection)
            {
                if (item.IsSelected == true)
                {

                    cleanSize += item.Size;
                }
            }

            //浏览器垃圾信息
            foreach (var item in _browserGarbageInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    cleanSize += item.Size;
                }
                if (item.BrowserCarbageTypeItemInfos.Any())
                {
                    foreach (var subItem in item.BrowserCarbageTypeItemInfos)
                    {
                        if (subItem.IsSelected == true)
                        {
                            cleanSize += subItem.File_TotalSize;
                        }
                        if (subItem.CommonCarbageItemInfos.Any())
                        {
                            foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                            {
                                if (subSubItem.IsSelected == true)
                                {
                                    cleanSize += subSubItem.File_Size;
                                }
                            }

                        }
                    }

                }
            }



            //应用程序缓存信息
            foreach (var item in _aplicationCacheInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    cleanSize += item.Size;
                }
                foreach (var subItem in item.TypeInfoCollection)
                {
                    if (subItem.IsSelected == true)
                    {
                        cleanSize += subItem.File_TotalSize;
                    }
                    if (subItem.HasCommonCarbageInfoCollection())
                    {
                        foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                        {
                            if (subSubItem.IsSelected == true)
                            {
                                cleanSize += subSubItem.File_Size;
                            }
                        }
                    }
                }
            }

            // The count pass sums the same sources as Total_CleanCount into a double, which is
            // formatted with N0 below.
            double cleanCount = 0;

            //系统垃圾信息
            foreach (var item in _systemCarbageInfoList)
            {
                if (item.IsSelected == true)
                {
                    cleanCount += item.Files_TotalCount;
                }
            }


            //回收站与下载项
            foreach (var item in _recycleBinAndDowloadsInfoCollection)
            {
                if (item.IsSelected == true)
                {

                    cleanCount += item.Files_TotalCount;
                }
            }

            //浏览器垃圾信息
            foreach (var item in _browserGarbageInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    cleanCount += item.Files_TotalCount;
                }
                if (item.BrowserCarbageTypeItemInfos.Any())
                {
                    foreach (var subItem in item.BrowserCarbageTypeItemInfos)
                    {
                        if (subItem.IsSelected == true)
                        {
                            cleanCount += subItem.Files_TotalCount;
                        }
                        if (subItem.CommonCarbageItemInfos.Any())
                        {
                            foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                            {
                                if (subSubItem.IsSelected == true)
                                {
                                    cleanCount += subSubItem.FileCount;
                                }
                            }

                        }
                    }

                }
            }


            //应用程序缓存信息
            foreach (var item in _aplicationCacheInfoCollection)
            {
                if (item.IsSelected == true)
                {
                    cleanCount += item.Files_TotalCount;
                }
                foreach (var subItem in item.TypeInfoCollection)
                {
                    if (subItem.IsSelected == true)
                    {
                        cleanCount += subItem.Files_TotalCount;
                    }
                    if (subItem.HasCommonCarbageInfoCollection())
                    {
                        foreach (var subSubItem in subItem.CommonCarbageItemInfos)
                        {
                            if (subSubItem.IsSelected == true)
                            {
                                cleanCount += subSubItem.FileCount;
                            }
                        }
                    }
                }
            }

            // CleanDialogResult must already be assigned. The byte total goes through the size
            // helper with the arguments 2 and showUnit: true.
            _cleanDialogResult.ReleaseCleanSizeDescription = Helper.SizeStringHelper.ByteToString(cleanSize, 2, showUnit: true);
            // N0 under the invariant culture groups thousands with commas and shows no decimals,
            // for example 12345 becomes "12,345" whatever the user's locale.
            _cleanDialogResult.ReleaseCleanFilesDescription = cleanCount.ToString("N0", CultureInfo.InvariantCulture);

            // The result is set before closing so the opener can tell a finished cleanup (true)
            // from a dismissal (false).
            WindowResult = true;
            this.TryClose();

        }

        /// <summary>
        /// 获取浏览器文件夹路径列表
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private IEnumerable<string> GetBrowserFilesPaths(GCBrowserCarbageInfo e)
        {
            // Because this is an iterator, this check runs only when enumeration starts. It tests
            // the untrimmed Path, and a missing directory yields nothing.
            if (!Directory.Exists(e.Path))
            {
                yield break;
            }
            //消除结尾的双引号
            string endFilesPath = e.Path.TrimEnd('"');

            //删除磁盘文件
            List<string> paths = new List<string>();

            // A path containing this marker yields nothing at all.
            if (endFilesPath.Contains("data_reduction_proxy_leveldb"))
            {
                yield break;
            }

            if (endFilesPath.Contains("History_"))//兼容火狐浏览器旧版命名
            {
                // The legacy form is expected to have exactly three '?'-separated parts, and only
                // the middle part is used; any other part count adds no paths. Example:
                // "a?C:\P\Q\History_1?b" adds C:\P\Q\History_*.exe, C:\P\Q\index_??.txt and
                // C:\P\Q\History_???, each built by replacing the last segment.
                string[] pathTemp = endFilesPath.Split(new char[] { '?' });

                if (pathTemp.Length == 3)
                {
                    string[] paths1 = pathTemp[1].Split(new char[] { '\\' });
                    paths1[paths1.Length - 1] = "History_*.exe";

                    paths.Add(string.Join("\\", paths1));

                    string[] paths2 = pathTemp[1].Split(new char[] { '\\' });
                    paths2[paths2.Length - 1] = "index_??.txt";

                    paths.Add(string.Join("\\", paths2));

                    string[] paths3 = pathTemp[1].Split(new char[] { '\\' });
                    paths3[paths3.Length - 1] = "History_???";
                    paths.Add(string.Join("\\", paths3));

                }
            }
            else
            {
                //如果是浏览器垃圾是通用文件时，应清理其下所有文件夹
                if (e.BrowserCarbageTypeItemInfos.Any(HaveTypeInfoCollection))
                {
                    // Once any type item holds common items, a subfolder path named by ItemName is
                    // added for every type item, including those that hold none.
                    foreach (var item in e.BrowserCarbageTypeItemInfos)
                    {
                        paths.Add(string.Format(@"{0}\{1}", endFilesPath, item.ItemName));
                    }
                }


                // Paths containing this marker first yield up to two sibling folders, reached by
                // replacing BurnMedia in the path. These are yielded immediately, before any
                // queued path, and bypass FixedPath and CheckPathIsValid. The folder itself is
                // then queued with \* appended.
                if (endFilesPath.Contains("kingsoft"))
                {
                    if (System.IO.Directory.Exists(endFilesPath.Replace(@"BurnMedia", "burn")))
                    {
                        yield return Path.Combine(endFilesPath.Replace(@"BurnMedia", "burn"), @"usage_stat");
                    }

                    if (System.IO.Directory.Exists(endFilesPath.Replace(@"BurnMedia", "CrashDumps")))
                    {
                        yield return Path.Combine(endFilesPath.Replace(@"BurnMedia", "CrashDumps"), @"*.dmp");
                    }

                    //执行清理通用文件时，将其下的所有文件都清理
                    paths.Add(string.Format(@"{0}\*", endFilesPath, "*"));

                }
            }

            // Queued paths are normalized by FixedPath and dropped if CheckPathIsValid rejects
            // them, so only absolute paths more than two segments deep are yielded from this loop.
            foreach (var item in paths)
            {
                var newItem = FixedPath(item);

                if (CheckPathIsValid(newItem))
                    yield return newItem;
            }
        }


        /// <summary>
        /// 获取谷歌类型的浏览器文件夹路径列表
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private IEnumerable<string> GetGoogleBrowserFilesPaths(GCBrowserCarbageInfo e)
        {
            //删除磁盘文件
            List<string> paths = new List<string>();
            // When Path contains a quote, the text between the first and second quote is used.
            // Splitting on a quote always yields at least two parts, so index 1 exists.
            string googlePath = e.Path;

            if (e.Path.Contains("\""))
            {
                googlePath = googlePath.Split(new char[] { '"' })[1];
            }
            // The parent of that path becomes the base, and each pattern below matches one
            // wildcard folder level under it. Example: C:\X\Data\Profile gives the base C:\X\Data
            // and patterns such as C:\X\Data\*\Cache.
            googlePath = System.IO.Directory.GetParent(googlePath).FullName;

            // If the base folder is missing, the list stays empty and nothing is yielded.
            if (System.IO.Directory.Exists(googlePath))
            {
                paths.Add(string.Format(@"{0}\*\Cache", googlePath, "*")); paths.Add(string.Format(@"{0}\*\Code Cache", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\GPUCache", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\Media Cache", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\VideoDecodeStats", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\Service Worker\CacheStorage", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\databases", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\File System", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\IndexedDB", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\Local Storage", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\ScriptCache", googlePath, "*"));
                paths.Add(string.Format(@"{0}\*\ShaderCache", googlePath, "*"));
            }

            // None of these patterns ends in \*\*, so FixedPath applies only its desktop rewrite;
            // CheckPathIsValid still requires an absolute path more than two segments deep.
            foreach (string item in paths)
            {
                string newItem = FixedPath(item);

                if (CheckPathIsValid(newItem))
                {
                    yield return newItem;
                }
            }
        }

        /// <summary>
        /// 避免地址末尾是"\*"，否则有的清理不了
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string FixedPath(string path)
        {
            // Null or empty input is returned unchanged.
            if (String.IsNullOrEmpty(path))
            {
                return path;
            }

            var newPath = path.Replace(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + System.IO.Path.DirectorySeparatorChar + "*", @"%UserProfile%\Desktop\*");//无需清除桌面上的文件夹

            // A trailing \*\* is cut off from its last occurrence to the end, leaving the folder
            // itself: C:\A\B\*\* becomes C:\A\B. A single trailing \* is kept. The comparison
            // ignores case under the current culture.
            if (newPath.EndsWith(@"\*\*", StringComparison.CurrentCultureIgnoreCase))
            {
                return newPath.Remove(newPath.LastIndexOf(@"\*\*", StringComparison.CurrentCultureIgnoreCase));
            }

            return newPath;
        }

        /// <summary>
        /// 窗口关闭事件：对话框据此关闭自己
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Asks the dialog to close; WindowResult tells its opener how it ended.
        /// </summary>
        private void TryClose()
        {
            // With no subscriber nothing happens and the dialog stays open. Subscribers run
            // synchronously, before TryClose returns.
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A path to clean must be absolute once its environment variables are expanded, and must not
        /// be a whole drive or a drive's first folder level.
        /// </summary>
        private bool CheckPathIsValid(string path)
        {
            // Null, empty and whitespace-only paths are rejected.
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }
            // Variables are expanded first, so %UserProfile%-style paths from FixedPath are judged
            // by the location they stand for.
            string fullPath = Environment.ExpandEnvironmentVariables(path);
            // Relative results fail here, including a path whose variable stayed unexpanded as
            // %NAME% because no such variable exists.
            if (!Path.IsPathRooted(fullPath))
            {
                return false;
            }
            // Trailing backslashes and asterisks are trimmed, the non-empty segments are counted,
            // and more than two are required. Examples: C:\Windows\* gives C: and Windows, 2,
            // rejected; C:\Windows\Temp\* gives 3, accepted; C:\ gives 1, rejected. A wildcard in
            // the middle of the path still counts as a segment.
            return fullPath.TrimEnd('\\', '*').Split('\\', StringSplitOptions.RemoveEmptyEntries).Length > 2;
        }
        #endregion

    }
}
