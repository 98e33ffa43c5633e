using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    public partial class DiskPartAnalysDialogVM
    {
        /// <summary>
        /// The partition the dialog was opened for.
        /// </summary>
        public PartitionInfo PartitionInfo { get; set; }

        /// <summary>
        /// The disk map shows the whole selected disk.
        /// </summary>
        public bool GlobalBehaviorDisk { get; set; }

        /// <summary>
        /// The disk map shows one partition of the selected disk.
        /// </summary>
        public bool GlobalBehaviorPart { get; set; }

        /// <summary>
        /// Number of partitions in the listed disks.
        /// </summary>
        public int TotalPartitionCount => DiskInfoCollection?.Sum(e => e.Partitions.Count) ?? 0;

        /// <summary>
        /// Finds the partition among the disks by its disk number and drive letter and gives it the
        /// analysis the copy carries; null when no disk has it.
        /// </summary>
        private PartitionInfo FindPartitionInAllDisk(IEnumerable<DiskInfo> disks, PartitionInfo partition)
        {
            var found = disks.Where(e => e.Index == partition.OwerDisk?.Index)
                .SelectMany(e => e.Partitions)
                .FirstOrDefault(e => e.Mount_point == partition.Mount_point && e.System_type == partition.System_type);
            if (found != null)
            {
                found.Analysis = partition.Analysis;
            }
            return found;
        }

        /// <summary>
        /// Has the partition helper analyse the cluster use of the selected partition and draws the
        /// result as the disk map, one area a column of the map.
        /// </summary>
        private void OnExcuteCheckDiskOrPartition()
        {
            if (SelectPartition == null)
            {
                CheckDiskOrPartition(SelectPartition);
                return;
            }

            var result = NamedPipeClient.Instance.PartitionAnalys(new PartitionAnalysMsg
            {
                Volume_id = SelectPartition.Device_id,
                Block_count = (long)PartitionAnalysHelper.MapWidth,
                filesystem_type = SelectPartition.System_type
            });
            if (result.Error_code != ErrorCode.None)
            {
                _logger.Error($"PartitionAnalys {SelectPartition.Device_id} errcode:{result.Error_code} errinfo:{result.Message}");
                return;
            }
            // A partition too small to give any area cannot be drawn.
            if (result.Data?.Data_info == null || result.Data.Data_info.Count == 0)
            {
                IsSmallPart(SelectPartition);
                return;
            }

            SelectPartition.Analysis = result.Data;
            AnalysSelectDisk = SelectPartition.OwerDisk;
            TotalClusters = result.Data.Total_clusters;
            UsedClusters = result.Data.Used_clusters;
            PathCollection = PartitionAnalysHelper.StreamGeometryDraw(result.Data.Data_info);
            _DictionaryArea = result.Data.Data_info.Select((area, index) => new { area, index }).ToDictionary(e => e.index, e => e.area);
            IsOpen = true;
            RaisePropertyChanged(string.Empty);
        }
    }
}
