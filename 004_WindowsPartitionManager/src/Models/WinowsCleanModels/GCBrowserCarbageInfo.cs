/*
 * Describes the junk found for one browser, extending WindowsGarbageInfo with a browser type code,
 * a name, an icon path, a file count and a total size. Its entries sit in
 * BrowserCarbageTypeItemInfos, the same item type GCAppLicationCacheInfo uses for its kinds of
 * data. The tri-state IsCheckedTypeItems, starting true, is the only member set through
 * SetProperty; the others write their fields directly.
 */
using System.Collections.Generic;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public class GCBrowserCarbageInfo : WindowsGarbageInfo
    {
        private int browserType;

        public int BrowserType
        {
            get { return browserType; }
            set { browserType = value; }
        }

        private string browserName;

        public string BrowserName
        {
            get { return browserName; }
            set { browserName = value; }
        }

        private int files_TotalCount;

        public int Files_TotalCount
        {
            get { return files_TotalCount; }
            set { files_TotalCount = value; }
        }

        private string browser_IcoPath;

        public string Browser_IcoPath
        {
            get { return browser_IcoPath; }
            set { browser_IcoPath = value; }
        }

        private long file_TotalSize;

        public long File_TotalSize
        {
            get { return file_TotalSize; }
            set { file_TotalSize = value; }
        }

        /// <summary>
        /// Starts empty, whereas the entry lists of GCAppLicationCacheInfo and
        /// GCRecycleBinAndDowloadsInfo start null.
        /// </summary>
        private List<BrowserCarbageTypeItemInfo> browserCarbageTypeItemInfos = new List<BrowserCarbageTypeItemInfo>();

        public List<BrowserCarbageTypeItemInfo> BrowserCarbageTypeItemInfos
        {
            get { return browserCarbageTypeItemInfos; }
            set { browserCarbageTypeItemInfos = value; }
        }


        private bool? isCheckedTypeItems = true;

        public bool? IsCheckedTypeItems
        {
            get { return isCheckedTypeItems; }
            set { SetProperty(ref isCheckedTypeItems, value); }
        }
    }
}
