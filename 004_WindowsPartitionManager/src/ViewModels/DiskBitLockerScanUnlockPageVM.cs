using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.NamePipBaseModels;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The screen that lists the volumes BitLocker keeps locked and unlocks them: the key is
    /// searched first, and the password or recovery key is asked for when none is found.
    /// </summary>
    public class DiskBitLockerScanUnlockPageVM : PageVMBase
    {
        public DiskBitLockerScanUnlockPageVM()
        {
            ExecuteScanUnlock = new DelegateCommand<object>(OnScanUnlock);
            ExecuteUnlock = new DelegateCommand<object>(OnUnlock);
            ExecuteBack = new DelegateCommand(() => MainWindowVM.Instance.GoHome());
        }

        /// <summary>
        /// The locked volumes of the enumerated disks.
        /// </summary>
        public ObservableCollection<PartitionInfo> LockedPartitions { get; } = new ObservableCollection<PartitionInfo>();

        public DelegateCommand<object> ExecuteScanUnlock { get; }

        public DelegateCommand<object> ExecuteUnlock { get; }

        public DelegateCommand ExecuteBack { get; }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            ListLockedPartitions();
        }

        protected override void OnRefreshDisk()
        {
            base.OnRefreshDisk();
            ListLockedPartitions();
        }

        protected override void OnPartitionSelected(object obj)
        {
            CurrentPartition = obj as PartitionInfo;
        }

        private void ListLockedPartitions()
        {
            LockedPartitions.Clear();
            foreach (PartitionInfo part in App.DiskInfoCollection.Disks.SelectMany(e => e.Partitions).Where(e => e.IsBitLocker))
            {
                LockedPartitions.Add(part);
            }
        }

        /// <summary>
        /// The volume given, else the one selected, else the first locked one.
        /// </summary>
        private PartitionInfo Target(object obj)
        {
            return obj as PartitionInfo ?? CurrentPartition ?? LockedPartitions.FirstOrDefault();
        }

        /// <summary>
        /// Shows the key the search unlocked the volume with, or asks for it when none was found.
        /// </summary>
        private async void OnScanUnlock(object obj)
        {
            PartitionInfo part = Target(obj);
            if (part == null)
            {
                return;
            }
            SearchUnLockBitLockerPipeMsgReceiveInfo found = await Task.Run(() => BitLocker.Instance.SearchUnLockBitLocker(part.HasVolumeGUIDPath));
            if (found.Unlock_Result)
            {
                DialogHelper.ShowUnLockSuccessDialog(found.Sreach_Key_Value, part);
            }
            else
            {
                DialogHelper.ShowNotFoundPassWordDialog(part);
            }
            OnRefreshDisk();
        }

        private void OnUnlock(object obj)
        {
            PartitionInfo part = Target(obj);
            if (part == null)
            {
                return;
            }
            DialogHelper.ShowBitLockerUnLockDialog(part);
            OnRefreshDisk();
        }
    }
}
