/*
 * Finds, lists and deletes disk garbage for the UI. On the first read of Instance, the single
 * manager scans the ready drives and sums the files in each recycle bin. For each drive it can
 * read, it stores one checked entry both in the system bag the view reads and in a private delete
 * queue. ConvertBaseInfoToShowInfo copies scanned entries of other kinds into one of four bags by
 * sub-type, UpdateStatisticsDataInfo adds the bag totals into statistics rows, and two private
 * helpers push browser sizes and check states into the main view model. CleanerAllCarbageDatas
 * then drains the queue, deletes each checked entry by kind and returns their summed size.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.WinowsCleanModels;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.ViewModels;
using static WindowsPartitionManager.Helpers.NativeMethodsHelper;

namespace WindowsPartitionManager.Managers
{

    public class WindowsGarbageManager
    {
        /// <summary>
        /// ExecutionAndPublication makes the constructor run once even when several threads read
        /// Instance together; the others wait for it. The recycle bin scan therefore happens once,
        /// on whichever thread reads Instance first, and that read blocks until every bin has been
        /// summed.
        /// </summary>
        private static readonly Lazy<WindowsGarbageManager> _instance = new Lazy<WindowsGarbageManager>(() => new WindowsGarbageManager(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static WindowsGarbageManager Instance => _instance.Value;

        /// <summary>
        /// Holds the entries to delete when cleanup starts. CleanerAllCarbageDatas dequeues the
        /// checked ones, so each entry is deleted once; unchecked ones stay queued.
        /// </summary>
        private ConcurrentQueue<WindowsGarbageInfo> GarbageClearQueue = new ConcurrentQueue<WindowsGarbageInfo>();

        /// <summary>
        /// Rows for system garbage. It holds the recycle bin entries made by the constructor, which
        /// are the very objects in the delete queue, plus copies added by
        /// ConvertBaseInfoToShowInfo. UpdateStatisticsDataInfo sums it into the
        /// WindowsSystemCarbage row.
        /// </summary>
        public ConcurrentBag<GCSystemCarbageInfo> GCSystemCarbageCollection = new ConcurrentBag<GCSystemCarbageInfo>();

        /// <summary>
        /// Filled only by ConvertBaseInfoToShowInfo with RecycleBinAndDowloadFiles entries, and
        /// summed into the WindowRecycleBinAndDowload statistics row.
        /// </summary>
        public ConcurrentBag<GCRecycleBinAndDowloadsInfo> GCRecycleBinAndDowloadsInfoCollection = new ConcurrentBag<GCRecycleBinAndDowloadsInfo>();

        /// <summary>
        /// Holds copies of the four browser sub-types. UpdateStatisticsDataInfo does not add this
        /// bag to any row.
        /// </summary>
        public ConcurrentBag<GCBrowserCarbageInfo> GCBrowserCarbageInfoCollection = new ConcurrentBag<GCBrowserCarbageInfo>();

        /// <summary>
        /// Holds copies of WindowsApplicationException entries, and is summed into the
        /// Win10ApplicationCache statistics row.
        /// </summary>
        public ConcurrentBag<GCAppLicationCacheInfo> GCAppLicationCacheInfoCollection = new ConcurrentBag<GCAppLicationCacheInfo>();

        public WindowsGarbageManager()
        {
            // The scan runs during construction, so the system bag and the queue already hold the
            // recycle bin entries before any caller can get Instance.
            GetRecycleBinCollection();
        }

        /// <summary>
        /// Builds one RecycleBinFiles entry per drive from the drive list. Errors are handled at
        /// two levels: the inner handlers skip a single drive, and the outer one ends the whole
        /// scan. A failure never reaches the constructor.
        /// </summary>
        private void GetRecycleBinCollection()
        {
            try
            {
                // If the drive list itself cannot be read, the outer catch tracks the error and
                // the manager starts with no recycle bin entries.
                DriveInfo[] AllDiskName = DriveInfo.GetDrives();

                foreach (DriveInfo Driver in AllDiskName)
                {
                    // ArgumentException and UnauthorizedAccessException skip only this drive. Any
                    // other exception, such as an IOException while reading the bin, leaves the
                    // loop for the outer catch, so later drives get no entry either.
                    try
                    {
                        // A drive that is not ready gets no entry at all. This differs from a
                        // ready drive that has no bin folder, which still gets one.
                        if (!Driver.IsReady) { continue; }

                        // Name already ends in a backslash, so "D:\" becomes "D:\$RECYCLE.BIN\".
                        DirectoryInfo RecycleBinInfo = new DirectoryInfo(Driver.Name + @"$RECYCLE.BIN\");
                        long RecycleBinSize = 0;

                        // When the folder is absent, the size stays 0 but the entry below is still
                        // built, listed and queued.
                        if (RecycleBinInfo.Exists)
                        {
                            // AllDirectories also counts files inside deleted folders. For
                            // example, a 10-byte file plus a folder holding a 20-byte file gives
                            // 30. Enumeration is lazy, so an access error on any subfolder
                            // surfaces inside MoveNext, and the catch then drops the whole drive.
                            IEnumerable<FileInfo> RecycleBinFileInfo = RecycleBinInfo.EnumerateFiles("*",SearchOption.AllDirectories);

                            var EnumerateFiles = RecycleBinFileInfo.GetEnumerator();
                            while (EnumerateFiles.MoveNext())
                            {
                                FileInfo Info = EnumerateFiles.Current;
                                RecycleBinSize += Info.Length;
                            }
                            EnumerateFiles.Dispose();
                        }

                        // IsChecked starts true, so every bin found is deleted unless someone
                        // clears it. Path keeps the full bin path, and the cleanup later reduces
                        // it to the drive root.
                        GCSystemCarbageInfo RecycleBinCarbage = new GCSystemCarbageInfo
                        {
                            IsChecked = true,
                            Path = RecycleBinInfo.FullName,
                            Trash_type = GarbageSubType.RecycleBinFiles,
                            Size = RecycleBinSize
                        };

                        // Entries are added to the bag before they are queued. As a result, a
                        // drive shown in the list is also cleaned when checked, and one that
                        // failed is in neither.
                        GCSystemCarbageCollection.Add(RecycleBinCarbage);

                        // The queued object is the same instance as the bag row. Clearing
                        // IsChecked on the row therefore also keeps this bin out of
                        // CleanerAllCarbageDatas.
                        GarbageClearQueue.Enqueue(RecycleBinCarbage);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }
            catch (Exception myException)
            {
                // Because the error is only tracked, construction still succeeds, and Instance
                // exists with whatever entries were added before the failure.
                SplatTools.Track(myException);
            }
        }

        /// <summary>
        /// Turns a scanned entry into a display row by copying its four fields into a new object of
        /// the bag's type. The result is never queued, and later changes to IsChecked on the copy
        /// or on the original do not reach the other. A null input adds nothing. Bags accept
        /// duplicates, so passing the same entry twice gives two rows.
        /// </summary>
        public void ConvertBaseInfoToShowInfo(WindowsGarbageInfo garbageInfo)
        {
            if (garbageInfo == null)
            {
                return;
            }
            else
            {
                // Sixteen sub-types go to the system bag, RecycleBinAndDowloadFiles goes to its
                // own bag, the four browser sub-types go to the browser bag, and
                // WindowsApplicationException goes to the application bag.
                switch (garbageInfo.Trash_type)
                {
                    case GarbageSubType.WindowsTemporaryFiles:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.ThumbnailCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.ThumbnailCacheXP:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.VideoCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.ShortcutCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.WindowsLogFiles:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.LanguageChunks:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.WindowsUpdateteperzzzz:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.ErrortzzInformationReport:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.DirectXHaderCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.RecentUsedHistoryRecord:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    // This copy is a separate object from the constructor's queued bin entries, so
                    // checking or unchecking it has no effect on what CleanerAllCarbageDatas
                    // deletes.
                    case GarbageSubType.RecycleBinFiles:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    // The 64-bit and 32-bit application caches, and the downloaded program cache
                    // below, are filed as system garbage, not in the application bag.
                    case GarbageSubType.Windows64ApplicationCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.Windows32ApplicationCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.Win10DowloadedProgramCache:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.HashValueRecord:
                        GCSystemCarbageCollection.Add(new GCSystemCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    // Only this sub-type fills the recycle-and-downloads bag.
                    case GarbageSubType.RecycleBinAndDowloadFiles:
                        GCRecycleBinAndDowloadsInfoCollection.Add(new GCRecycleBinAndDowloadsInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    // BrowserCache, BrowserCookies, BrowserHistory and BrowserFormData all land in
                    // the same browser bag. Their Trash_type keeps them apart there.
                    case GarbageSubType.BrowserCache:
                        GCBrowserCarbageInfoCollection.Add(new GCBrowserCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.BrowserCookies:
                        GCBrowserCarbageInfoCollection.Add(new GCBrowserCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.BrowserHistory:
                        GCBrowserCarbageInfoCollection.Add(new GCBrowserCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    case GarbageSubType.BrowserFormData:
                        GCBrowserCarbageInfoCollection.Add(new GCBrowserCarbageInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    // Only this sub-type fills the application bag, whose total feeds the
                    // Win10ApplicationCache row.
                    case GarbageSubType.WindowsApplicationException:
                        GCAppLicationCacheInfoCollection.Add(new GCAppLicationCacheInfo
                        {
                            IsChecked = garbageInfo.IsChecked,
                            Path = garbageInfo.Path,
                            Trash_type = garbageInfo.Trash_type,
                            Size = garbageInfo.Size
                        });
                        break;
                    // Any other value, including the category values used as statistics row keys,
                    // adds no row.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds bag totals into three statistics rows, keyed by WindowsSystemCarbage,
        /// WindowRecycleBinAndDowload and Win10ApplicationCache. All three rows must be in
        /// statisticsDatas: a missing one makes FirstOrDefault return null, and reading Trash_Type
        /// on it throws. The totals are added, not assigned, and the additions repeat once per item
        /// of MainWindowVM.Instance.DiskCollection. With no disks, nothing is looked up or added.
        /// </summary>
        public void UpdateStatisticsDataInfo(List<GarbageStatisticsDataInfo> statisticsDatas)
        {
            for (int i = 0; i < MainWindowVM.Instance.DiskCollection.Count; i++)
            {
                GarbageStatisticsDataInfo gSys = statisticsDatas.FirstOrDefault(e => e.Trash_Type == (int)GarbageSubType.WindowsSystemCarbage);

                // The row was picked by this same type, so this switch always takes its one case.
                switch ((GarbageSubType)gSys.Trash_Type)
                {
                    case GarbageSubType.WindowsSystemCarbage:
                        // Recycle bin entries sit in the system bag, so their sizes count toward
                        // this row. For example, rows sized 0, 120 and 80 add 200.
                        gSys.TotalSize += GCSystemCarbageCollection.Where(e => e.Size != 0).Sum(e => e.Size);
                        break;
                    default:
                        break;
                }

                GarbageStatisticsDataInfo gRb = statisticsDatas.FirstOrDefault(e => e.Trash_Type == (int)GarbageSubType.WindowRecycleBinAndDowload);
                switch ((GarbageSubType)gRb.Trash_Type)
                {
                    case GarbageSubType.WindowRecycleBinAndDowload:
                        // Sums only the rows that ConvertBaseInfoToShowInfo put in the
                        // recycle-and-downloads bag.
                        gRb.TotalSize += GCRecycleBinAndDowloadsInfoCollection.Where(e => e.Size != 0).Sum(e => e.Size);
                        break;
                    default:
                        break;
                }

                GarbageStatisticsDataInfo gWa = statisticsDatas.FirstOrDefault(e => e.Trash_Type == (int)GarbageSubType.Win10ApplicationCache);
                switch ((GarbageSubType)gWa.Trash_Type)
                {
                    case GarbageSubType.Win10ApplicationCache:
                        // Sums the WindowsApplicationException copies. The 64-bit and 32-bit
                        // application caches are not included, because they sit in the system bag.
                        gWa.TotalSize += GCAppLicationCacheInfoCollection.Where(e => e.Size != 0).Sum(e => e.Size);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one entry's size to the matching browser row of the main view model. The row is
        /// found by its CarbageType, and a missing row is ignored. Each call adds on top of the
        /// earlier ones, so the row shows a running total.
        /// </summary>
        private void UpdateBrowserStatistics(WindowsGarbageInfo info, BrowserItemType type)
        {
            ulong size = (ulong)info.Size;
            // A zero-size entry leaves the row untouched and skips the lookup.
            if (size == 0) return;

            switch (type)
            {
                case BrowserItemType.InternetCache:
                    var cacheInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserCache);
                    if (cacheInfo != null) cacheInfo.File_TotalSize += (long)size;
                    break;

                // Three history kinds share the BrowserHistory row. For example, History of 40
                // followed by SearchHistory of 10 raises that row by 50.
                case BrowserItemType.History:
                case BrowserItemType.SessionHistory:
                case BrowserItemType.SearchHistory:
                    var historyInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserHistory);
                    if (historyInfo != null) historyInfo.File_TotalSize += (long)size;
                    break;

                case BrowserItemType.Cookies:
                    var cookiesInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserCookies);
                    if (cookiesInfo != null) cookiesInfo.File_TotalSize += (long)size;
                    break;

                case BrowserItemType.FormData:
                    var formInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserFormData);
                    if (formInfo != null) formInfo.File_TotalSize += (long)size;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Copies an entry's IsChecked into the IsCheckedItems of the matching browser row, using
        /// the same kind-to-row mapping as UpdateBrowserStatistics. Since the three history kinds
        /// share one row, the last call wins. A checked History followed by an unchecked
        /// SearchHistory leaves the row unchecked.
        /// </summary>
        private void UpdateBrowserCarbageInfo(GCBrowserCarbageInfo gcInfo, BrowserItemType type)
        {
            switch (type)
            {
                case BrowserItemType.InternetCache:
                    var cacheInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserCache);
                    if (cacheInfo != null)
                    {
                        cacheInfo.IsCheckedItems = gcInfo.IsChecked;
                    }
                    break;

                case BrowserItemType.History:
                case BrowserItemType.SessionHistory:
                case BrowserItemType.SearchHistory:
                    var historyInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserHistory);
                    if (historyInfo != null)
                    {
                        historyInfo.IsCheckedItems = gcInfo.IsChecked;
                    }
                    break;

                case BrowserItemType.Cookies:
                    var cookiesInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserCookies);
                    if (cookiesInfo != null)
                    {
                        cookiesInfo.IsCheckedItems = gcInfo.IsChecked;
                    }
                    break;

                case BrowserItemType.FormData:
                    var formInfo = MainWindowVM.Instance.BrowserCarbageCleanInfo.BrowserCarbageTypeItemInfos
                        .FirstOrDefault(e => e.CarbageType == (int)GarbageSubType.BrowserFormData);
                    if (formInfo != null)
                    {
                        formInfo.IsCheckedItems = gcInfo.IsChecked;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Deletes every queued entry that is checked and gives their total size. A checked entry
        /// is deleted once; an unchecked one stays queued for a later call.
        /// </summary>
        public long CleanerAllCarbageDatas()
        {
            // Counts the sizes measured at scan time, not the bytes actually freed.
            long cleaned = 0;
            // Unchecked entries are parked here until the drain ends. Putting them back into the
            // queue inside the loop would let TryDequeue return them again and again, so the loop
            // would never end.
            List<WindowsGarbageInfo> kept = new List<WindowsGarbageInfo>();
            if (GarbageClearQueue == null || GarbageClearQueue.Count == 0)
            {
                return cleaned;
            }
            // The inner loop stops once the queue is empty. The outer check runs again in case
            // another thread enqueued in the meantime. It ends because parked entries are only
            // re-added after it.
            while (!GarbageClearQueue.IsEmpty)
            {
                WindowsGarbageInfo gInfo;

                while (GarbageClearQueue.TryDequeue(out gInfo))
                {
                    if (!gInfo.IsChecked)
                    {
                        kept.Add(gInfo);
                        continue;
                    }
                    // The size is added before the delete runs, and no result is checked, so a
                    // failed delete is still counted. For example, checked bins of 100 and 50 and
                    // an unchecked one of 70 return 150, and the 70 entry is parked.
                    cleaned += gInfo.Size;
                    // The cases differ only in the optional flags each one passes to
                    // DeleteFileAndDirectoy. Sub-types not listed are dequeued, and their size
                    // still counts, but nothing is deleted.
                    switch (gInfo.Trash_type)
                    {
                        case GarbageSubType.WindowsTemporaryFiles:
                            DeleteFileAndDirectoy(gInfo, true);
                            break;
                        case GarbageSubType.ThumbnailCache:
                            DeleteFileAndDirectoy(gInfo, false);
                            break;
                        case GarbageSubType.ThumbnailCacheXP:
                            DeleteFileAndDirectoy(gInfo, false);
                            break;
                        case GarbageSubType.VideoCache:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.ShortcutCache:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.WindowsLogFiles:
                            DeleteFileAndDirectoy(gInfo, true, true);

                            // The message is written after the call whatever its outcome.
                            LogManager.Instance.GetLog().Info("Windows.log Deleted! _ WindowsGarbageManager");

                            break;
                        case GarbageSubType.LanguageChunks:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.WindowsUpdateteperzzzz:
                            DeleteFileAndDirectoy(gInfo, true);
                            break;
                        case GarbageSubType.ErrortzzInformationReport:
                            DeleteFileAndDirectoy(gInfo, true);
                            break;
                        case GarbageSubType.DirectXHaderCache:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.RecentUsedHistoryRecord:
                            DeleteFileAndDirectoy(gInfo, true, true);
                            break;
                        // The bin of the entry's drive is emptied through the shell, then the
                        // desktop icon is updated; one entry is queued per ready drive.
                        case GarbageSubType.RecycleBinFiles:
                            // GetPathRoot turns "D:\$RECYCLE.BIN\" into "D:\", so the bin is
                            // emptied by drive root. An entry whose bin folder did not exist still
                            // leads to this call.
                            handleRecycle(Path.GetPathRoot(gInfo.Path));

                            // Runs once per checked bin entry, so three checked drives run it
                            // three times.
                            Bin();

                            LogManager.Instance.GetLog().Info("Recycle Bin Cleaned! _ WindowsGarbageManager");

                            break;
                        case GarbageSubType.Windows64ApplicationCache:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.Windows32ApplicationCache:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.Win10DowloadedProgramCache:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.HashValueRecord:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.RecycleBinAndDowloadFiles:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.BrowserCache:
                            DeleteFileAndDirectoy(gInfo, true);
                            break;
                        case GarbageSubType.BrowserCookies:
                            DeleteFileAndDirectoy(gInfo, true);
                            break;
                        case GarbageSubType.BrowserHistory:
                            DeleteFileAndDirectoy(gInfo, true);
                            break;
                        case GarbageSubType.BrowserFormData:
                            DeleteFileAndDirectoy(gInfo);
                            break;
                        case GarbageSubType.WindowsApplicationException:
                            DeleteFileAndDirectoy(gInfo, true, true);
                            break;
                        default:
                            break;
                    }
                }
            }
            // Re-queued only after the drain, and in the order they were dequeued. A later call
            // sees them again with their current IsChecked, and their size is not counted in this
            // result.
            kept.ForEach(GarbageClearQueue.Enqueue);
            // Returns 0 when the queue was empty or when every entry in it was unchecked.
            return cleaned;
        }
    }
}
