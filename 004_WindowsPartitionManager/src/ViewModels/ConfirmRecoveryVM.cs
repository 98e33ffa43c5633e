using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The confirmation of a lost-partition recovery: it shows the request and, when confirmed, has
    /// the repair helper write the new partition table.
    /// </summary>
    public class ConfirmRecoveryVM : PageVMBase
    {
        public ConfirmRecoveryVM()
        {
            ExecuteConfirm = new DelegateCommand(StartRecovery);
            ExecuteBack = new DelegateCommand(() => MainWindowVM.Instance.Navigate("FindOrRecoveryPartition"));
        }

        /// <summary>
        /// The recovery request the lost-partition page built.
        /// </summary>
        public ProtobufRecovery Data { get; set; }

        public DelegateCommand ExecuteConfirm { get; }

        public DelegateCommand ExecuteBack { get; }

        /// <summary>
        /// The disk comes from the command file the lost-partition page wrote; the found partitions
        /// are created and the partitions they replace removed. The lost-partition page then shows how
        /// it ended; the free edition's limit shows as the demo limitation.
        /// </summary>
        private void StartRecovery()
        {
            if (Data == null)
            {
                return;
            }
            RepairAndOptKernelHandler command = RepairAndOptKernelHandler.FromXml(File.ReadAllText(DirectoryGetter.Repair.GetFile(RepairAndOptKernelHandler.RepairXmlFileName).FullName));
            var create = Data.CreatedPartitions.Select(c => new Volume { Disk_offset = (ulong)c.Start_offset, Total_size = (ulong)c.Offset_length, Filesystem_type = c.Fs_type }).ToList();
            var delete = Data.DeletedPartitions.Select(d => new Volume { Disk_offset = (ulong)d.Start_offset }).ToList();
            Task.Run(() => NamedPipeDiskRepair.Instance.Repair(DiskScan.ToDiskId(command.DiskNumber), create, delete)).ContinueWith(task => Application.Current.Dispatcher.Invoke(() =>
            {
                // 2 is the repair helper's refusal of a recovery over the free edition's size.
                ErrorCode result = task.Result == 0 ? ErrorCode.Success : task.Result == 2 ? ErrorCode.ERROR_DEMO_VERSION_LIMITATION : ErrorCode.Failed_Unkonow;
                MainWindowVM.Instance.Navigate("FindOrRecoveryPartition");
                if (MainWindowVM.Instance.CurrentPage is FindOrRecoveryPartitionVM page)
                {
                    page.ErrorCode = result;
                    page.ScanType = RepairScanType.FullScan;
                    page.IsRepairSuccess = result == ErrorCode.Success;
                    page.ViewType = result == ErrorCode.Success ? RepairLostViewType.Info : RepairLostViewType.Fail;
                }
            }));
        }
    }
}
