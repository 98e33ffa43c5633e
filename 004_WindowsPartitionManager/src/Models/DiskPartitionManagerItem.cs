/*
 * Holds one disk for a bindable tree view: check, enable and expand flags, the disk's index,
 * partition table type, size, name and MD5 text, and a collection of its partitions. Every
 * property setter stores its value and then calls RaisePropertyChanged with no equality check, so
 * bound views are told of every assignment. The constructor fills the item from a PreviewDiskInfo
 * by writing the backing fields directly, so no change notifications fire while it is being built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// 磁盘
    /// </summary>
    public class DiskPartitionManagerItem : BindBase
    {
        /// <summary>
        /// Nullable, so the box can hold null as well as true and false. The constructor leaves it
        /// null, and leaves IsEnabled and IsExpanded false.
        /// </summary>
        private bool? isChecked;
        private bool isEnabled;
        private bool isExpanded;
        private int diskIndex;
        private PartitionTableType dptType;
        private long diskSize;
        private string diskName;
        private string diskMD5;
        private ObservableCollection<PartitionManagerItem> partitionManagerItems;

        /// <summary>
        /// 框体得选中状态
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 是否将框体的使能打开
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 树是否展开
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
                RaisePropertyChanged();
            }
        }

         /// <summary>
         /// Not filled by the constructor, so it stays 0 until assigned.
         /// </summary>
         public int DiskIndex
        {
            get
            {
                return diskIndex;
            }
            set
            {
                diskIndex = value;
                RaisePropertyChanged();
            }
        }

        public PartitionTableType DptType
        {
            get
            {
                return dptType;
            }
            set
            {
                dptType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 磁盘容量大小
        /// </summary>
        public long DiskSize
        {
            get
            {
                return diskSize;
            }
            set
            {
                diskSize = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// 磁盘名称
        /// </summary>
        public string DiskName
        {
            get
            {
                return diskName;
            }
            set
            {
                diskName = value;
                RaisePropertyChanged();
            }
        }

        public string DiskMD5
        {
            get
            {
                return diskMD5;
            }
            set
            {
                diskMD5 = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the whole collection raises a notification for this property. Adding or
        /// removing items is reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<PartitionManagerItem> PartitionManagerItems
        {
            get
            {
                return partitionManagerItems;
            }
            set
            {
                partitionManagerItems = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A disk as a backup stored it, with its partitions in their stored order.
        /// </summary>
        public DiskPartitionManagerItem(PreviewDiskInfo disk)
        {
            dptType = disk.Dpt_type;
            diskSize = disk.Disk_size;
            diskName = disk.Disk_name;
            diskMD5 = disk.Disk_md5;
            // A null Parts list becomes an empty collection rather than an exception. Each
            // partition is numbered by its list position plus one, so stored partitions [A, B]
            // become items numbered 1 and 2, in the same order. The PartitionManagerItem
            // constructor also keeps each partition's JSON text.
            partitionManagerItems = new ObservableCollection<PartitionManagerItem>((disk.Parts ?? new List<PreviewPartitionInfo>()).Select((e, i) => new PartitionManagerItem(e, i + 1)));
        }
    }
}
