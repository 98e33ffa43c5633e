/*
 * Describes one group of found junk, extending WindowsGarbageInfo with a type code, a file count,
 * a total size and its RecycleBinDownCarbageItemInfo entries. The tri-state IsCheckedItems,
 * starting true, is the only member set through SetProperty.
 */
using System.Collections.Generic;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class GCRecycleBinAndDowloadsInfo : WindowsGarbageInfo
    {
        private int carbageType;

        public int CarbageType
        {
            get { return carbageType; }
            set { carbageType = value; }
        }

        private int files_TotalCount;

        public int Files_TotalCount
        {
            get { return files_TotalCount; }
            set { files_TotalCount = value; }
        }

        private long file_TotalSize;

        public long File_TotalSize
        {
            get { return file_TotalSize; }
            set { file_TotalSize = value; }
        }

        /// <summary>
        /// Has no initialiser, so it is null until assigned, and code that iterates it must handle
        /// that.
        /// </summary>
        private List<RecycleBinDownCarbageItemInfo> recycleBinDownCarbageItemInfos;

        public List<RecycleBinDownCarbageItemInfo> RecycleBinDownCarbageItemInfos
        {
            get { return recycleBinDownCarbageItemInfos; }
            set { recycleBinDownCarbageItemInfos = value; }
        }

        private bool? isCheckedItems = true;

        public bool? IsCheckedItems
        {
            get { return isCheckedItems; }
            set { SetProperty(ref isCheckedItems, value); }
        }
    }
}
