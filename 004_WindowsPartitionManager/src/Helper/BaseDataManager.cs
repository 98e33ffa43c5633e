using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The data an operation shares between screens, by name. An operation that ended badly leaves
    /// its error code here, and the data stays changed until it is recovered and cleared.
    /// </summary>
    public class BaseDataManager
    {
        private readonly ConcurrentDictionary<string, object> _shareData = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// The disks the program has read.
        /// </summary>
        public ObservableCollection<DiskInfo> DiskInfos => App.DiskInfoCollection.Disks;

        public DiskInfo NeedPreviewDiskInfo => GetShareData(nameof(NeedPreviewDiskInfo)) as DiskInfo;

        public PartitionInfo NeedPreviewPartitionInfo => GetShareData(nameof(NeedPreviewPartitionInfo)) as PartitionInfo;

        /// <summary>
        /// The disk, or the disks, whose OEM partition can be repaired.
        /// </summary>
        public object CanRepairDiskOems => GetShareData(nameof(CanRepairDiskOems));

        /// <summary>
        /// The text that tells how the last operation ended.
        /// </summary>
        public string OperateMsg => GetShareData(nameof(OperateMsg)) as string;

        public void SetShareData(string key, object value)
        {
            _shareData[key] = value;
        }

        /// <summary>
        /// Null when nothing is shared under the key.
        /// </summary>
        public object GetShareData(string key)
        {
            return _shareData.TryGetValue(key, out object value) ? value : null;
        }

        public void Clear()
        {
            _shareData.Clear();
        }

        /// <summary>
        /// False while the shared data holds an error code other than success: an operation ended
        /// badly and what it changed has not been recovered yet.
        /// </summary>
        public bool IsBaseData()
        {
            return !_shareData.Values.OfType<ErrorCode>().Any(code => code != ErrorCode.Success);
        }

        /// <summary>
        /// Reads the disks again, so the disk an operation left changed is shown as it now stands.
        /// </summary>
        public ErrorCode Recorver(int diskNumber)
        {
            if (!HardwareHelper.RefreshHardware())
            {
                return ErrorCode.Failed_GetDiskLayout;
            }
            return DiskInfos.Any(d => d.Index == diskNumber) ? ErrorCode.Success : ErrorCode.Failed_OpenDisk;
        }
    }
}
