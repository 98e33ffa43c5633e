/*
 * Keeps one shared client that reads the disk and partition list another process publishes in a
 * named memory-mapped file, and turns the difference from the previous list into queued insert and
 * delete events. The Instance getter builds the client under a lock and rebuilds it once it is no
 * longer ready, and construction runs a first refresh synchronously. Each refresh deserializes the
 * buffer under the base semaphore, compares it with the static snapshot, processes disk changes
 * before partition changes and then replaces the snapshot.
 */
using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public partial class NameClientDiskEnum : NamedPipeBase
    {
        private static readonly object SyncObject = new object();
        private static NameClientDiskEnum _instance;

        /// <summary>
        /// Reading and writing use the same pipe name.
        /// </summary>
        public override string ProcessName => CropHelper.CropProcessName;

        public override string WritePipeName => CropHelper.CropPipeName;

        public override string ReadPipeName => CropHelper.CropPipeName;

        public override string Arguments => CropHelper.CropArguments;

        /// <summary>
        /// Disk list from the last completed refresh, the old side of every comparison; being
        /// static, it outlives a rebuilt Instance.
        /// </summary>
        private static Models.DiskInfo[] virtualDtsInfos;

        public static NameClientDiskEnum Instance
        {
            get
            {
                // The lock keeps concurrent callers from each building a client; a client that is
                // not ready is disposed before it is replaced.
                lock (SyncObject)
                {
                    if (_instance != null && _instance.IsReady)
                        return _instance;
                    if (_instance != null)
                        _instance.Dispose();
                    
                    _instance = new NameClientDiskEnum();
                }

                return _instance;
            }
        }

        private NameClientDiskEnum()
        {
            // Blocks until the first refresh ends, while the Instance lock is still held.
            RefreshDiskInfo().Wait();
        }

        private void GetDiskInfoResult<T>(string name, out DiskReturnResult<T> endGetResult)
            where T : new()
        {
            var diskMMF = IsReady ? MemoryMappedFile.OpenExisting(name) : null;
            var accessor = diskMMF?.CreateViewAccessor(0, diskMMF.GetLength(), MemoryMappedFileAccess.Read);
            accessor.ReadObject(0, out endGetResult);
            accessor?.SafeMemoryMappedViewHandle.Close();
            accessor?.Dispose();
            if (diskMMF != null)
                diskMMF.Dispose();
        }

        private DiskReturnResult<T> GetDiskInfoResult<T>(string name)
            where T : new()
        {
            var diskMMF = MemoryMappedFile.OpenExisting(name);
            var returnResult = diskMMF.GetObject<DiskReturnResult<T>>();
            diskMMF.Dispose();
            return returnResult;
        }

        public async Task<bool> RefreshDiskInfo(bool isInstantShow = true)
        {
            // Every path releases the semaphore, either in the early return or in the finally
            // block.
            await Semaphore.WaitAsync();
            if (!IsReady) { Semaphore.Release(); return false; }
            
            DiskReturnResult<List<Models.DiskInfo>> result = null;
            try
            {
                var mmf = MemoryMappedFile.OpenExisting(BinaryCommunicateConstants.IN_KEY_DISK, MemoryMappedFileRights.Read);
                if (mmf != null)
                {
                    // The first 32-bit value is the number of bytes to copy, and it counts those
                    // four bytes too, so a value of exactly 4 leaves result null.
                    var availableMemorySize = mmf.CreateViewAccessor(0, sizeof(UInt32), MemoryMappedFileAccess.Read);
                    uint availableMemorySizeValue = 0;
                    availableMemorySize.Read(0, out availableMemorySizeValue);
                    availableMemorySize.Dispose();

                    if (availableMemorySizeValue > 0)
                    {
                        try
                        {
                            var buf = new byte[availableMemorySizeValue];
                            var accessor = mmf.CreateViewAccessor(0, availableMemorySizeValue, MemoryMappedFileAccess.Read);
                            accessor.ReadArray(0, buf, 0, buf.Length);
                            accessor.Dispose();
                            if (availableMemorySizeValue > sizeof(UInt32))
                            {
                                result = DiskResultSerializer.Deserialize(buf);
                            }
                        }
                        catch (Exception e)
                        {
                            // A read or parse error, a zero size (#1) or no mapping (#2) shows a
                            // message and ends the process with exit code 0.
                            MessageBox.Show(LanguageHelper.GetString("ErrorQueryDevicesEnumMMF") + e);
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        MessageBox.Show(LanguageHelper.GetString("ErrorQueryDevicesEnumMMF") + "#1");
                        Environment.Exit(0);
                    }
                }
                else
                {
                    MessageBox.Show(LanguageHelper.GetString("ErrorQueryDevicesEnumMMF") + "#2");
                    Environment.Exit(0);
                }
            }
            finally
            {
                Semaphore.Release();
            }
            // On the first refresh the snapshot is seeded from the new list, so nothing counts as
            // changed.
            if (virtualDtsInfos == null && result != null)
                virtualDtsInfos = result.Data.ToArray();

            // Outside Debug a missing result, and in any mode a nonzero Code, marks the client not
            // ready, which ends the refresh with false and makes the next Instance access rebuild
            // it.
            if ((result == null && !Env.Debug) || (result != null && result.Code != 0))
                IsReady = false;

            if (!IsReady && !Env.Debug)
                return false;
            
            //第一次执行直接赋值
            _diskInfos = result.Data.ToArray();
            
            Id = result.Id;
            //对比返回空值
            for (var i = virtualDtsInfos.Length - 1; i >= 0; i--)
            {
                // Walks the old list backwards; a disk is gone when no current disk has its Index
                // with BasicEquals true, and it is queued with its old position.
                var nDiskInfo = virtualDtsInfos[i];
                if (CheckDiskExists(nDiskInfo))
                    continue;
                
                var queueDiskInfo = new Tuple<int, Models.DiskInfo>(i, nDiskInfo);
                OnDiskDelete(queueDiskInfo);
                DiskQueue.Enqueue(queueDiskInfo);
            }
            //对比新增元素
            foreach (var diskInfo in result.Data)
            {
                // Disks not found in the old list by Equals are queued with position -1.
                if (!virtualDtsInfos.Contains(diskInfo))
                {
                    var queueDiskInfo = new Tuple<int, Models.DiskInfo>(-1, diskInfo);
                    OnDiskInsert(queueDiskInfo);
                    DiskQueue.Enqueue(queueDiskInfo);
                }
            }

            //通知队列刷新
            SendRefreshMessage();
            
            //处理队列
            var r = await ProcDiskQueue();
            // A failed pass stops the refresh only if it also left the client not ready.
            if (!r && !IsReady)
                return false;

            //新增
            for (var i = 0; i < result.Data.Count; i++)
            {
                var diskInfo = result.Data[i];
                foreach (var part in diskInfo.Partitions)
                {
                    // Unmatched partitions are queued with their disk position and -1.
                    if (CheckPartitionExists(part))
                        continue;
                    var tuple = new Tuple<int, int, PartitionInfo>(i, -1, part);
                    OnPartitionInsert(tuple);
                    PartitionQueue.Enqueue(tuple);
                }
            }
            
            //清除
            foreach (var diskInfo in virtualDtsInfos)
            {
                for (var i = diskInfo.Partitions.Count - 1; i >= 0; i--)
                {
                    var part = diskInfo.Partitions[i];
                    // An old partition no new disk contains is queued as (-1, its position on the
                    // old disk).
                    if (result.Data.Any(c=>c.Partitions.Contains(part)))
                        continue;
                    var tuple = new Tuple<int, int, PartitionInfo>(-1, i, part);
                    OnPartitionDelete(tuple);
                    PartitionQueue.Enqueue(tuple);
                }
            }

            r = await ProcPartitionQueue();
            // On this early return the snapshot is kept, so the next refresh compares against the
            // same old list.
            if (!r && !IsReady)
                return false;
            
            //刷新虚拟值
            virtualDtsInfos = result.Data.ToArray();
            OnPartitionsRefreshed();
            
            return true;
        }

        public bool CheckDiskExists(Models.DiskInfo diskInfo)
        {
            // Compares against the current list, by Index and then BasicEquals.
            var diskInfo2 = _diskInfos.FirstOrDefault(value => value.Index == diskInfo.Index);
            return diskInfo2 != null && diskInfo2.BasicEquals(diskInfo);
        }
        
        public bool CheckPartitionExists(PartitionInfo partitionInfo)
        {
            // Searches the previous snapshot, and a partition with the same Index on any disk
            // counts.
            foreach (var diskInfo in virtualDtsInfos)
            {
                var partitionInfo2 = diskInfo.Partitions.FirstOrDefault(value => value.Index == partitionInfo.Index);
                if (partitionInfo2 != null && partitionInfo2.BasicEquals(partitionInfo))
                    return true;
            }
            return false;
        }

        private void SendRefreshMessage()
        {
            // Counted after disk changes were queued but before this refresh queues partition
            // changes. Example: 5 queued partitions, 2 not encrypted and 1 locked, give unused 2,
            // locked 1, used 2.
            DiskNotifyCount = DiskQueue.Count;
            UnusedAreaNotifyCount = PartitionQueue.Count((entry) => entry.Item3.Bitlocker_status == BitLockerStatus.NotEncrypted);
            LockedAreaNotifyCount = PartitionQueue.Count((entry) => entry.Item3.Bitlocker_status == BitLockerStatus.Locked);
            UsedAreaNotifyCount = PartitionQueue.Count - UnusedAreaNotifyCount - LockedAreaNotifyCount;
        }

        public List<Models.DiskInfo> DiskInfoFilter(byte[] buffer)
        {
            // Returns null when deserialization yields null.
            return DiskResultSerializer.Deserialize(buffer)?.Data;
        }
    }
}
