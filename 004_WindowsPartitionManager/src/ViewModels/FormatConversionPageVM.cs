using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that converts a disk's partition table, MBR to GPT or GPT to MBR, through the
    /// partition helper.
    /// </summary>
    public class FormatConversionPageVM : PageVMBase
    {
        public FormatConversionPageVM()
        {
            ExecuteConvert = new DelegateCommand<object>(OnConvert);
            ExecuteBack = new DelegateCommand(() => MainWindowVM.Instance.GoHome());
        }

        public DelegateCommand<object> ExecuteConvert { get; }

        public DelegateCommand ExecuteBack { get; }

        protected override void OnDiskSelected(object obj)
        {
            CurrentDisk = obj as DiskInfo;
        }

        /// <summary>
        /// Converts the disk given or selected to the other partition table and reads the disks
        /// again.
        /// </summary>
        private async void OnConvert(object obj)
        {
            DiskInfo disk = obj as DiskInfo ?? CurrentDisk;
            if (disk == null)
            {
                return;
            }
            PipeReturnResult<bool> result = await NamedPipeClient.Instance.StartConvertFormat(disk);
            bool converted = result.Error_code == ErrorCode.None && result.Data;
            DialogHelper.ShowDialog(TsLocalization.FindStringByLocal(converted ? "FormatConvertSuccess" : "FormatConvertFailed"), TsLocalization.FindStringByLocal("OK"));
            OnRefreshDisk();
        }
    }
}
