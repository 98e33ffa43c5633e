/*
 * Holds scan results for display: GCSystemCarbageInfo adds to the base garbage entry a type code,
 * a file count, a total size, a list of its items and a three-state check.
 * RecycleBinDownCarbageItemInfo describes a single file that can be deleted on its own. Both are
 * plain data holders filled by other code, and none of their setters check or recompute anything.
 */
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using TS.MvvmLight;


namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// 系统垃圾系统信息
    /// </summary>
    public class GCSystemCarbageInfo : WindowsGarbageInfo
    {


        private int _carbageType;
        /// <summary>
        /// 垃圾类型
        /// </summary>
        public int CarbageType
        {
            get { return _carbageType; }
            set { _carbageType = value; }
        }

        private int _fileTotalCount;
        /// <summary>
        /// 文件总数
        /// </summary>
        public int Files_TotalCount
        {
            get { return _fileTotalCount; }
            set { _fileTotalCount = value; }
        }

        /// <summary>
        /// The size is a long while the count above is an int. Neither total is worked out from
        /// CommonCarbageItemInfos here, so whatever fills the list must also set both totals.
        /// </summary>
        private long _fileTotalSize;
        /// <summary>
        /// 文件总大小
        /// </summary>
        public long File_TotalSize
        {
            get { return _fileTotalSize; }
            set { _fileTotalSize = value; }
        }

        /// <summary>
        /// Starts as null, not as an empty list, so readers must check for null before enumerating
        /// it.
        /// </summary>
        private List<CommonCarbageItemInfo> _carbageInfos;
        /// <summary>
        /// 垃圾项列表
        /// </summary>
        public List<CommonCarbageItemInfo> CommonCarbageItemInfos
        {
            get { return _carbageInfos; }
            set { _carbageInfos = value; }
        }

        /// <summary>
        /// Takes true, false or null, and null is also its starting value; unlike IsSelected in the
        /// base class, assigning it does not go through SetProperty.
        /// </summary>
        private bool? _isCheckedItems;
        /// <summary>
        /// 是否选中了当前项
        /// </summary>
        public bool? IsCheckedItems
        {
            get { return _isCheckedItems; }
            set { _isCheckedItems = value; }
        }

    }

    /// <summary>
    /// 回收站和下载专用，可以单独删除的信息实体
    /// </summary>
    public class RecycleBinDownCarbageItemInfo : BindBase
    {
        private string _path = string.Empty;
        /// <summary>
        /// 路径
        /// </summary>
        public string File_Path
        {
            get{return _path;}
            set { _path = value; }
        }

        private string _realName = string.Empty;
        /// <summary>
        /// 名称
        /// </summary>
        public string Real_Name
        {
            get { return _realName; }
            set { _realName = value; }
        }

        private long _fileSize;
        /// <summary>
        /// 文件大小
        /// </summary>
        public long File_Size
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }

        /// <summary>
        /// Starts as true, so every new item counts as chosen until something clears it.
        /// </summary>
        private bool _isChecked = true;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsCheckedItem
        {
            get { return _isChecked; }
            set { _isChecked = value; }
        }
    }
}
