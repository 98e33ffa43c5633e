/*
 * Collects scanned disk entries and turns them into a folder tree. EnqueueJson queues raw records,
 * and a single low-priority background thread started by InitThread takes them off the queue. It
 * converts each record through DataJsonParseHelper into a DiskFile, stores it in FileDic by Id and
 * adds its Size to the shared progress. GetRootFolder later groups FileDic by parent id, walks the
 * folders depth-first to prune deleted entries, sums child totals upward and caches the result in
 * FolderRoot. WaitQueueCompleted or AbortThread stops the worker, and ClearAllDic resets the
 * stored data for a new run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static partial class DataParseHelper
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// Guards both the one-time root build in GetRootFolder and the name interning in
        /// GetFileNameId, so those two never run at the same time.
        /// </summary>
        private static readonly object _lockForFolderRoot = new object();
        /// <summary>
        /// Maps a name to its id with ordinal comparison, so names that differ only in case get
        /// separate ids; intFileNameToString holds the reverse mapping.
        /// </summary>
        private static readonly SafeDictionary<string, int> strFileNameToId = new SafeDictionary<string, int>(StringComparer.Ordinal);
        private static readonly SafeDictionary<int, string> intFileNameToString = new SafeDictionary<int, string>();
        #region Property

        /// <summary>
        /// Holds every parsed entry by its Id; GetRootFolder looks folders up here while walking.
        /// </summary>
        public static SafeDictionary<int, DiskFile> FileDic { get; } = new SafeDictionary<int, DiskFile>();
        /// <summary>
        /// Holds folders by id; UnCompressPath follows Pid links through it toward the root.
        /// </summary>
        public static SafeDictionary<int, DiskFolder> FolderDic { get; } = new SafeDictionary<int, DiskFolder>();
        /// <summary>
        /// Cached tree root, set by GetRootFolder or BuildFolderTree and reset to null by
        /// ClearAllDic.
        /// </summary>
        private static DiskFolder _folderRoot = null;
        public static DiskFolder FolderRoot => _folderRoot;
        //BlockQueue
        private static readonly AutoResetEvent DataParseWait = new AutoResetEvent(false);
        /// <summary>
        /// Records waiting for the worker; each EnqueueJson signals DataParseWait so a waiting
        /// worker wakes.
        /// </summary>
        private static readonly ConcurrentQueue<byte[]> JsonQueue = new ConcurrentQueue<byte[]>();
        /// <summary>
        /// Counts records the worker has dequeued; ClearJsonQueue resets it and WaitQueueCompleted
        /// compares it.
        /// </summary>
        private static int JsonIndex = 0;   //Json数据索引
        /// <summary>
        /// Next id handed out by GetFileNameId; it only grows and is read and increased under
        /// _lockForFolderRoot.
        /// </summary>
        private static int NameIndex = 0;   //文件名索引 Key

        //用Thread模拟异步线程
        private static int IsInit = 0;
        private static CancellationTokenSource DataParseThread = null;
        private static Thread DataParseWorker = null;
        /// <summary>
        /// Volume whose mount point and file system BuildFolderTree copies onto its root;
        /// AbortThread clears it.
        /// </summary>
        private static Volume DataParseThreadObj;

        public static void InitThread()
        {
            // CompareExchange lets only the first caller start the worker. Later calls do nothing
            // until AbortThread or WaitQueueCompleted cancels the worker and resets IsInit.
            if (Interlocked.CompareExchange(ref IsInit, 1, 0) == 0)
            {
                DataParseThread = new CancellationTokenSource();
                // As a background thread the worker does not keep the process alive, and the
                // lowest priority yields to other threads.
                DataParseWorker = new Thread(DataParseThreadInitProcess)
                {
                    IsBackground = true,
                    Name = "DiskRead",
                    Priority = ThreadPriority.Lowest
                };
                DataParseWorker.Start();
            }
        }
        public static void AbortThread()
        {
            if (DataParseThread != null)
            {
                // Sets the event after cancelling so a worker blocked in WaitOne wakes and sees
                // the cancellation. Resetting IsInit last lets InitThread start a fresh worker.
                DataParseThread.Cancel();
                DataParseThreadObj = null;
                DataParseWait.Set();
                DataParseThread = null;
                Interlocked.Exchange(ref IsInit, 0);
            }
        }
        #region "私有方法"
        /// <summary>
        /// Folders end with the directory separator and other files with .raw, so on Windows a
        /// folder docs becomes docs\ and a file a becomes a.raw.
        /// </summary>
        internal static void AppendFileSuffix(this string name, DiskFile file, out string result)
        {
            result = name + (file.IsFolder ? Path.DirectorySeparatorChar.ToString() : ".raw");
        }
        /// <summary>
        /// Pushes fileName and then each ancestor's name, following Pid through FolderDic until it
        /// reaches 0. The stack enumerates root first, so x.txt in folder 5 named b, whose Pid 3 is
        /// a with Pid 0, combines to a\b\x.txt. If an ancestor is missing from FolderDic, the loop
        /// stops with a nonzero id and null is returned.
        /// </summary>
        public static string UnCompressPath(DiskFile file, string fileName, int folderId)
        {
            var st = new Stack<string>();
            st.Push(fileName);
            while (folderId > 0)
            {
                if (FolderDic.TryGetValue(folderId, out var parent))
                {
                    st.Push(parent.Name + Path.DirectorySeparatorChar);
                    folderId = parent.Pid;
                    continue;
                }
                break;
            }
            return folderId == 0 ? st.Aggregate(Path.Combine) : null;
        }
        /// <summary>
        /// Same walk for a folder alone, giving its path ending in a separator, or null when the
        /// Pid chain breaks.
        /// </summary>
        public static string UnCompressPath(int folderId)
        {
            var st = new Stack<string>();
            while (folderId > 0)
            {
                if (FolderDic.TryGetValue(folderId, out var parent))
                {
                    st.Push(parent.Name + Path.DirectorySeparatorChar);
                    folderId = parent.Pid;
                    continue;
                }
                break;
            }
            return folderId == 0 ? st.Aggregate(Path.Combine) : null;
        }
        /// <summary>
        /// Interns a name as a small int: the first call for a returns 0, a later new name b
        /// returns 1, and asking for a again returns 0 without adding anything. Both maps are
        /// written inside the lock, so they stay in step.
        /// </summary>
        internal static int GetFileNameId(string name)
        {
            lock (_lockForFolderRoot)
            {
                if (strFileNameToId.TryGetValue(name, out var value))
                {
                    return value;
                }
                intFileNameToString[NameIndex] = name;
                strFileNameToId[name] = NameIndex;
                return NameIndex++;
            }
        }
        /// <summary>
        /// Builds the tree on first use and returns the cached root afterwards; the double null
        /// check keeps the build to one thread while letting later calls skip the lock.
        /// </summary>
        public static DiskFolder GetRootFolder(Volume volume)
        {
            if (FolderRoot == null)
            {
                lock (_lockForFolderRoot)
                {
                    if (FolderRoot == null)
                    {
                        var st = new Stack<int>(256);
                        // Groups every entry by parent id and keeps the first group whose Pid
                        // passes the high-bits test; that group's entries become the root's
                        // children. Select is lazy and FirstOrDefault stops at the first match, so
                        // only that group's folder ids are pushed onto st.
                        var data = FileDic.Values.GroupBy(x => x.Pid)
                                            .Where(x => (ushort)(x.Key >> 48) == 0)
                                            .Select(x =>
                                            new DiskFolder()
                                            {
                                                Name = volume?.Mount_point ?? x.Key.ToString(),
                                                Id = x.Key,
                                                Children = x.Select(y =>
                                                {
                                                    if (y.IsFolder)
                                                        st.Push(y.Id);

                                                    return y;
                                                }).ToList(),
                                                IsCalSize = true
                                            })
                                            .FirstOrDefault();

                        // When no group passes the test there is no root, and FolderRoot stays
                        // null so a later call tries again.
                        if (data == null)
                            return null;

                        // Walks the tree depth-first and notes each folder it pops. Afterwards
                        // each folder adds its children's DirectoryCount, FileCount, TotalSize and
                        // HasCompressed to its own, in the reverse of the walk and the root last,
                        // so a child's totals are complete before its parent adds them.
                        var walked = new List<DiskFolder> { data };
                        while (st.Count > 0)
                        {
                            var key = st.Pop();

                            // Ids that are not in FileDic, or whose entry is not a DiskFolder, are
                            // skipped; IsCalSize stays true only on the root.
                            if (FileDic.TryGetValue(key, out var file) && file is DiskFolder folder)
                            {
                                folder.IsCalSize = false;
                                walked.Add(folder);
                                // Deleted children are pruned here when NoDeleted is set, so they
                                // add nothing to the totals that follow.
                                folder.Children.ForEachReverse(child =>
                                  {
                                      if (child.IsDeleted && DataParseSetting.NoDeleted)
                                      {
                                          folder.Children.Remove(child);
                                          return;
                                      }

                                      if (child.IsFolder)
                                          st.Push(child.Id);
                                  });
                            }
                        }
                        AddChildTotals(walked);
                        _folderRoot = data;
                        // Signals DataParseWait once the tree is stored.
                        DataParseWait.Set();
                    }
                }
            }
            return FolderRoot;
        }
        internal static void EnqueueJson(byte[] data)
        {
            // Null records are dropped before queuing, so nothing null reaches the worker from
            // here.
            if (data == null)
                return;
            JsonQueue.Enqueue(data);
            DataParseWait.Set();
        }
        public static void WaitQueueCompleted(Action completeAction = null)
        {
            // Wakes the worker every 25 ms until it has taken every queued record; the last one
            // may still be parsing when the loop ends.
            while (JsonQueue.Count > 0)
            {
                DataParseWait.Set();
                Thread.Sleep(25);
            }
            // With a callback the worker is only cancelled, neither woken nor joined, and IsInit
            // is reset at once.
            if (completeAction != null)
            {
                DataParseThread.Cancel();
                Interlocked.Exchange(ref IsInit, 0);
            }
            else if (JsonIndex < JsonQueue.Count + 512)
            {
                // The worker is woken to see the cancellation and joined, so the record it took
                // last is parsed before this returns.
                DataParseThread.Cancel();
                // This branch runs only when JsonIndex is below the queue length plus 512. With
                // the queue empty, a run that dequeued 300 records joins here, while one that
                // dequeued 1000 skips it and leaves the worker running.
                DataParseWait.Set();
                DataParseWorker.Join();
                Interlocked.Exchange(ref IsInit, 0);
            }
        }
        /*DiskSCAN分区Data数据处理*/
        private static void DataParseThreadInitProcess()
        {
            // Reads the token source once, so AbortThread setting the field to null later does not
            // affect this loop; cancelling that same source still does.
            var token = DataParseThread;
            // Exits when the token source captured at start is missing or cancelled. The inner
            // branch below drains items that were queued before cancellation.
            while (token != null && !token.IsCancellationRequested)
            {
                // JsonIndex is increased only here and in the branch below, both on this thread.
                if (JsonQueue.TryDequeue(out var jsonArr))
                {
                    JsonIndex++;
                    if (jsonArr != null)
                        ParseJsonData(jsonArr);
                    continue;
                }
                else if (token.IsCancellationRequested)
                {
                    // Reached only when cancellation arrived after the loop test; one more dequeue
                    // is tried before leaving.
                    if (JsonQueue.TryDequeue(out byte[] jsonArr1))
                    {
                        JsonIndex++;
                        if (jsonArr1 != null)
                            ParseJsonData(jsonArr1);
                        continue;
                    }
                    break;
                }
                // Blocks until EnqueueJson, a stop request or GetRootFolder sets the event; the
                // AutoResetEvent releases one waiter and resets itself.
                DataParseWait.WaitOne();
            }
        }
        /*内部格式化Json字符为 DiskFile 并存储*/
        internal static void ParseJsonData(byte[] data)
        {
            // Convert may return null; such records, and deleted ones when NoDeleted is set, are
            // neither counted nor stored.
            var t = DataJsonParseHelper.Convert(data);
            if (t == null || t.IsDeleted && DataParseSetting.NoDeleted)
                return;

            // Locking on the progress object keeps the += on Current from racing with other code
            // that locks the same object.
            lock (DataParseProgress.Progress)
            {
                DataParseProgress.Progress.Current += t.Size;
            }
            FileDic.TryAdd(t.Id, t);
        }
        /// <summary>
        /// Builds the root the way GetRootFolder does, but from a given list, without the lock or
        /// the cached check. It also stamps the drive letter and file system of DataParseThreadObj
        /// on the root.
        /// </summary>
        private static void BuildFolderTree(List<DiskFile> files)
        {
            var st = new Stack<DiskFolder>();
            var data = files.GroupBy(x => x.Pid)
                        .Where(x =>
                        {
                            var y = (ushort)(x.Key >> 48);
                            return y == 0;
                        })
                        .Select(x =>
                        new DiskFolder()
                        {
                            DriveLetter = DataParseThreadObj?.Mount_point,
                            FileSystem = DataParseThreadObj?.Filesystem_type,
                            Name = x.Key.ToString(),
                            Id = x.Key,
                            Children = x.Select(y =>
                            {
                                if (y.IsFolder)
                                    st.Push(y as DiskFolder);

                                return y;
                            }).ToList(),
                            IsCalSize = true
                        })
                        .FirstOrDefault();

            if (data == null)
                return;

            var walked = new List<DiskFolder> { data };
            while (st.Count > 0)
            {
                var folder = st.Pop();
                if (folder != null)
                {
                    folder.IsCalSize = false;
                    walked.Add(folder);
                    // Same walk and sums as in GetRootFolder, but it works on the DiskFolder
                    // objects directly instead of looking ids up in FileDic.
                    folder.Children.ForEachReverse(file =>
                      {
                          if (file.IsDeleted && DataParseSetting.NoDeleted)
                          {
                              folder.Children.Remove(file);
                              return;
                          }

                          if (file.IsFolder)
                              st.Push(file as DiskFolder);
                      });
                }
            }
            AddChildTotals(walked);

            _folderRoot = data;
        }

        /// <summary>
        /// Each folder, in the reverse of the walk that listed it, adds its children's
        /// DirectoryCount, FileCount, TotalSize and HasCompressed to its own.
        /// </summary>
        private static void AddChildTotals(List<DiskFolder> walked)
        {
            // Take a walk R, A, B where B sits inside A and A inside R. B sums its children first,
            // then A adds B's finished totals, then R adds A's. If B's children total 30 bytes, A
            // and then R each gain those 30. Summing forward would have R add A's totals before A
            // had B's.
            walked.ForEachReverse(folder => folder.Children.ForEach(child =>
              {
                  folder.DirectoryCount += child.DirectoryCount;
                  folder.HasCompressed |= child.HasCompressed;
                  folder.FileCount += child.FileCount;
                  folder.TotalSize += child.TotalSize;
              }));
        }

        /// <summary>
        /// Resets parsed data, the root, the queue and progress for a new scan; the name ids from
        /// GetFileNameId are kept.
        /// </summary>
        public static void ClearAllDic()
        {
            FileDic.Clear();
            _folderRoot = null;
            FolderDic.Clear();
            ClearJsonQueue();
            DataParseProgress.Progress.Set(0);
        }
        public static void ClearJsonQueue()
        {
            // Drains without parsing; resetting JsonIndex restarts the count that
            // WaitQueueCompleted compares.
            while (JsonQueue.TryDequeue(out byte[] jsonArr))
                continue;
            JsonIndex = 0;
        }
        #endregion
        #endregion
    }
}
