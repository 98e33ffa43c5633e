using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using PartitionManagerBaseModel = WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The scan, the move of the large files and the conversion, through the partition helper
    /// (NamedPipeClient, NamedPipeClientQuery).
    /// </summary>
    public partial class PartitionManagerExFATToFAT32VM
    {
        private bool canMoveNext;

        /// <summary>
        /// The notice of the conversion, and the same followed by the lines of what it does.
        /// </summary>
        public string UnNormalShowInfoStr { get; private set; }

        public string ShowTranSlationStr { get; private set; }

        public FileSystemType TargetFileSystemType { get; private set; }

        public int DstPartitionTypeComboxIndex { get; set; }

        /// <summary>
        /// Whether nothing is left to move before the conversion.
        /// </summary>
        public bool CanMoveNext
        {
            get => canMoveNext;
            set { canMoveNext = value; RaisePropertyChanged(nameof(CanMoveNext)); }
        }

        /// <summary>
        /// The dialog may be closed, and its list worked with, while nothing runs.
        /// </summary>
        public bool CanCloseView => !IsScaning && !IsMoving && (!isConvertStarted || isConvertFinished);

        private void UpdateInternalErrorStackInfo(Exception error)
        {
            _logger.Error(error, "ExFAT to FAT32");
            OperateMessage = error.Message;
        }

        /// <summary>
        /// Looks for the files FAT32 cannot hold; with none the conversion starts, otherwise they
        /// are listed to be saved or moved first.
        /// </summary>
        private void StartScan()
        {
            try
            {
                ViewType = PartitionManagerViewType.Excuting;
                isScanStarted = true;
                isScanFinished = isCanceled = false;
                PipeReturnResult<bool> scan = NamedPipeClient.Instance.ScanPartFile(new ScanPartFileMsg
                {
                    Source_type = SourceFileSystemType,
                    Target_type = TargetFileSystemType,
                    Partition_id = SourcePart.Device_id,
                    Target_total_size = SourcePart.Total_size,
                    letter = SourcePart.Mount_point
                }).Result;
                if (scan?.Error_code != ErrorCode.None || !scan.Data)
                {
                    Fail(scan?.Message);
                    return;
                }
                scannedLargeFiles = NamedPipeClient.Instance.GetPartFiles()?.Data ?? new List<NTFSLargeFileInfo>();
                isScanFinished = true;
                RunOnUiThread(() =>
                {
                    NTFSLargeFileInfos = new ObservableCollection<NTFSLargeFileInfo>(scannedLargeFiles);
                    RaisePropertyChanged(nameof(NTFSLargeFileInfos));
                });
                IsHaveFileList = scannedLargeFiles.Count > 0;
                IsScaning = false;
                CanMoveNext = !IsHaveFileList;
                if (!IsHaveFileList)
                    StartConvert();
            }
            catch (Exception error)
            {
                UpdateInternalErrorStackInfo(error);
                Fail(error.Message);
            }
        }

        /// <summary>
        /// Scans again from the start.
        /// </summary>
        private void RestartScan()
        {
            scannedLargeFiles = null;
            throwFileInfos = null;
            movedFileInfos.Clear();
            isConvertStarted = isConvertFinished = isMovingFinished = false;
            OnConfirmViewConfirm();
        }

        /// <summary>
        /// Moves the selected files of the partition out of it while the moved size is followed;
        /// the files left are the ones the conversion deletes. Then the conversion starts.
        /// </summary>
        private void MoveLargeFiles()
        {
            try
            {
                List<NTFSLargeFileInfo> files = GetLargeFiles() ?? new List<NTFSLargeFileInfo>();
                double total = files.Where(f => f.IsSelected).Sum(f => f.Size);
                IsMoving = true;
                isMovingFinished = false;
                movingStartTime = DateTime.Now;
                Task<PipeReturnResult<List<string>>> move = NamedPipeClient.Instance.MovePartFiles(files);
                while (!move.Wait(500))
                {
                    lastMovingProgress = MovingProgress;
                    MovingProgress = total > 0 ? Math.Min(100, (NamedPipeClientQuery.Instance.GetMovedSize()?.Data ?? 0) * 100 / total) : 0;
                    SetTaskProgressValue((int)MovingProgress);
                }
                List<string> failed = move.Result?.Data ?? new List<string>();
                movedFileInfos.AddRange(files.Where(f => f.IsSelected && !failed.Contains(f.Source_path)).Select(ToThrowFileInfo));
                throwFileInfos = files.Where(f => !f.IsSelected).Select(ToThrowFileInfo).ToList();
                isMovingFinished = true;
                IsMoving = false;
                IsMovingSuccess = move.Result?.Error_code == ErrorCode.None && failed.Count == 0;
                CanMoveNext = IsMovingSuccess;
                _logger.Info("Moved {0} files in {1}, {2} left to delete", movedFileInfos.Count, DateTime.Now - movingStartTime, throwFileInfos.Count);
                if (IsMovingSuccess)
                    StartConvert();
                else
                    Fail(move.Result?.Message ?? string.Join(" ", failed));
            }
            catch (Exception error)
            {
                UpdateInternalErrorStackInfo(error);
                Fail(error.Message);
            }
        }

        private static PartitionManagerBaseModel.TSFilesystemConvertThrowFileInfo ToThrowFileInfo(NTFSLargeFileInfo file)
        {
            return new PartitionManagerBaseModel.TSFilesystemConvertThrowFileInfo { Source_path = file.Source_path, Size = (long)file.Size, FileRecord_num = file.FileRecord_num, Target_path = file.Target_path };
        }

        /// <summary>
        /// Converts the partition when the helper finds it can, following its steps.
        /// </summary>
        private void StartConvert()
        {
            isConvertStarted = true;
            RunOnUiThread(ShowConvertingNotice);
            PipeReturnResult<bool> check = NamedPipeClient.Instance.CheckConvert();
            if (check?.Error_code != ErrorCode.None || !check.Data)
            {
                isConvertFinished = true;
                Fail(check?.Message);
                return;
            }
            Task<PipeReturnResult<bool>> convert = NamedPipeClient.Instance.StartConvert(new ConvertFileSystemMsg { Target_type = TargetFileSystemType, device_id = SourcePart.Device_id, partition_offset = SourcePart.Disk_offset });
            while (!convert.Wait(500))
            {
                OperateMessage = (NamedPipeClientQuery.Instance.GetConvertStatus()?.Data ?? TaskStep.UNKNOWN).ToString();
            }
            isConvertFinished = true;
            NamedPipeClient.Instance.DestroyMemory();
            RunOnUiThread(() => NotifierHelper.Instance.ProgressNotifier.Hide());
            if (convert.Result?.Error_code == ErrorCode.None && convert.Result.Data)
            {
                convertedPart = SourcePart;
                convertedPart.System_type = TargetFileSystemType;
                ExecuteCompletedToLastOperation();
            }
            else
            {
                Fail(convert.Result?.Message);
            }
        }

        private void ShowConvertingNotice()
        {
            NotifierHelper.Instance.ProgressNotifier.Show(ConversionTitle, 0, false);
        }

        private void Fail(string reason)
        {
            IsScaning = IsMoving = false;
            ExecuteWhenOperateFailed(isCanceled, false, reason ?? LanguageHelper.FailedTip);
        }

        /// <summary>
        /// Writes one line a file, "path &gt; 大小:size B", as ReadLargeFileList reads it back; the
        /// files count as saved.
        /// </summary>
        private void SaveLargeFileList(List<NTFSLargeFileInfo> files, string path)
        {
            File.WriteAllLines(path, files.Select(f => $"{f.Source_path} > 大小:{(long)f.Size}B"));
            files.ForEach(f => f.IsSaved = true);
        }
    }
}
