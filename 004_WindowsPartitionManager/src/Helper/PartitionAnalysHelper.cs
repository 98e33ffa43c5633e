using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Static helpers that turn a partition's cluster areas into map geometry: the map is
    /// MapWidth by MapHeight pixels, an area takes the columns of its clusters and is filled to the
    /// height of its share of used clusters.
    /// </summary>
    public static class PartitionAnalysHelper
    {
        public const double MapWidth = 1000;
        public const double MapHeight = 40;

        /// <summary>
        /// One path an area kind, tagged with the kind's name in lower case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ObservableCollection<Path> StreamGeometryDraw(List<ClusterAreaInfo> clusterAreaInfos)
        {
            var paths = new ObservableCollection<Path>();
            foreach (var kind in CalcDrawPoints(clusterAreaInfos))
            {
                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    for (int i = 0; i + 1 < kind.Value.Count; i += 2)
                    {
                        Point topLeft = kind.Value[i], bottomRight = kind.Value[i + 1];
                        context.BeginFigure(topLeft, true, true);
                        context.LineTo(new Point(bottomRight.X, topLeft.Y), true, false);
                        context.LineTo(bottomRight, true, false);
                        context.LineTo(new Point(topLeft.X, bottomRight.Y), true, false);
                    }
                }
                geometry.Freeze();
                paths.Add(new Path
                {
                    Data = geometry,
                    Tag = kind.Key.ToString().ToLowerInvariant(),
                    Fill = (Brush)new BrushConverter().ConvertFromString(kind.Key == InfoType.Normal ? "#FF282e3f" : kind.Key == InfoType.Reserve ? "#FF565864" : "#FFF2A8F2"),
                    Stroke = (Brush)new BrushConverter().ConvertFromString("#FF565864")
                });
            }
            return paths;
        }

        /// <summary>
        /// The top-left and bottom-right corner of each area's rectangle, grouped by area kind;
        /// each area also keeps its corners as StartIndex and EndIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<InfoType, List<Point>> CalcDrawPoints(List<ClusterAreaInfo> clusterAreaInfos)
        {
            var points = new Dictionary<InfoType, List<Point>>();
            double end = clusterAreaInfos.Count == 0 ? 0 : clusterAreaInfos.Max(e => e.Start + e.Count_total);
            foreach (var area in clusterAreaInfos)
            {
                double used = area.Count_total > 0 ? Math.Min(1.0, (double)area.count_used / area.Count_total) : 0;
                var topLeft = new Point(end > 0 ? area.Start / end * MapWidth : 0, MapHeight - used * MapHeight);
                var bottomRight = new Point(end > 0 ? (area.Start + area.Count_total) / end * MapWidth : 0, MapHeight);
                area.StartIndex = new System.Drawing.PointF((float)topLeft.X, (float)topLeft.Y);
                area.EndIndex = new System.Drawing.PointF((float)bottomRight.X, (float)bottomRight.Y);
                if (!points.TryGetValue(area.Info_type, out var corners))
                {
                    points[area.Info_type] = corners = new List<Point>();
                }
                corners.Add(topLeft);
                corners.Add(bottomRight);
            }
            return points;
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

        /// <summary>
        /// Raw bytes of the partition's clusters as the helper read them, in cluster order.
        /// </summary>
        public List<byte[]> SampleClusterData { get; set; }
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

        /// <summary>
        /// Top-left corner of the area on the drawn map, in map pixels.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.Drawing.PointF StartIndex { get; set; }

        /// <summary>
        /// Bottom-right corner of the area on the drawn map, in map pixels.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public System.Drawing.PointF EndIndex { get; set; }
    }
}
