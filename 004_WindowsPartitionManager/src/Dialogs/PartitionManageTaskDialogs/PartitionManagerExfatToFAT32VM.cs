/*
 * Drives the dialog that converts a partition's file system to FAT32. The constructor fills in the
 * notice text, the script preview, the source and target file systems and the localized titles,
 * then clears the scanning, checking and moving flags. Confirming the first view starts StartScan
 * on a background task, and the select, save, drop and move commands all act on the
 * NTFSLargeFileInfos collection. A dropped text file of saved paths and sizes is parsed by
 * ReadLargeFileList and turned into selection marks by ApplyLargeFileList. Starting the conversion
 * resets the step flags and runs MoveLargeFiles on a background task.
 */
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Helpers;
using WindowsPartitionManager.Models;
using PartitionManagerBaseModel = WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public partial class PartitionManagerExFATToFAT32VM : PartitionManagerTaskVMBase
    {
        #region 字段
        /// <summary>
        /// Set from the partition in the constructor through the private setter of
        /// SourceFileSystemType.
        /// </summary>
        private FileSystemType sourceFileSystemType;
        private List<DiskInfo> diskInfos;
        private DateTime movingStartTime;
        private double lastMovingProgress;
        private List<NTFSLargeFileInfo> scannedLargeFiles;
        private PartitionInfo convertedPart;
        private bool isScanStarted;
        private bool isScanFinished;
        private bool isConvertStarted;
        private bool isConvertFinished;
        /// <summary>
        /// Marked volatile, so reads and writes of this flag are not cached or reordered across
        /// threads.
        /// </summary>
        private volatile bool isMovingFinished;
        private bool isCanceled;
        private List<PartitionManagerBaseModel.TSFilesystemConvertThrowFileInfo> throwFileInfos;
        /// <summary>
        /// Being readonly, this list object is created here and never replaced, though its contents
        /// can change.
        /// </summary>
        private readonly List<PartitionManagerBaseModel.TSFilesystemConvertThrowFileInfo> movedFileInfos = new List<PartitionManagerBaseModel.TSFilesystemConvertThrowFileInfo>();
        private DiskInfo sourceDisk;
        private PartitionInfo sourcePart;
        private bool isSelectAll;
        private bool isScaning;
        private bool isCheckFileSystem;
        private bool isMoving;
        private bool isMovingSuccess;
        private double movingProgress;
        /// <summary>
        /// Starts as an empty collection rather than null, so CanSaveLargeFiles can call Any()
        /// before anything has filled it.
        /// </summary>
        private ObservableCollection<NTFSLargeFileInfo> ntfsLargeFileInfos = new ObservableCollection<NTFSLargeFileInfo>();
        private bool isHaveFileList;
        #endregion

        #region 构造函数
        /// <summary>
        /// Every step runs inside one try block, so an exception in an early step skips all later
        /// steps and is only logged, leaving later properties at their defaults.
        /// </summary>
        public PartitionManagerExFATToFAT32VM(DiskInfo source_disk, PartitionInfo source_part)
        {
            try
            {
                #region 设置通知文本
                UnNormalShowInfoStr = Language.Translate("ExFATToFat32Notice");
                #endregion

                #region 设置代码显示
                // The preview text is the notice, a line break, and then the generated script
                // code.
                ShowTranSlationStr = UnNormalShowInfoStr + "\r\n";
                // The disk's partition table style, and the conversion the dialog shows.
                var (partition_style, command_script) = (source_disk.Dpt_type, $"{source_disk.Name} {source_part.Mount_point}: {source_part.System_type} -> {FileSystemType.FAT32}");
                // The first argument is true for any partition table style except RAW; with disk
                // name Disk1 and mount point E, the script reads "Disk1 E:" followed by the source
                // type, an arrow and FAT32.
                ShowTranSlationStr += Funcs.GenScriptServerCode(PartitionTableType.RAW != partition_style, command_script);
                #endregion

                #region 设置文件系统
                // The name shown in the titles comes from the enum's ToString, so it matches the
                // enum member's spelling.
                SourceFileSystemType = source_part.System_type;
                SourceFileSystemName = SourceFileSystemType.ToString();
                #endregion

                #region 设置是否激活状态
                // IsScaning is raised here and lowered at the end of the constructor; if an
                // exception is thrown in between, the catch leaves it true.
                IsScaning = true;
                IsCheckFileSystem = false;
                IsMoving = false;
                IsMovingSuccess = false;
                #endregion

                #region 设置源磁盘和分区,目标文件系统类型
                SourceDisk = source_disk;
                SourcePart = source_part;
                TargetFileSystemType = FileSystemType.FAT32;
                TargetFileSystemName = TargetFileSystemType.ToString();
                // The target type itself is fixed to FAT32 just above; the index only picks the
                // first entry of the combo box.
                DstPartitionTypeComboxIndex = 0;
                #endregion

                #region 设置显示标题等
                // In the conversion title, {0} and {1} are filled with the source and target file
                // system names.
                ConversionTitle = LanguageHelper.GetString("ThisIgnoreToConvertTile", "将 {0} 转换为 {1}", SourceFileSystemName, TargetFileSystemName);
                SaveTipTitle = LanguageHelper.GetString("UnpreservedLargeFilesTip", "没有保存大文件列表");
                NtfsOnlyTip2 = LanguageHelper.GetString("UnpreservedLargeFilesTip2", "点击‘开始转换’后，将会删除没有被保存的所有大文件");
                NtfsOnlyTip4 = LanguageHelper.GetString("UnpreservedLargeFilesTip4", "进入Windows后，可根据先前保存的大文件列表使用迁移工具的结果恢复文件");
                #endregion

                IsScaning = false;
                // The chained assignment sets CanMoveNext, IsMovingSuccess and IsMoving all to
                // false, so the dialog cannot move on until a later step sets them.
                IsMoving = (IsMovingSuccess = (CanMoveNext = false));
            }
            catch (Exception error)
            {
                #region 更新内部错误堆栈
                // Errors are recorded in the internal error stack and not rethrown from here.
                this.UpdateInternalErrorStackInfo(error);
                #endregion
            }
        }
        #endregion

        #region 属性

        #region 转换之前的文件系统类型
        /// <summary>
        /// Like the other wrapped properties below, the getter returns the type's default value if
        /// reading the field throws, and the setter logs and drops the value on an exception.
        /// </summary>
        public FileSystemType SourceFileSystemType
        {
            get
            {
                try
                {
                    return sourceFileSystemType;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(FileSystemType);
                    #endregion
                }
            }
            private set
            {
                try
                {
                    sourceFileSystemType = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 转换前的文件系统的名称
        /// <summary>
        /// Get-only, so it can be assigned only in the constructor, which takes it from
        /// SourceFileSystemType.ToString().
        /// </summary>
        public string SourceFileSystemName { get; }
        #endregion

        #region 目标文件系统的名称
        /// <summary>
        /// Assigned in the constructor from TargetFileSystemType, which the constructor sets to
        /// FAT32.
        /// </summary>
        public string TargetFileSystemName { get; }
        #endregion

        #region 将大文件转换为文件系统类型的标题
        public string ConversionTitle { get; }
        #endregion

        #region 是否保存大文件显示的标题
        public string SaveTipTitle { get; }
        #endregion

        #region 点击\“开始转换\”后，将会删除没有被保存的所有大文件
        public string NtfsOnlyTip2 { get; }
        #endregion

        #region 进入Windows后，可根据先前保存的大文件列表恢复文件
        public string NtfsOnlyTip4 { get; }
        #endregion

        #region 是否可以开始转换命令
        /// <summary>
        /// Always true, so this property never disables the start-conversion command.
        /// </summary>
        public bool CanStartConvert => true;
        #endregion

        #region 需要转换的磁盘信息
        public DiskInfo SourceDisk
        {
            get
            {
                try
                {
                    return sourceDisk;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(DiskInfo);
                    #endregion
                }
            }
            set
            {
                try
                {
                    sourceDisk = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 需要转换的分区信息
        /// <summary>
        /// GetLargeFiles and DropToFile read this partition's Mount_point to decide which listed
        /// files lie on the partition being converted; a null mount point matches no file.
        /// </summary>
        public PartitionInfo SourcePart
        {
            get
            {
                try
                {
                    return sourcePart;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(PartitionInfo);
                    #endregion
                }
            }
            set
            {
                try
                {
                    sourcePart = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 是否全选
        /// <summary>
        /// SelectAll copies this value onto every listed file; changing it alone does not change
        /// any selection.
        /// </summary>
        public bool IsSelectAll
        {
            get
            {
                try
                {
                    return isSelectAll;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(bool);
                    #endregion
                }
            }
            set
            {
                try
                {
                    isSelectAll = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 是否正在扫描
        public bool IsScaning
        {
            get
            {
                try
                {
                    return isScaning;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(bool);
                    #endregion
                }
            }
            set
            {
                try
                {
                    isScaning = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 是否正在检查文件系统
        public bool IsCheckFileSystem
        {
            get
            {
                try
                {
                    return isCheckFileSystem;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(bool);
                    #endregion
                }
            }
            set
            {
                try
                {
                    isCheckFileSystem = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 是否正在移动大文件
        public bool IsMoving
        {
            get
            {
                try
                {
                    return isMoving;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(bool);
                    #endregion
                }
            }
            set
            {
                try
                {
                    isMoving = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 是否移动大文件成功
        public bool IsMovingSuccess
        {
            get
            {
                try
                {
                    return isMovingSuccess;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(bool);
                    #endregion
                }
            }
            set
            {
                try
                {
                    isMovingSuccess = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 移动大文件进度,值的范围为 0.0 - 1.0
        public double MovingProgress
        {
            get
            {
                try
                {
                    return movingProgress;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(double);
                    #endregion
                }
            }
            set
            {
                try
                {
                    movingProgress = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 大文件信息
        /// <summary>
        /// SelectAll, SaveAllFiles, GetLargeFiles and ApplyLargeFileList all iterate this
        /// collection, and an empty collection disables the save and select commands.
        /// </summary>
        public ObservableCollection<NTFSLargeFileInfo> NTFSLargeFileInfos
        {
            get
            {
                try
                {
                    return ntfsLargeFileInfos;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(ObservableCollection<NTFSLargeFileInfo>);
                    #endregion
                }
            }
            set
            {
                try
                {
                    ntfsLargeFileInfos = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion

        #region 是否有大文件列表
        /// <summary>
        /// Cleared in ConfirmMove when the move starts.
        /// </summary>
        public bool IsHaveFileList
        {
            get
            {
                try
                {
                    return isHaveFileList;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    return default(bool);
                    #endregion
                }
            }
            set
            {
                try
                {
                    isHaveFileList = value;
                }
                catch (Exception error)
                {
                    #region 更新内部错误堆栈
                    this.UpdateInternalErrorStackInfo(error);
                    #endregion
                }
            }
        }
        #endregion
        #endregion

        #region 命令

        #region 全选大文件列表命令
        /// <summary>
        /// Each read of these command properties builds a new command object; their can-execute
        /// checks call CanSelectAll, CanSaveLargeFiles and CanConfirmMove.
        /// </summary>
        public DelegateCommand ExecuteSelectAll => new DelegateCommand(SelectAll, CanSelectAll);
        #endregion

        #region 选择大文件列表命令
        /// <summary>
        /// The command parameter must be an NTFSLargeFileInfo; the command is enabled on the same
        /// condition as saving.
        /// </summary>
        public DelegateCommand<object> ExecuteSelect => new DelegateCommand<object>(SelectItem, e => CanSaveLargeFiles());
        #endregion

        #region 将文件拖拽到列表直接进行处理,框中全选文件进行分配
        /// <summary>
        /// The parameter is the path of a dropped text file, which DropToFile casts to string.
        /// </summary>
        public DelegateCommand<object> ExecuteDropToFile => new DelegateCommand<object>(DropToFile, e => CanConfirmMove());
        #endregion

        #region 保存大文件列表命令
        public DelegateCommand<object> ExecuteSaveFile => new DelegateCommand<object>(SaveFile, e => CanSaveLargeFiles());
        #endregion

        #region 保存全部到文件命令
        /// <summary>
        /// Saves the whole list, not only the selected items, to one text file.
        /// </summary>
        public DelegateCommand ExecuteSaveAllFile => new DelegateCommand(SaveAllFiles, CanSaveLargeFiles);
        #endregion

        #region 移动文件确定命令
        public DelegateCommand ExecuteMoveSure => new DelegateCommand(ConfirmMove, CanConfirmMove);
        #endregion
        #endregion

        #region 方法

        #region 全选大文件列表命令
        private void SelectAll()
        {
            // ToList takes a snapshot and IsSelected is set on each item; with IsSelectAll true,
            // every item becomes selected.
            NTFSLargeFileInfos.ToList().ForEach(e => e.IsSelected = IsSelectAll);
        }
        #endregion

        #region 选择大文件列表命令
        /// <summary>
        /// Toggles the clicked item's selection; a parameter of any other type makes the cast
        /// throw.
        /// </summary>
        private void SelectItem(object e)
        {
            ((NTFSLargeFileInfo)e).IsSelected = !((NTFSLargeFileInfo)e).IsSelected;
        }
        #endregion

        #region 将文件拖拽到列表直接进行处理,框中全选文件进行分配
        /// <summary>
        /// Shows a progress notice, reads the dropped list, and marks NTFSLargeFileInfos against it
        /// for SourcePart.
        /// </summary>
        private void DropToFile(object e)
        {
            var notice_info_str = LanguageHelper.GetString("ReadingFileTip", "正在读取 {0} 文件", (string)e);
            NotifierHelper.Instance.ProgressNotifier.Show(notice_info_str, 0, false);
            try
            {
                // When ReadLargeFileList fails it returns null, and ApplyLargeFileList then throws
                // at the first item in the source partition and logs the exception in its own
                // catch.
                ApplyLargeFileList(SourcePart, ReadLargeFileList((string)e));
                NotifierHelper.Instance.ProgressNotifier.Hide();
            }
            catch (Exception error)
            {
                #region 更新内部错误堆栈
                this.UpdateInternalErrorStackInfo(error);
                #endregion
            }
            // Hiding again here also covers the failure path, where the Hide inside the try is
            // skipped.
            NotifierHelper.Instance.ProgressNotifier.Hide();
        }
        #endregion

        #region 保存大文件列表命令
        /// <summary>
        /// Saves only the single file passed as the command parameter, wrapped in a one-item list.
        /// </summary>
        private void SaveFile(object e)
        {
            // The using block disposes the WinForms dialog when the method leaves it.
            using (var sfd = new System.Windows.Forms.SaveFileDialog())
            {
                sfd.Filter = "textfile(*.txt)|*.txt";

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SaveLargeFileList(new List<NTFSLargeFileInfo> { (NTFSLargeFileInfo)e }, sfd.FileName);

                    NotifierHelper.Instance.Notifier.ShowSuccess(LanguageHelper.GetString("SaveSuccessTip", "保存成功"));
                }
                // Runs whether or not the user confirmed the dialog, so a cancelled save also
                // hides any progress notice.
                NotifierHelper.Instance.ProgressNotifier.Hide();
            }
        }
        #endregion

        #region 保存全部到文件命令
        private void SaveAllFiles()
        {
            using (var sfd = new System.Windows.Forms.SaveFileDialog())
            {
                sfd.Filter = "textfile(*.txt)|*.txt";
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SaveLargeFileList(NTFSLargeFileInfos.ToList(), sfd.FileName);
                    NotifierHelper.Instance.Notifier.ShowSuccess(LanguageHelper.GetString("SaveSuccessTip", "保存成功"));
                }
                NotifierHelper.Instance.ProgressNotifier.Hide();
            }
        }
        #endregion

        #region 开始转换命令
        /// <summary>
        /// Shows the converting notice and clears the step flags before the background work starts,
        /// so the view is in a neutral state while MoveLargeFiles runs.
        /// </summary>
        private void ConfirmMove()
        {
            try
            {
                ShowConvertingNotice();
                // Assignment chains run right to left, so IsMovingSuccess is cleared first and the
                // same false value flows to IsMoving, IsHaveFileList and CanMoveNext.
                CanMoveNext = (IsHaveFileList = (IsMoving = IsMovingSuccess = false));
                // The task is not awaited, so ConfirmMove returns at once, and exceptions inside
                // MoveLargeFiles are not caught by this try block.
                Task.Run(() => MoveLargeFiles());
            }
            catch (Exception error)
            {
                #region 更新内部错误堆栈
                this.UpdateInternalErrorStackInfo(error);
                #endregion
            }
        }
        #endregion

        #region 确认页"确认"命令
        /// <summary>
        /// The scanning flag is raised on the calling thread before StartScan is queued, so the
        /// view can show the scan state at once.
        /// </summary>
        protected override void OnConfirmViewConfirm()
        {
            CanMoveNext = IsMoving = false;
            IsScaning = true;
            Task.Run(() => StartScan());
        }
        #endregion

        #region 失败页"重试"命令
        protected override void OnFailedViewRetry()
        {
            // Retrying from the failed view hands everything to RestartScan.
            RestartScan();
        }
        #endregion

        #region 是否可以全选命令的执行
        private bool CanSelectAll()
        {
            return CanCloseView;
        }
        #endregion

        #region 是否可以保存大文件可执行命令
        /// <summary>
        /// Saving needs a closable view and at least one listed file; the select command reuses
        /// this check.
        /// </summary>
        private bool CanSaveLargeFiles()
        {
            return CanCloseView && NTFSLargeFileInfos.Any();
        }
        #endregion

        #region 创建请求数据
        /// <summary>
        /// Builds the start request from the partition's file system type, the fixed FAT32 target,
        /// and the disk's device id and the partition's offset and size. An exception in any step
        /// is swallowed, and the type's default value is returned instead.
        /// </summary>
        private static PartitionManagerBaseModel.TSFilesystemConvertFAT32ExFATStartRequestData CreateStartRequestData(DiskInfo source_disk, PartitionInfo source_part)
        {
            try
            {
                var data_request = new PartitionManagerBaseModel.TSFilesystemConvertFAT32ExFATStartRequestData();
                data_request.Source_type = (int)source_part.System_type;
                data_request.Target_type = (int)FileSystemType.FAT32;
                data_request.Device_id = source_disk.Device_id;
                data_request.Partition_offset = source_part.Disk_offset;
                // Total_size is cast to long to fit the request field.
                data_request.Partition_size = (long)source_part.Total_size;
                return (data_request);
            }
            catch (Exception)
            {
            }
            return default(PartitionManagerBaseModel.TSFilesystemConvertFAT32ExFATStartRequestData);
        }
        #endregion

        #region 设置大文转换文件列表
        /// <summary>
        /// For each listed file, this decides whether it lies in the given partition and then sets
        /// IsSelected: a file in the partition that also appears in large_files is deselected, and
        /// every other file is selected.
        /// </summary>
        private void ApplyLargeFileList(PartitionInfo partition_info, List<NTFSLargeFileInfo> large_files)
        {
            try
            {
                foreach (var fi in NTFSLargeFileInfos)
                {
                    // The file's parent directory from Path.GetDirectoryName is compared with the
                    // partition's drive root, ignoring case; a null mount point makes the flag
                    // false.
                    fi.IsInSourcePartition = partition_info.Mount_point != null && 0 == string.Compare(Path.GetDirectoryName(fi.Source_path), PEConfigHelper.DriveRoot(partition_info.Mount_point), StringComparison.CurrentCultureIgnoreCase);
                    // ~0 is -1, the value FindIndex returns when nothing matches, so this test
                    // means the file was found. Both paths go through Path.GetFullPath before a
                    // case-insensitive compare, so "d:\a.iso" in the list matches the item
                    // "D:\a.iso", and that item is deselected.
                    if (fi.IsInSourcePartition && (~0 != large_files.FindIndex(0, large_file => 0 == string.Compare(Path.GetFullPath(large_file.Source_path), Path.GetFullPath(fi.Source_path), StringComparison.CurrentCultureIgnoreCase))))
                        fi.IsSelected = false;
                    else
                        fi.IsSelected = true;
                }
            }
            catch (Exception error)
            {
                #region 更新内部错误堆栈
                // An exception stops the loop, so the item that failed and all later items keep
                // their previous selection.
                this.UpdateInternalErrorStackInfo(error);
                #endregion
            }
        }
        #endregion

        #region 获取全部大文件
        /// <summary>
        /// Returns copies of the listed files whose path root is the source partition's drive root,
        /// so changes to the returned objects do not touch the bound items.
        /// </summary>
        private List<NTFSLargeFileInfo> GetLargeFiles()
        {
            try
            {
                var large_files = new List<NTFSLargeFileInfo>();

                // Compares the drive roots ("D" or "D:" as "D:\" with the root of the path), ignoring case.
                foreach (var info in NTFSLargeFileInfos.Where(e => SourcePart.Mount_point != null && string.Equals(PEConfigHelper.DriveRoot(SourcePart.Mount_point), Path.GetPathRoot(e.Source_path), StringComparison.OrdinalIgnoreCase)))
                {
                    // Each field is copied by hand, and any field not listed here keeps its
                    // default value in the copy.
                    var file_info = new NTFSLargeFileInfo();
                    file_info.Source_path = info.Source_path;
                    file_info.FileName = info.FileName;
                    file_info.Size = info.Size;
                    file_info.SizeOnDisk = info.SizeOnDisk;
                    file_info.MoveState = info.MoveState;
                    file_info.IsInSourcePartition = info.IsInSourcePartition;
                    file_info.IsSelected = info.IsSelected;
                    file_info.PERCENT = info.PERCENT;
                    large_files.Add(file_info);
                }
                return (large_files);
            }
            catch (Exception error)
            {
                #region 更新内部错误堆栈
                this.UpdateInternalErrorStackInfo(error);
                #endregion
            }
            // Reached only after an exception: the user sees a failure notice, and the caller gets
            // null instead of a partial list.
            NotifierHelper.Instance.Notifier.ShowError(LanguageHelper.GetString(nameof(LanguageHelper.FailedTip), LanguageHelper.FailedTip));
            return (null);
        }
        #endregion

        #region 从转换文件读取所有大文件
        /// <summary>
        /// Parses a saved large-file list into path and size entries. Lines that fail to parse, or
        /// that name a file that no longer exists, are skipped.
        /// </summary>
        internal static List<NTFSLargeFileInfo> ReadLargeFileList(string large_file_filepath)
        {
            try
            {
                // Keyed by path, so a path listed twice keeps the size from its first line.
                var large_files = new Dictionary<string, long>();

                foreach (var line in File.ReadAllLines(large_file_filepath))
                {
                    try
                    {
                        // Only the first two pieces are read, so any text after a second '>' is
                        // ignored.
                        var path_size_pair = line.Split(new char[] { '>' });
                        // The last character before '>' is dropped from the path, so "D:\a.iso "
                        // becomes "D:\a.iso".
                        var path = path_size_pair[0].Substring(0, path_size_pair[0].Length - 1);
                        if (!File.Exists(path))
                            continue;

                        // The size text starts at index 4 of the part after '>' and drops its last
                        // character, so "abcd42x" yields 42. A missing second piece or a size that
                        // is not a number throws, and the inner catch skips that line.
                        if (!large_files.ContainsKey(path))
                            large_files.Add(path, Convert.ToInt64(path_size_pair[1].Substring(4, path_size_pair[1].Length - (4 + 1))));
                    }
                    catch (Exception)
                    { }
                }
                // Only the path and the size are filled in. Other fields keep their defaults, and
                // FileName is not set.
                return (large_files.Select(e => new NTFSLargeFileInfo { Source_path = e.Key, Size = e.Value, }).ToList());
            }
            catch (Exception)
            {
                // Reached when the file itself cannot be read, for example when the path does not
                // exist; the caller then gets null.
                NotifierHelper.Instance.Notifier.ShowError(LanguageHelper.GetString(nameof(LanguageHelper.FailedTip), LanguageHelper.FailedTip));
            }
            return (null);
        }
        #endregion

        #region 移动文件确定相关
        /// <summary>
        /// Dropping a list and starting the move are enabled exactly when the view can be closed.
        /// </summary>
        private bool CanConfirmMove()
        {
            return CanCloseView;
        }

        /// <summary>
        /// Builds a short display text from a list of strings. A null or empty list gives an empty
        /// string, and three items give "a b c" on one line. Seven items give five numbered lines,
        /// "(01):" through "(05):", each followed by a tab and the item, then a line "...", all
        /// joined with CRLF.
        /// </summary>
        public string FormatListWithNumbers(List<string> items)
        {
            try
            {
                const int line_record_max_count = 5;
                if ((null == items) || (0 >= items.Count))
                    return (string.Empty);

                // Five or fewer items are joined with single spaces, without numbering.
                if (!(line_record_max_count < items.Count))
                    return (string.Join(" ", items));

                // {0:00} pads the number to two digits, and only the first five items are shown.
                var format_items = Enumerable.Range(0, line_record_max_count).Select(index => string.Format("({0:00}):\t{1}", (index + 1), items[index])).ToList();
                format_items.Add("...");

                return (string.Join("\r\n", format_items));
            }
            catch (Exception error)
            {
                #region 更新内部错误堆栈
                this.UpdateInternalErrorStackInfo(error);
                #endregion
            }
            // Reached only after an exception, and the failure text is returned instead of the
            // list.
            return (LanguageHelper.GetString(nameof(LanguageHelper.FailedTip), LanguageHelper.FailedTip));
        }
        #endregion
        #endregion
    }
}
