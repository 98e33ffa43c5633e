using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that erases the data of a disk, or of one of its partitions, through the partition
    /// helper, overwriting it Passes times; a partition's files can be previewed first.
    /// </summary>
    public class DiskDataParseVM : PageVMBase
    {
        private bool _isParsing;

        public DiskDataParseVM()
        {
            ExecuteStart = new DelegateCommand<object>(OnStart);
            ExecuteStop = new DelegateCommand(OnStop);
            ExecutePreview = new DelegateCommand<object>(OnPreview);
            ExecuteBack = new DelegateCommand(() => MainWindowVM.Instance.GoHome());
        }

        /// <summary>
        /// How many times each byte is overwritten.
        /// </summary>
        public int Passes { get; set; } = 1;

        public DelegateCommand<object> ExecuteStart { get; }

        public DelegateCommand ExecuteStop { get; }

        public DelegateCommand<object> ExecutePreview { get; }

        public DelegateCommand ExecuteBack { get; }

        protected override void OnDiskSelected(object obj)
        {
            CurrentDisk = obj as DiskInfo;
        }

        protected override void OnPartitionSelected(object obj)
        {
            CurrentPartition = obj as PartitionInfo;
        }

        /// <summary>
        /// The request for the disk: the partition's range when a partition is given, else the
        /// whole disk.
        /// </summary>
        public static DiskDataParsePipeMsgSendInfo DataParseRequest(DiskInfo disk, PartitionInfo part, int passes)
        {
            ParsePartitionInfo zone = part == null
                ? new ParsePartitionInfo { Start = 0, End = disk.Total_size }
                : new ParsePartitionInfo { Start = part.Disk_offset, End = part.Disk_offset + (long)part.Total_size };
            return new DiskDataParsePipeMsgSendInfo
            {
                Passes = passes,
                Parse_disk_info = new List<ParseDiskInfo> { new ParseDiskInfo { Disk_path = disk.Device_id, Zone = new List<ParsePartitionInfo> { zone } } }
            };
        }

        /// <summary>
        /// The bytes the request writes: every pass writes each range once.
        /// </summary>
        public static long TotalBytes(DiskDataParsePipeMsgSendInfo request)
        {
            return request.Passes * request.Parse_disk_info.SelectMany(e => e.Zone).Sum(e => e.End - e.Start);
        }

        /// <summary>
        /// The percent written, at most 100; a request with nothing to write is done.
        /// </summary>
        public static int ProgressOf(double writedBytes, long totalBytes)
        {
            return totalBytes <= 0 ? 100 : (int)Math.Min(100, writedBytes * 100 / totalBytes);
        }

        /// <summary>
        /// Erases the disk given or selected, or only the selected partition when it is on that
        /// disk; the helper's written bytes are read each second until all are written, the helper
        /// stops answering or the erase is stopped.
        /// </summary>
        private async void OnStart(object obj)
        {
            DiskInfo disk = obj as DiskInfo ?? CurrentDisk;
            if (disk == null || _isParsing)
            {
                return;
            }
            PartitionInfo part = disk.Partitions.Contains(CurrentPartition) ? CurrentPartition : null;
            if (!DialogHelper.ShowDialog(TsLocalization.FindStringByLocal("DiskDataParseConfirm"), TsLocalization.FindStringByLocal("OK"), TsLocalization.FindStringByLocal("Cancel")))
            {
                return;
            }
            DiskDataParsePipeMsgSendInfo request = DataParseRequest(disk, part, Passes);
            disk.EarseTotalSize = TotalBytes(request);
            disk.EarseSize = 0;
            disk.EarseProgress = 0;
            _isParsing = true;
            PipeReturnResult<DiskDataParsePipeMsgReceiveInfo> started = await NamedPipeClient.Instance.StartDataParse(request);
            bool answering = started.Error_code == ErrorCode.None && !(started.Data?.Fail?.Count > 0);
            while (answering && _isParsing && disk.EarseProgress < 100)
            {
                await Task.Delay(1000);
                DataParseProgressInfo progress = await Task.Run(() => NamedPipeClientQuery.Instance.GetDataParseProgressInfo());
                answering = progress != null;
                disk.EarseSize = (long)(progress?.Writed_bytes ?? disk.EarseSize);
                disk.EarseProgress = ProgressOf(disk.EarseSize, disk.EarseTotalSize);
            }
            string result = disk.EarseProgress >= 100 ? "DiskDataParseSuccess" : _isParsing ? "DiskDataParseFailed" : "DiskDataParseStopped";
            _isParsing = false;
            DialogHelper.ShowDialog(TsLocalization.FindStringByLocal(result), TsLocalization.FindStringByLocal("OK"));
            OnRefreshDisk();
        }

        private async void OnStop()
        {
            if (_isParsing)
            {
                _isParsing = false;
                await NamedPipeClientQuery.Instance.StopDataParse();
            }
        }

        /// <summary>
        /// Shows the files of the partition given or selected.
        /// </summary>
        private void OnPreview(object obj)
        {
            PartitionInfo part = obj as PartitionInfo ?? CurrentPartition;
            if (part == null)
            {
                return;
            }
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(e => e.Partitions.Contains(part)) ?? CurrentDisk;
            DialogHelper.ShowPartitionPreviewDialog(new Volume { Device_id = part.Device_id, Mount_point = part.Mount_point, Name = part.Name, Filesystem_type = part.System_type }, disk);
        }
    }
}
