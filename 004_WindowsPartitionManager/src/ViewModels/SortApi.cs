using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Keeps the queue of operations waiting to be applied in order.
    /// </summary>
    public static class SortApi
    {
        /// <summary>
        /// The operations left for the next start.
        /// </summary>
        public static string StoreFile => Path.Combine(AppContext.BaseDirectory, "PendingPartitionOperations.json");

        /// <summary>
        /// Takes the operations out of the queue; removed hears of each.
        /// </summary>
        public static void RemovePondingOperate(List<PartitionOperation> operations, Action<PartitionOperation> removed)
        {
            foreach (PartitionOperation operation in operations)
            {
                GlobalVariable.RemoveApplyPartitionOperate(operation);
                removed?.Invoke(operation);
            }
        }

        /// <summary>
        /// Stores the queued operations that match, so they are finished at the next start; false when
        /// none matches.
        /// </summary>
        public static bool CompleteStoreCurrentApplyPartitionOperateDate(Func<PartitionOperation, bool> match)
        {
            var stored = GlobalVariable.ApplyPartitionOperateData.Where(match)
                .Select(op => new { op.PartitionID, op.IndexID, op.Type, op.TotalSize, op.RelatedGuid, op.OperationDisplayDetailInfo })
                .ToList();
            if (stored.Count == 0)
            {
                return false;
            }
            File.WriteAllText(StoreFile, JsonConvert.SerializeObject(stored));
            return true;
        }
    }
}
