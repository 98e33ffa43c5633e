/*
 * Describes the cache of one application, extending WindowsGarbageInfo with its name, file count,
 * total size and icon path. It carries two lists of entries. AppCarbageItemInfos starts null,
 * while TypeInfoCollection starts empty and sorts entries by kind of data for the cleanup details.
 * Only the tri-state IsCheckedItems goes through SetProperty; every other member writes its field
 * directly.
 */
using System.Collections.Generic;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// 应用缓存类
    /// </summary>
    public class GCAppLicationCacheInfo : WindowsGarbageInfo
    {
        private string appName;

        public string AppName
        {
            get { return appName; }
            set { appName = value; }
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

        private string app_IcoPath;

        public string App_IcoPath
        {
            get { return app_IcoPath; }
            set { app_IcoPath = value; }
        }

        /// <summary>
        /// Has no initialiser, unlike TypeInfoCollection, so code that iterates it must allow for
        /// null.
        /// </summary>
        private List<AppCarbageItemInfos> appCarbageItemInfos;

        public List<AppCarbageItemInfos> AppCarbageItemInfos
        {
            get { return appCarbageItemInfos; }
            set { appCarbageItemInfos = value; }
        }

        private bool? isCheckedItems = true;

        public bool? IsCheckedItems
        {
            get { return isCheckedItems; }
            set { SetProperty(ref isCheckedItems, value); }
        }

        /// <summary>
        /// The kinds of data of the application, each with its entries, as the cleanup details list them.
        /// </summary>
        public List<BrowserCarbageTypeItemInfo> TypeInfoCollection { get; set; } = new List<BrowserCarbageTypeItemInfo>();
    }
}
