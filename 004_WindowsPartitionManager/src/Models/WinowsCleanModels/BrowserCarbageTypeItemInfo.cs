using System.Collections.Generic;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class BrowserCarbageTypeItemInfo : CommonCarbageItemInfo
    {
        public int CarbageType { set; get; }
        public int Files_TotalCount { set; get; }
        public long File_TotalSize { set; get; }
        /// <summary>
        /// Null until assigned; callers must set a list before enumerating it.
        /// </summary>
        public List<CommonCarbageItemInfo> CommonCarbageItemInfos { get; set; }
        /// <summary>
        /// Nullable so the group check can hold a third, mixed state besides checked and unchecked.
        /// </summary>
        public bool? IsCheckedItems { get; set; }

        /// <summary>
        /// The name of the folder this kind of data sits in, below the browser's folder.
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// True when entries are listed below this kind of data.
        /// </summary>
        public bool HasCommonCarbageInfoCollection()
        {
            return CommonCarbageItemInfos != null && CommonCarbageItemInfos.Count > 0;
        }
    }
}
