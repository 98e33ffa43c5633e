using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Shapes;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Static helpers that turn a partition's cluster areas into map geometry; both methods
    /// currently return null for any input, so callers must handle a null result.
    /// </summary>
    public static class PartitionAnalysHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObservableCollection<Path> StreamGeometryDraw(List<ClusterAreaInfo> clusterAreaInfos)
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<InfoType, List<Point>> CalcDrawPoints(List<ClusterAreaInfo> clusterAreaInfos)
        {
            return null;
        }
    }
    /// <summary>
    /// Whole-partition summary: Used_clusters is expected not to exceed Total_clusters, and
    /// Data_info stays null until assigned.
    /// </summary>
    public class ClusterAreaInfoCollection
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClusterAreaInfoCollection()
        {
        }

        public long Total_clusters { get; set; }
        public long Used_clusters { get; set; }

        public List<ClusterAreaInfo> Data_info { get; set; }
    }
    public class ClusterAreaInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClusterAreaInfo()
        {
        }

        /// <summary>
        /// Start and Count_total are in clusters; count_used should fall between zero and
        /// Count_total.
        /// </summary>
        public long Start { get; set; }
        public long Count_total { get; set; }
        public long count_used { get; set; }

        public DataType Data_type { get; set; }
        public InfoType Info_type { get; set; }
    }
}
