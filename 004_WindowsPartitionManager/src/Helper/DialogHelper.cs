using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using WindowsPartitionManager.Configs;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs;
using WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.WinowsCleanModels;
using WindowsPartitionManager.Views;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Static holder shared by the whole application for the pop-ups and for the windows still
    /// open. Its fields are plain statics, so every caller sees and overwrites the same instances.
    /// Being WPF windows, they should be touched only from the UI thread that created them.
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// 记录打开的危险提示窗口
        /// </summary>
        static readonly Dictionary<DisRiskToolTipDialog, string> dict = new Dictionary<DisRiskToolTipDialog, string>();
        /// <summary>
        /// Single shared bubble window. Null means none is currently held.
        /// </summary>
        private static BubbleTipDialog bubbleTipDialog = null;
        /// <summary>
        /// Public so other code can read or clear the open unlock-success window. Null means none
        /// is tracked.
        /// </summary>
        public static UnLockSuccessDialog unLockSuccessDialog = null;
        /// <summary>
        /// Same pattern as unLockSuccessDialog: one tracked instance, null when none is held.
        /// </summary>
        public static NotFoundPassWordDialog notFoundPassWordDialog = null;
        /// <summary>
        /// Same pattern: one tracked BitLocker unlock window, null when none is held.
        /// </summary>
        public static BitLockerUnLockDialog bitLockerUnLockDialog = null;

        /// <summary>
        /// 关于窗口
        /// </summary>
        public static void ShowAboutDialog()
        {
            ShowDialog(MainAssemblyHelper.Title + " " + MainAssemblyHelper.Version + Environment.NewLine + MainAssemblyHelper.Copyright, "OK", null, MessageIcon.Ok);
        }

        /// <summary>
        /// 等待弹窗
        /// </summary>
        /// <param name="text">提示文案</param>
        /// <param name="okText">确认按钮文案</param>
        /// <param name="canceText">取消按钮文案</param>
        /// <param name="icon">提示图标</param>
        /// <param name="isoffest">是否需要偏移 针对于右侧弹窗 </param>
        /// <param name="primaryRight">主按钮在右侧按钮</param>
        /// <param name="highlightedText">需高亮文本 在主按钮前</param>
        /// <param name="highlightedTextClickable">需高亮文本是否可点击</param>
        /// <param name="onSecondaryClick">次按钮点击回调</param>
        public static bool ShowDialog(
            string text,
            string okText,
            string canceText = null,
            MessageIcon icon = MessageIcon.Warn,
            bool isoffest = true,
            bool primaryRight = false,
            string highlightedText = null,
            bool highlightedTextClickable = false,
            Action onSecondaryClick = null)
        {
            string shownText = highlightedText == null ? text : text + Environment.NewLine + highlightedText;
            bool result = MessageHasHighlightDialog.ShowDialog(shownText, SystemFonts.MessageFontSize, okText, canceText, GetIcon(icon));
            if (!result && canceText != null)
                onSecondaryClick?.Invoke();
            return result;
        }

        /// <summary>
        /// 等待弹窗
        /// </summary>
        /// <param name="text">提示文案</param>
        /// <param name="okText">确认按钮文案</param>
        /// <param name="canceText">取消按钮文案</param>
        /// <param name="icon">提示图标</param>
        /// <param name="isoffest">是否需要偏移 针对于右侧弹窗 </param>
        public static bool ShowDialogNotBackGray(
            string text,
            string okText,
            string canceText = null,
            MessageIcon icon = MessageIcon.Warn, bool isoffest = true)
        {
            return ShowDialog(text, okText, canceText, icon, isoffest);
        }

        /// <summary>
        /// The delay length comes in through second. Its default of 0 is the same as the one
        /// ShowCountDownMessageDialog uses.
        /// </summary>
        public static bool ShowDelayDialog(
            string text,
            string okText,
            string canceText = null,
            MessageIcon icon = MessageIcon.Warn,
            int second = 0,
            bool primaryRight = false)
        {
            return ShowCountDownMessageDialog(text, okText, canceText, icon, second);
        }

        /// <summary>
        /// Overload resolution relies on the fourth argument's type. A call with four strings binds
        /// here and reads the first string as the title. A call whose fourth argument is a
        /// MessageIcon binds to the text-first ShowDialog overload. Reordering parameters in either
        /// method can silently move existing calls to the other overload.
        /// </summary>
        public static bool ShowDialog(string title, string text, string okText, string canceText, MessageIcon icon = MessageIcon.Error)
        {
            return MessageHasSubtitleDialog.ShowDialog(title, text, okText, canceText, GetIcon(icon));
        }

        public static void ShowDialogAsync(string text, string okText, string canceText = null, MessageIcon icon = MessageIcon.Warn)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowDialog(text, okText, canceText, icon)));
        }

        /// <summary>
        /// 等待弹窗 可调用回调
        /// </summary>
        /// <param name="text">提示文案</param>
        /// <param name="okText">确认按钮文案</param>
        /// <param name="canceText">取消按钮文案</param>
        /// <param name="icon">提示图标</param>
        public static bool ShowHasSubtitleDialog(string text, string subtitleText, string okText, string canceText, MessageIcon icon = MessageIcon.Error)
        {
            return MessageHasSubtitleDialog.ShowDialog(text, subtitleText, okText, canceText, GetIcon(icon));
        }

        public static bool ShowHasSubtitleNotBackGrayDialog(string text, string subtitleText, string okText, string canceText, MessageIcon icon = MessageIcon.Error)
        {
            return ShowHasSubtitleDialog(text, subtitleText, okText, canceText, icon);
        }

        public static void ShowHasSubtitleDialogAsync(string text, string subtitleText, string okText, string canceText = null, MessageIcon icon = MessageIcon.Warn)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowHasSubtitleDialog(text, subtitleText, okText, canceText, icon)));
        }

        /// <summary>
        /// The OK button counts the seconds down and can be pressed once they have passed.
        /// </summary>
        public static bool ShowCountDownMessageDialog(string text, string okText, string canceText = null, MessageIcon icon = MessageIcon.Warn, int second = 0)
        {
            if (second > 0)
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    CountDown(Application.Current.Windows.OfType<MessageHasHighlightDialog>().Last(), okText, second)));
            return ShowDialog(text, okText, canceText, icon);
        }

        private static void CountDown(MessageHasHighlightDialog dialog, string okText, int second)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            dialog.ok.IsEnabled = false;
            dialog.ok.Content = okText + " (" + second + ")";
            timer.Tick += (s, e) =>
            {
                second--;
                dialog.ok.IsEnabled = second <= 0;
                dialog.ok.Content = second > 0 ? okText + " (" + second + ")" : okText;
                if (second <= 0)
                    timer.Stop();
            };
            timer.Start();
        }

        /// <summary>
        /// The message text as the message dialogs show it: wrapped, line breaks kept.
        /// </summary>
        public static TextBlock FormatStringText(string text)
        {
            return new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap };
        }

        /// <summary>
        /// The picture of a message icon: a round mark in the colour of its kind.
        /// </summary>
        private static ImageSource GetIcon(MessageIcon icon)
        {
            Brush brush = icon == MessageIcon.Error ? Brushes.Red : icon == MessageIcon.Ok ? Brushes.Green : Brushes.Orange;
            return new DrawingImage(new GeometryDrawing(brush, null, new EllipseGeometry(new Point(12, 12), 12, 12)));
        }


        /// <summary>
        /// The result is nullable so a caller can tell three outcomes apart, not only confirm or
        /// cancel. Callers must handle null separately from false.
        /// </summary>
        public static bool? ShowMessageHasNullDialog(string text, string subtitleText, string okText, string canceText, bool isoffest = false, MessageIcon icon = MessageIcon.Error)
        {
            return MessageHasNullDialog.ShowDialog(text, subtitleText, okText, canceText, isoffest, GetIcon(icon));
        }

        public static void ShowBuyDialog(string label)
        {
            BuyDialog.ShowBuyDialog(label);
        }
        
        public static void ShowWinInstallBuyDialog(string label)
        {
            WindowsInstallBuyDialog.ShowBuyDialog(label);
        }

        public static void ShowUnLockRegisterDialog(string label)
        {
            UnLockRegisterDialog.ShowBuyDialog(label);
        }
        /// <summary>
        /// Counterpart to the tracked windows above. It is the bulk close path, next to
        /// CloseAllDiskRiskTipDialog.
        /// </summary>
        public static void CloseAllDialog()
        {
            MessageHasHighlightDialog.CloseAllDialog();
            bubbleTipDialog?.Close();
            bubbleTipDialog = null;
            unLockSuccessDialog?.Close();
            notFoundPassWordDialog?.Close();
            bitLockerUnLockDialog?.Close();
        }



        #region 磁盘风险提示
        /// <summary>
        /// 显示磁盘风险提示【复制/拷贝/克隆分区】
        /// </summary>
        public static DiskRiskTipViewType ShowDiskRiskTipDialog(DiskInfo sourceDisk, DiskInfo targetDisk, DiskRiskTipViewType tipViewType)
        {
            var dialog = new DisRiskToolTipDialog(sourceDisk, tipViewType, ErrorCode.None);
            ((DiskRiskTipVM)dialog.DataContext).TargetDisk = targetDisk;
            return ShowDiskRiskTip(dialog, sourceDisk, tipViewType);
        }

        /// <summary>
        /// One tip a disk and kind at a time; it is kept in dict while open. The user's choice is
        /// returned (None for a close, or when the same tip is already open).
        /// </summary>
        private static DiskRiskTipViewType ShowDiskRiskTip(DisRiskToolTipDialog dialog, DiskInfo sourceDisk, DiskRiskTipViewType tipViewType)
        {
            string key = sourceDisk?.Device_id + "|" + tipViewType;
            if (dict.ContainsValue(key))
                return DiskRiskTipViewType.None;
            dict.Add(dialog, key);
            dialog.Closed += (s, e) => dict.Remove(dialog);
            dialog.ShowDialog();
            return ((DiskRiskTipVM)dialog.DataContext).ViewType;
        }


        /// <summary>
        /// Takes a single source disk plus an ErrorCode, like the single-disk ShowDiskRiskTipDialog
        /// overload below. It has no target-disk overload of its own.
        /// </summary>
        public static DiskRiskTipViewType ShowHealthyDiskRiskTipDialog(DiskInfo sourceDisk, DiskRiskTipViewType tipViewType, ErrorCode errorCode)
        {
            return ShowDiskRiskTipDialog(sourceDisk, tipViewType, errorCode);
        }

        /// <summary>
        /// 显示磁盘风险提示
        /// </summary>
        public static DiskRiskTipViewType ShowDiskRiskTipDialog(DiskInfo sourceDisk, DiskRiskTipViewType tipViewType, ErrorCode errorCode)
        {
            return ShowDiskRiskTip(new DisRiskToolTipDialog(sourceDisk, tipViewType, errorCode), sourceDisk, tipViewType);
        }
        /// <summary>
        /// 关闭磁盘风险提示
        /// </summary>
        public static void CloseAllDiskRiskTipDialog()
        {
            foreach (var dialog in dict.Keys.ToList())
                dialog.Close();
            dict.Clear();
        }

        #endregion

        #region 磁盘备份和还原【显示提示/预览/显示还原进度】

        /// <summary>
        /// 备份任务删除提示
        /// </summary>
        public static bool ShowBackupTaskDeleteTipDialog(string backuptask_guid, string content_text = null, bool issuccess_guid = false)
        {
            // A yes deletes the backup files of the task, or of the one backup when the id is a
            // backup's own.
            if (!ShowDialog(content_text, "OK", "Cancel", MessageIcon.Warn))
            {
                return false;
            }
            Managers.BackupTaskManager.Instance.DeleteBackupFile(backuptask_guid, issuccess_guid);
            return true;
        }

        /// <summary>
        /// 显示选择相关 备份镜像选择框
        /// </summary>
        public static void ShowBackupRestoreImpartDialog(
            BackupRestoreInvokeType restoreInvokeType, string parameter = null)
        {
            new BackupRestoreImpartDialog(restoreInvokeType, parameter).ShowDialog();
        }

        /// <summary>
        /// 备份任务管理
        /// </summary>
        public static void ShowBackupTaskManageDialog(string backup_task_guid)
        {
            // The task's backups are managed from its log.
            var vm = new BackupLogManagerVM { BackupTask = Managers.BackupTaskManager.Instance.GetBackupTaskDataIsID(backup_task_guid) };
            new BackupLogManagerDialog { DataContext = vm }.ShowDialog();
        }

        /// <summary>
        /// 文件备份-备份源-修改备份源-文件预览
        /// </summary>
        public static void ShowFilesBackupSourcePreviewDialog(string backup_task_guid)
        {
            // The files and folders the task backs up, one a line.
            var sendInfo = Managers.BackupTaskManager.Instance.GetBackupTaskDataIsID(backup_task_guid)?.FileBackUpTaskInfo?.FileBackUp_PipeMsg_SendInfo;
            new Window
            {
                Width = 480,
                Height = 360,
                Content = new ListBox { ItemsSource = sendInfo?.Source_paths }
            }.ShowDialog();
        }

        /// <summary>
        ///ShowSystemBackupRestorePEDialog
        /// 显示分区备份pe还原环境提示 pe中调用
        /// </summary>
        public static void ShowSystemBackupRestorePEDialog(
            DiskPartitionManagerItem diskPartitionManagerItem, DiskInfo TargetdiskInfo, BackupSuccessDocument successDocument)
        {
            // Names what is restored where: the backup, the disk it was made of, the disk it goes to.
            ShowDialog(successDocument.BackupFile_Path, diskPartitionManagerItem.DiskName + " → " + TargetdiskInfo.Name, "OK", null, MessageIcon.Warn);
        }

        /// <summary>
        /// 备份日志管理
        /// </summary>
        public static void ShowBackupLogManagerDialog()
        {
            new BackupLogManagerDialog { DataContext = new BackupLogManagerVM() }.ShowDialog();
        }

        /// <summary>
        /// 备份指导视图
        /// </summary>
        public static void ShowBackupGuideDialog(bool isNotBackGray = false)
        {
            new BackupRestoreGuideDialog().ShowDialog();
        }

        /// <summary>
        /// 备份指导大图
        /// </summary>
        public static void ShowBackupGuideBigImageDialog(BitmapImage showImage, string number, string step_Detail, bool isSpecial)
        {
            new Window
            {
                Title = number + " " + step_Detail,
                SizeToContent = SizeToContent.WidthAndHeight,
                Content = new Image { Source = showImage, Stretch = Stretch.None }
            }.ShowDialog();
        }

        /// <summary>
        ///  选择文件或文件夹
        /// </summary>
        /// <param name="filter">*.iso;*.wim;  "Select ISO Files (*.iso)|*.iso;|All Files (*.*)|*.*"</param>
        /// <param name="isSelectFolder">是否是备份源选择</param>
        public static string ShowSelectFileOrFolderDialog(string filter = "*", bool isSelectFolder = false)
        {
            var vm = new SelectFileOrFolderVM(filter, isSelectFolder);
            var dialog = new SelectFileOrFolderDialog(vm) { Owner = Application.Current.MainWindow };
            // Callers must treat a null result as nothing selected and check for it before using
            // the path.
            return dialog.ShowDialog() == true ? vm.Check_FileOrFolder_Path : null;
        }

        /// <summary>
        /// 备份镜像挂载
        /// </summary>
        public static void ShowBackupVerifyDialog()
        {
            // The chosen image is opened by Windows, which mounts disk and disc images.
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Images (*.vhd;*.vhdx;*.iso)|*.vhd;*.vhdx;*.iso|All files (*.*)|*.*" };
            if (dialog.ShowDialog() == true)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(dialog.FileName) { UseShellExecute = true })?.Dispose();
            }
        }

        #endregion


        /// <summary>
        /// 软件授权详情弹窗
        /// </summary>
        public static bool ShowAppLicenseDialog(bool isShowWeek)
        {
            var window = new Window
            {
                DataContext = new AppLicenseVM(isShowWeek),
                Content = new PageView { Margin = new Thickness(20) },
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.CanMinimize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // True only when the window reports an accepted licence; nothing here grants one.
            return window.ShowDialog() == true;
        }

        public static void ShowBubbleDialog(string text)
        {
            if (bubbleTipDialog == null)
                bubbleTipDialog = new BubbleTipDialog();
            bubbleTipDialog.ShowTxt(text);
        }

        /// <summary>
        /// win升级前检测详情窗口
        /// </summary>
        /// <param name="singleCheckInfos">详情信息</param>
        /// <param name="checkPassType">true ：覆盖安装   False: 详情安装</param>
        /// <returns>True ：覆盖安装   False: 详情安装</returns>
        public static bool ShowWinUpgradeCheckDetailsDialog(List<NewShowSingleCheckInfo> singleCheckInfos, WinUpgradeCheckResultType checkPassType)
        {
            new WinUpgradeCheckDetailsDialog(singleCheckInfos, checkPassType) { Owner = Application.Current?.MainWindow }.ShowDialog();
            // Per the documented contract, true chooses overlay installation and false chooses the
            // detailed installation path: overlay is possible when the checks pass.
            return checkPassType == WinUpgradeCheckResultType.Support || checkPassType == WinUpgradeCheckResultType.ByPassedSupport;
        }

        #region 硬盘自解锁 硬盘解锁成功 未找到密码

        /// <summary>
        /// The caller passes the recovered secretKey in directly, so the string travels with the
        /// partition it unlocks.
        /// </summary>
        public static void ShowUnLockSuccessDialog(string secretKey, PartitionInfo partitionInfo)
        {
            unLockSuccessDialog = new UnLockSuccessDialog(secretKey, partitionInfo);
            unLockSuccessDialog.ShowDialog();
            unLockSuccessDialog = null;
        }

        public static void ShowNotFoundPassWordDialog(PartitionInfo part)
        {
            notFoundPassWordDialog = new NotFoundPassWordDialog(part);
            notFoundPassWordDialog.ShowDialog();
            notFoundPassWordDialog = null;
        }

        public static void ShowBitLockerUnLockDialog(PartitionInfo part)
        {
            bitLockerUnLockDialog = new BitLockerUnLockDialog(part);
            bitLockerUnLockDialog.ShowDialog();
            bitLockerUnLockDialog = null;
        }

        /// <summary>
        /// 分区文件预览
        /// </summary>
        public static void ShowPartitionPreviewDialog(Volume volume, DiskInfo disk)
        {
            new PartitionPreviewDialog(new ViewModels.PartitionPreviewVM(volume, disk)) { Owner = Application.Current.MainWindow }.ShowDialog();
        }
        #endregion


        /// <summary>
        /// 磁盘清理需求关闭进程窗口
        /// </summary>
        public static bool ShowWindowsCleanWarmTipsDialog(List<CleanNeedsClosedProcess> processes)
        {
            return WindowsCleanWarmTipsDialog.ShowDialog(processes);
        }

        /// <summary>
        /// 显示单向按钮消息框
        /// </summary>
        public static bool ShowMessageHasHighlightDialog(
            string text,
            double size,
            string okText,
            string canceText = null,
            MessageIcon icon = MessageIcon.Warn)
        {
            return MessageHasHighlightDialog.ShowDialog(text, size, okText, canceText, GetIcon(icon));
        }

        /// <summary>
        /// 磁盘清理自定义 弹窗
        /// </summary>
        public static WindowsCleanDialogResult ShowWindowsCleanDetailDialog(string typeStr, bool isCheckedDownloadsRecycleBin, bool isCheckedSystemGarbage)
        {
            // The details list what the junk manager holds from the last scan; a check set here
            // chooses the entry for cleaning.
            Managers.WindowsGarbageManager manager = Managers.WindowsGarbageManager.Instance;
            WindowsCleanDetailVM viewModel = new WindowsCleanDetailVM(typeStr, isCheckedDownloadsRecycleBin, isCheckedSystemGarbage)
            {
                SystemCarbageInfos = new List<GCSystemCarbageInfo>(manager.GCSystemCarbageCollection),
                RecycleBinAndDowloadsInfoCollection = new List<GCRecycleBinAndDowloadsInfo>(manager.GCRecycleBinAndDowloadsInfoCollection),
                BrowserGarbageInfoCollection = new List<GCBrowserCarbageInfo>(manager.GCBrowserCarbageInfoCollection),
                AppLicationCacheInfoCollection = new List<GCAppLicationCacheInfo>(manager.GCAppLicationCacheInfoCollection),
                CleanDialogResult = new WindowsCleanDialogResult(),
            };
            // The clean is offered only while something in the lists is chosen.
            viewModel.ExecuteRootNodeSelectChangeCommond.Execute(null);
            WindowsCleanDetailDialog dialog = new WindowsCleanDetailDialog { DataContext = viewModel, Owner = System.Windows.Application.Current.MainWindow };
            viewModel.CloseRequested += delegate { dialog.Close(); };
            dialog.ShowDialog();

            // The result is a reference type, so callers must check for null before reading any
            // selection from it: null when the details were closed without cleaning.
            if (viewModel.WindowResult != true)
            {
                return null;
            }
            viewModel.CleanDialogResult.Total_CleanSize = viewModel.Total_CleanSize;
            viewModel.CleanDialogResult.IsNowGotoClean = true;
            return viewModel.CleanDialogResult;
        }

        /// <summary>
        /// 购买会员弹窗 分为等待弹窗和不等窗出，回调函数为添加水印
        /// </summary>
        public static void ShowWindowsCleanBuyDialog(string gaLabel = "Cleanup")
        {
            new WindowsCleanBuyDialog(gaLabel) { Owner = System.Windows.Application.Current.MainWindow }.ShowDialog();
        }
        #region 合并磁盘

        /// <summary>
        /// 扩展磁盘引导教程
        /// </summary>
        public static void ShowWinCleanExpandPartGuide(DiskInfo diskInfo)
        {
            // The guide lies over the main window and closes itself.
            System.Windows.Window owner = System.Windows.Application.Current.MainWindow;
            new WinCleanExpandPartGuide(diskInfo, owner.ActualWidth, owner.ActualHeight) { Owner = owner, Left = owner.Left, Top = owner.Top }.Show();
        }

        #endregion



        /// <summary>
        /// 修改盘符
        /// </summary>
        public static void ShowPartitionManagerChangeLetterDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerChangeLetterDialog(), new PartitionManagerChangeLetterVM(disk, part), gaContext);
        }

        /// <summary>
        /// 调整大小/移动分区
        /// </summary>
        public static void ShowPartitionManagerResizeMovePartitionDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            // Through the extend dialog: into the free space before the selected partition when
            // there is some, else into the space after it.
            ShowPartitionManagerUnllocatedExtendDialog(disk, part, ViewModels.GlobalVariable.CurrentChoosePartFreeInfo != null, gaContext);
        }

        /// <summary>
        /// 分割分区
        /// </summary>
        public static void ShowPartitionManagerSplitPartitionDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            // Modeless: the split hides and shows its window while its task runs.
            ShowPartitionManagerTaskDialog(new PartitionManagerSplitPartitionDialog(), new PartitionManagerSplitPartitionVM(disk, part) { IsNativeTask = true }, gaContext, false);
        }


        /// <summary>
        /// 合并分区
        /// </summary>
        public static void ShowPartitionManagerMergePartitionDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerMergePartitionDialog(), new PartitionManagerMergePartitionVM(disk, part), gaContext);
        }

        /// <summary>
        /// 删除所有分区
        /// </summary>
        public static void ShowPartitionManagerDeleteAllPartDialog(DiskInfo disk, PartitionManageGaContext gaContext = null)
        {
            // No window of its own: the user confirms, then the base library deletes the
            // partitions one request at a time and stops at the first that fails.
            if (!ShowDialog(TsLocalization.FindStringByLocal("DelAllPart"), TsLocalization.FindStringByLocal("OK"), TsLocalization.FindStringByLocal("Cancel")))
                return;
            foreach (PartitionInfo part in disk.Partitions.Where(e => !e.IsAllocatableSpace).ToList())
            {
                if (!DeletePartition(disk, part))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Has the base library delete the partition; a failure is shown. True when it was deleted.
        /// </summary>
        private static bool DeletePartition(DiskInfo disk, PartitionInfo part)
        {
            BaseLibCommunicationReceiveInfo result = CommunicateBaseLib.SendPartitionManagerRequest(PartitionManagerRequestCmdType.DeletePartition, new BaseLibCommunicationSendInfo<PartitionManagerDeletePartitionData>
            {
                Module_id = ModuleIdType.DeletePartition,
                Data = new PartitionManagerDeletePartitionData
                {
                    Disk_path = disk.Device_id,
                    Disk_index = disk.Index,
                    Dpt_type = disk.Dpt_type,
                    Other_op_info = new PartitionManagerDeletePartitionOperationInfo { Offset = part.Disk_offset }
                }
            });
            if (!CommunicateBaseLib.IsSuccess(result))
            {
                ShowDialog(TsLocalization.FindStringByLocal("DelPartFailed") + " " + part.Mount_point + " " + result?.Error_code, TsLocalization.FindStringByLocal("OK"), null, MessageIcon.Error);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 初始化磁盘
        /// </summary>
        public static void ShowPartitionManagerInitDiskTableDialog(DiskInfo disk, bool is_execute = false, bool is_mbr = false, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerInitDiskTableDialog(), new PartitionManagerInitDiskTableVM(disk, is_execute, is_mbr), gaContext);
        }

        /// <summary>
        /// 删除分区
        /// </summary>
        public static void ShowPartitionManagerDeletePartitionDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            // No window of its own either: the user confirms, then the base library deletes it.
            if (ShowDialog(TsLocalization.FindStringByLocal("DelPart"), TsLocalization.FindStringByLocal("OK"), TsLocalization.FindStringByLocal("Cancel")))
                DeletePartition(disk, part);
        }


        /// <summary>
        /// 格式化分区
        /// </summary>
        public static void ShowPartitionManagerFormatPartitionDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerFormatPartitionDialog(), new PartitionManagerFormatPartitionVM(disk, part), gaContext);
        }

        /// <summary>
        /// 转换主逻辑分区
        /// </summary>
        public static void ShowPartitionManagerPrimaryLogicalConvertDialog(DiskInfo disk, PartitionInfo part, bool is_tological = true, PartitionManageGaContext gaContext = null)
        {

        }

        /// <summary>
        /// 显示或隐藏分区
        /// </summary>
        public static void ShowPartitionManagerShowHidePartDialog(DiskInfo disk, PartitionInfo part, bool is_showpart = true, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerShowHidePartDialog(), new PartitionManagerShowHidePartVM(disk, part, is_showpart), gaContext);
        }

        /// <summary>
        /// NTFS转FAT32
        /// </summary>
        public static void ShowPartitionManagerNTFSToFAT32Dialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {

        }


        /// <summary>
        /// ExFAT转FAT32
        /// </summary>
        public static void ShowPartitionManagerExFATToFAT32Dialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerExFATToFAT32Dialog(), new PartitionManagerExFATToFAT32VM(disk, part), gaContext);
        }


        /// <summary>
        /// FAT32转NTFS
        /// </summary>
        public static void ShowPartitionManagerFAT32ToNTFSDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {

        }

        /// <summary>
        /// FAT32转ExFAT
        /// </summary>
        public static void ShowPartitionManagerFAT32ToExFATDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {

        }

        /// <summary>
        /// 创建分区
        /// </summary>
        public static void ShowPartitionManagerCreatePartitionDialog(DiskInfo disk, PartitionInfo part, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerCreatePartitionDialog(), new PartitionManagerCreatePartitionVM(disk, part), gaContext);
        }

        /// <param name="isExtendToBehind">是否是向前</param>
        public static void ShowPartitionManagerUnllocatedExtendDialog(DiskInfo disk, PartitionInfo part, bool isExtendToBehind, PartitionManageGaContext gaContext = null)
        {
            ShowPartitionManagerTaskDialog(new PartitionManagerUnllocatedExtendDialog(), new PartitionManagerUnllocatedExtendVM(disk, part, isExtendToBehind), gaContext);
        }

        /// <summary>
        /// Shows a partition task dialog over the main window with its view model; the dialog
        /// closes when the view model is done with.
        /// </summary>
        private static void ShowPartitionManagerTaskDialog(Window dialog, PartitionManagerTaskVMBase vm, PartitionManageGaContext gaContext, bool isModal = true)
        {
            vm.PartitionManageGaContext = gaContext;
            vm.DialogCallback = e => dialog.Close();
            dialog.DataContext = vm;
            if (Application.Current?.MainWindow != dialog)
                dialog.Owner = Application.Current?.MainWindow;
            if (isModal)
                dialog.ShowDialog();
            else
                dialog.Show();
        }



        /// <summary>
        /// Bitlocker 移除窗口
        /// </summary>
        public static BitlockerRemoveVM ShowBitlockerRemoveDialog(List<PartitionInfo> partitionInfos)
        {
            var vm = new BitlockerRemoveVM(partitionInfos);
            var dialog = new BitlockerRemoveDialog { DataContext = vm };
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(BitlockerRemoveVM.DialogResult) && vm.DialogResult)
                    dialog.Close();
            };
            vm.RemoveBitlockers(partitionInfos);
            dialog.ShowDialog();
            // The view model carries the removal state: IsDecyptSuccess and ClosedByUser.
            return vm;
        }


        /// <summary>
        /// 磁盘分区页面显示检查详情弹窗
        /// </summary>
        public static void ShowDiskPartAnalysDialog(PartitionInfo part)
        {
            new DiskPartAnalysDialog { DataContext = new DiskPartAnalysDialogVM(part) }.ShowDialog();
        }
        /// <summary>
        /// 磁盘自检功能介绍
        /// </summary>
        public static void ShowDiskPartHealthTestFucDialog()
        {
            var vm = new DiskPartHealthTestFucDialogVM();
            var dialog = new DiskPartHealthTestFucDialog { DataContext = vm };
            vm.CloseRequested += (s, e) =>
            {
                if (dialog.IsVisible)
                    dialog.Close();
            };
            dialog.ShowDialog();
        }

        /// <summary>
        ///坏道扫描介绍
        /// </summary>
        public static void ShowDiskBadSectorScanDialog()
        {
            var vm = new DiskBadSectorScanDialogVM();
            var dialog = new DiskBadSectorScanDialog { DataContext = vm };
            vm.WindowVM = dialog;
            vm.CloseRequested += (s, e) => dialog.Close();
            // Closing the window any way stops a running scan.
            dialog.Closed += (s, e) =>
            {
                if (vm.IsExcutingTest)
                    vm.ExcuteHealthTestRunCommand.Execute();
            };
            dialog.ShowDialog();
        }
        /// <summary>
        /// 健康检测历史存储设置
        /// </summary>
        public static bool ShowHistoryDataMaxSaveSettingDialog(int max_count, HealthDataType data_type)
        {
            // max_count is paired with data_type, so each health data category carries its own
            // retention limit. True when the new limit was saved.
            var dialog = new HistoryDataMaxSaveSettingDialog(max_count, data_type);
            var vm = new HistoryDataMaxSaveSettingVM(max_count, data_type);
            vm.CloseRequested += (s, saved) => dialog.DialogResult = saved;
            dialog.DataContext = vm;
            return dialog.ShowDialog() == true;
        }


        /// <summary>
        /// 意见反馈弹窗
        /// </summary>
        public static void ShowSuggestBoxDialog()
        {


        }

        public static void ShowDiskHealthRegisterDialog(string label)
        {
            DiskHealthRegisterDialog.ShowDialog(Application.Current.MainWindow, label);
        }
        /// <summary>
        /// 修改资源管理器右键菜单文件
        /// </summary>
        /// <param name="first_start">在注册触发窗口的时候需要在注册成功后自动启动，之后在后续中使用正常使用</param>
        public static void ShowUseThemeChangeDialog(bool first_start = false)
        {
            new UseThemeChangeDialog(first_start).ShowDialog();
        }
    }
}
