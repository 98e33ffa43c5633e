using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The kind of disk clone chosen: the system to a disk, or a disk to a disk.
    /// </summary>
    public class CloneTypeVM : PageVMBase
    {
        public static CloneTypeVM Instance { get; } = new CloneTypeVM();

        private DiskCloneViewType _cloneType = DiskCloneViewType.DISK_TO_DISK;

        public DiskCloneViewType CloneType
        {
            get { return _cloneType; }
            set { SetProperty(ref _cloneType, value); }
        }
    }
}
