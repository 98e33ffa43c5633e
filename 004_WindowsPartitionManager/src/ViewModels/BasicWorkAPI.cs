using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    public static class BasicWorkAPI
    {
        /// <summary>
        /// Clears what the last operation left behind before a new one is published.
        /// </summary>
        public static void ClearLastOperationState()
        {
            GlobalVariable.OperationCompletedButNotRestart = false;
            GlobalVariable.IsCopyPartitionError = false;
            GlobalVariable.ExcutingPartitionName.Clear();
        }

        /// <summary>
        /// Marks the disk as the chosen one in the list and sets what its partitions allow: format
        /// (canFormat), moving their edges (canResize) and being picked at all (canSelect). Done on
        /// the interface thread only, where the lists are bound.
        /// </summary>
        public static void ApplyDiskSelection(DiskInfo disk, IEnumerable<DiskInfo> disks, uint mainThreadId, int diskIndex, bool canFormat, bool canResize, bool canSelect)
        {
            if (disk == null || Thread.CurrentThread.ManagedThreadId != mainThreadId)
            {
                Log.LogInfo(string.Concat("disk info not distributed off the interface thread: ", diskIndex), nameof(ApplyDiskSelection));
                return;
            }
            foreach (DiskInfo item in disks ?? Enumerable.Empty<DiskInfo>())
            {
                item.IsSelected = item.Index == diskIndex;
            }
            GlobalVariable.CanFormatToDisk[disk.Index] = canFormat;
            foreach (PartitionInfo partition in disk.Partitions)
            {
                partition.IsEnabled = canSelect;
                partition.EnableLeftSlide = canResize;
                partition.EnableRightSlide = canResize;
            }
        }
    }
}
