using System.Collections.ObjectModel;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The page where the space of the clone's target partition is adjusted, between the target
    /// partition and the partition that takes the rest.
    /// </summary>
    public class CloneSpaceVM : PageVMBase
    {
        public CloneSpaceVM(PartitionInfo targetPartition, DiskInfo sourceDisk, PartitionInfo restPartition)
        {
            TargetPartition = targetPartition;
            SourceDisk = sourceDisk;
            RestPartition = restPartition;
        }

        public PartitionInfo TargetPartition { get; }

        public DiskInfo SourceDisk { get; }

        public PartitionInfo RestPartition { get; }

        public DiskCloneViewType ViewType { get; set; }

        public DiskCloneOperateType CloneOperateType { get; set; }

        public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; }

        /// <summary>
        /// The clone page's window, which shows the page again on the way back.
        /// </summary>
        public CloneWindowHost Host { get; set; }

        public DelegateCommand ExecuteBack => new DelegateCommand(() => Host?.OnCustomWindowViewChanged(ViewWindowUtils.CLONE_SELECT));
    }
}
