/*
 * Collects a scan's outcome for four groups: system garbage, recycle bin with downloads, browser
 * garbage, and application leftovers. Each group has a three-state status, an item count and a
 * total size. The object also holds an overall cleanable size, a flag for going straight to
 * cleaning, and two text descriptions. Every member is a plain property: nothing here sums the
 * group sizes into Total_CleanSize or formats the descriptions, so the code that fills the object
 * must keep them consistent.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// 扫描状态结果类
    /// </summary>
    public class WindowsCleanDialogResult
    {
        /// <summary>
        /// Starts as null, which is separate from true and false, so a status that was never set
        /// can be told apart from one set to false.
        /// </summary>
        private bool? _systemGarbageCheckState = null;
        /// <summary>
        /// 系统垃圾扫描状态
        /// </summary>
        public bool? SystemGarbageCheckState
        {
            get { return _systemGarbageCheckState; }
            set { _systemGarbageCheckState = value; }
        }

        /// <summary>
        /// Counts and sizes are longs that start at zero. A zero alone can't tell an unscanned
        /// group from an empty one, so the nullable state above is what separates them.
        /// </summary>
        private long _systemGarbageCheckCount = 0;
        /// <summary>
        /// 系统垃圾扫描数量
        /// </summary>
        public long SystemGarbageCheckCount
        {
            get { return _systemGarbageCheckCount; }
            set { _systemGarbageCheckCount = value; }
        }

        private long _systemGarbageCheckTotalSize = 0;
        /// <summary>
        /// 系统垃圾扫描总大小
        /// </summary>
        public long SystemGarbageCheckTotalSize
        {
            get { return _systemGarbageCheckTotalSize; }
            set { _systemGarbageCheckTotalSize = value; }
        }

        /// <summary>
        /// Recycle bin and downloads share one state, one count and one size, so these three fields
        /// cover both places together.
        /// </summary>
        private bool? _recycleBinAndDowloadsCheckState = null;
        /// <summary>
        /// 回收站和下载扫描状态
        /// </summary>
        public bool? RecycleBinAndDowloadsCheckState
        {
            get { return _recycleBinAndDowloadsCheckState; }
            set { _recycleBinAndDowloadsCheckState = value; }
        }

        private long _recycleBinAndDowloadsCheckCount = 0;
        /// <summary>
        /// 回收站和下载扫描数量
        /// </summary>
        public long RecycleBinAndDowloadsCheckCount
        {
            get { return _recycleBinAndDowloadsCheckCount; }
            set { _recycleBinAndDowloadsCheckCount = value; }
        }

        private long _recycleBinAndDowloadsCheckTotalSize = 0;
        /// <summary>
        /// 回收站和下载扫描总大小
        /// </summary>
        public long RecycleBinAndDowloadsCheckTotalSize
        {
            get { return _recycleBinAndDowloadsCheckTotalSize; }
            set { _recycleBinAndDowloadsCheckTotalSize = value; }
        }

        private bool? _browserGarbageCheckState = null;
        /// <summary>
        /// 浏览器垃圾扫描状态
        /// </summary>
        public bool? BrowserGarbageCheckState
        {
            get { return _browserGarbageCheckState; }
            set { _browserGarbageCheckState = value; }
        }

        private long _browserGarbageCheckCount = 0;
        /// <summary>
        /// 浏览器垃圾扫描数量
        /// </summary>
        public long BrowserGarbageCheckCount
        {
            get { return _browserGarbageCheckCount; }
            set { _browserGarbageCheckCount = value; }
        }

        private long _browserGarbageCheckTotalSize = 0;
        /// <summary>
        /// 浏览器垃圾扫描总大小
        /// </summary>
        public long BrowserGarbageCheckTotalSize
        {
            get { return _browserGarbageCheckTotalSize; }
            set { _browserGarbageCheckTotalSize = value; }
        }

        /// <summary>
        /// Same three-field pattern as the other groups, here for application leftovers.
        /// </summary>
        private bool? _appLicationCacheCheckState = null;
        /// <summary>
        /// 应用软件使用残留扫描状态
        /// </summary>
        public bool? AppLicationCacheCheckState
        {
            get { return _appLicationCacheCheckState; }
            set { _appLicationCacheCheckState = value; }
        }

        private long _appLicationCacheCheckCount = 0;
        /// <summary>
        /// 应用软件使用残留扫描数量
        /// </summary>
        public long AppLicationCacheCheckCount
        {
            get { return _appLicationCacheCheckCount; }
            set { _appLicationCacheCheckCount = value; }
        }

        private long _appLicationCacheCheckTotalSize = 0;
        /// <summary>
        /// 应用软件使用残留扫描总大小
        /// </summary>
        public long AppLicationCacheCheckTotalSize
        {
            get { return _appLicationCacheCheckTotalSize; }
            set { _appLicationCacheCheckTotalSize = value; }
        }

        /// <summary>
        /// Set on its own, apart from the four group sizes, and nothing here keeps it equal to
        /// their sum. For example, group sizes of 100, 0, 50 and 0 show 150 only if the filler
        /// writes 150.
        /// </summary>
        private long _totalCleanSize = 0;
        /// <summary>
        /// 总共可以清理数量
        /// </summary>
        public long Total_CleanSize
        {
            get { return _totalCleanSize; }
            set { _totalCleanSize = value; }
        }

        /// <summary>
        /// Starts as false, so unless it is set, the result does not ask for immediate cleaning.
        /// </summary>
        private bool _isNowGoToClean = false;
        /// <summary>
        /// 是否直接进行清理
        /// </summary>
        public bool IsNowGotoClean
        {
            get { return _isNowGoToClean; }
            set { _isNowGoToClean = value; }
        }

        /// <summary>
        /// The size chosen for cleaning, as text with its unit.
        /// </summary>
        public string ReleaseCleanSizeDescription { get; set; }

        /// <summary>
        /// The number of files chosen for cleaning, as text.
        /// </summary>
        public string ReleaseCleanFilesDescription { get; set; }
    }
}
