using System.Collections.Generic;
using TS.Common.RenewBuy;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class BrowserCarbageTypeItemInfo : BindBase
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
    }
}
