using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The state of one enumeration client: the current disks, the changes found by the last
    /// refresh and how many of each kind there were.
    /// </summary>
    public partial class NameClientDiskEnum
    {
        /// <summary>
        /// False once a read of the published disks failed; Instance then makes a new client.
        /// </summary>
        public bool IsReady { get; private set; } = true;

        /// <summary>
        /// The number of the enumeration last read.
        /// </summary>
        public int Id { get; private set; }

        public int DiskNotifyCount { get; private set; }

        public int UnusedAreaNotifyCount { get; private set; }

        public int LockedAreaNotifyCount { get; private set; }

        public int UsedAreaNotifyCount { get; private set; }

        private Models.DiskInfo[] _diskInfos = new Models.DiskInfo[0];

        /// <summary>
        /// One refresh at a time.
        /// </summary>
        private readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Item1 is the old position of a removed disk, -1 for an added one.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<int, Models.DiskInfo>> DiskQueue = new ConcurrentQueue<Tuple<int, Models.DiskInfo>>();

        /// <summary>
        /// Item1 is the disk position of an added partition, Item2 the old position of a removed one; the other is -1.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<int, int, PartitionInfo>> PartitionQueue = new ConcurrentQueue<Tuple<int, int, PartitionInfo>>();

        private void OnDiskInsert(Tuple<int, Models.DiskInfo> item)
        {
            LogManager.CommonLogger.Info($"Disk added: {item.Item2.Index} {item.Item2.Name}");
        }

        private void OnDiskDelete(Tuple<int, Models.DiskInfo> item)
        {
            LogManager.CommonLogger.Info($"Disk removed: {item.Item2.Index} {item.Item2.Name}");
        }

        private void OnPartitionInsert(Tuple<int, int, PartitionInfo> item)
        {
            LogManager.CommonLogger.Info($"Partition added: disk {item.Item1} partition {item.Item3.Index} {item.Item3.Mount_point}");
        }

        private void OnPartitionDelete(Tuple<int, int, PartitionInfo> item)
        {
            LogManager.CommonLogger.Info($"Partition removed: partition {item.Item3.Index} {item.Item3.Mount_point}");
        }

        /// <summary>
        /// The counts are taken before the queues are worked off (SendRefreshMessage); here the
        /// queued disk changes are consumed.
        /// </summary>
        private Task<bool> ProcDiskQueue()
        {
            while (DiskQueue.TryDequeue(out _))
            {
            }
            return Task.FromResult(IsReady);
        }

        private Task<bool> ProcPartitionQueue()
        {
            while (PartitionQueue.TryDequeue(out _))
            {
            }
            return Task.FromResult(IsReady);
        }

        /// <summary>
        /// Publishes the new disks as the program's shared snapshot (App.DiskInfoCollection); each
        /// partition knows its disk (OwerDisk).
        /// </summary>
        private void OnPartitionsRefreshed()
        {
            var disks = App.DiskInfoCollection.Disks;
            disks.Clear();
            foreach (var diskInfo in _diskInfos)
            {
                foreach (var partition in diskInfo.Partitions)
                {
                    partition.OwerDisk = diskInfo;
                }
                disks.Add(diskInfo);
            }
        }
    }
}
