/*
 * A WPF element that draws a disk's partitions as a horizontal row of rounded, labelled blocks
 * over a rounded background track, painting everything directly in OnRender instead of using child
 * controls. Every dependency property is registered with AffectsRender, and OnPartitionsChanged
 * also hooks the collection's CollectionChanged event, so any setting change or any item add or
 * remove invalidates the visual and reruns OnRender. OnRender turns ScanOffset into a starting x
 * position and asks GetPartitionSegments for each block's position, width and label. It then draws
 * the fills, the labels and the boundary separators. Block widths are proportional to each
 * partition's size relative to DiskTotalSize, or equal when no total size is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// 分区扫描进度条控件（自定义绘制）
    /// 显示分区的扫描进度，支持不同分区类型的不同颜色
    /// </summary>
    public class PartitionScanProgressBar : FrameworkElement
    {
        #region 依赖属性

        /// <summary>
        /// 分区信息集合
        /// </summary>
        public static readonly DependencyProperty PartitionsProperty =
            DependencyProperty.Register(
                nameof(Partitions),
                typeof(IEnumerable<PartitionInfo>),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnPartitionsChanged));

        /// <summary>
        /// 磁盘总大小（字节）
        /// </summary>
        public static readonly DependencyProperty DiskTotalSizeProperty =
            DependencyProperty.Register(
                nameof(DiskTotalSize),
                typeof(long),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 扫描偏移量（字节）- 用于多盘显示时的偏移
        /// </summary>
        public static readonly DependencyProperty ScanOffsetProperty =
            DependencyProperty.Register(
                nameof(ScanOffset),
                typeof(long),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 最小分区段宽度
        /// </summary>
        public static readonly DependencyProperty MinSegmentWidthProperty =
            DependencyProperty.Register(
                nameof(MinSegmentWidth),
                typeof(double),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(30.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 圆角半径
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(
                nameof(CornerRadius),
                typeof(double),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(20.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 分区分隔线厚度
        /// </summary>
        public static readonly DependencyProperty SeparatorThicknessProperty =
            DependencyProperty.Register(
                nameof(SeparatorThickness),
                typeof(double),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 扫描进度画刷
        /// </summary>
        public static readonly DependencyProperty ProgressBrushProperty =
            DependencyProperty.Register(
                nameof(ProgressBrush),
                typeof(Brush),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(36, 186, 255)), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 进度条背景轨道画刷
        /// </summary>
        public static readonly DependencyProperty TrackBrushProperty =
            DependencyProperty.Register(
                nameof(TrackBrush),
                typeof(Brush),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(245, 246, 250)), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 分隔线画刷
        /// </summary>
        public static readonly DependencyProperty SeparatorBrushProperty =
            DependencyProperty.Register(
                nameof(SeparatorBrush),
                typeof(Brush),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(51, 0, 0, 0)), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 文字画刷
        /// </summary>
        public static readonly DependencyProperty LabelBrushProperty =
            DependencyProperty.Register(
                nameof(LabelBrush),
                typeof(Brush),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(34, 34, 34)), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// 文字大小
        /// </summary>
        public static readonly DependencyProperty LabelFontSizeProperty =
            DependencyProperty.Register(
                nameof(LabelFontSize),
                typeof(double),
                typeof(PartitionScanProgressBar),
                new FrameworkPropertyMetadata(12.0, FrameworkPropertyMetadataOptions.AffectsRender));

        #endregion

        #region 属性

        /// <summary>
        /// OnRender enumerates this sequence more than once per pass (Any, Min and ToList), so a
        /// lazily produced sequence is evaluated again each time.
        /// </summary>
        public IEnumerable<PartitionInfo> Partitions
        {
            get => (IEnumerable<PartitionInfo>)GetValue(PartitionsProperty);
            set => SetValue(PartitionsProperty, value);
        }

        /// <summary>
        /// When this is 0 or negative, blocks are sized equally and ScanOffset has no effect;
        /// otherwise it is the denominator for both the block widths and the scan offset position.
        /// </summary>
        public long DiskTotalSize
        {
            get => (long)GetValue(DiskTotalSizeProperty);
            set => SetValue(DiskTotalSizeProperty, value);
        }

        /// <summary>
        /// Converted to pixels relative to the smallest Disk_offset among the partitions; only
        /// positive values can shift the blocks to the right.
        /// </summary>
        public long ScanOffset
        {
            get => (long)GetValue(ScanOffsetProperty);
            set => SetValue(ScanOffsetProperty, value);
        }

        /// <summary>
        /// Lower bound applied to each proportional block width before any overlap adjustment; it
        /// is not applied in the equal-width case.
        /// </summary>
        public double MinSegmentWidth
        {
            get => (double)GetValue(MinSegmentWidthProperty);
            set => SetValue(MinSegmentWidthProperty, value);
        }

        /// <summary>
        /// Used as both the x and y radius for the track, every block and every separator
        /// rectangle.
        /// </summary>
        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Serves three roles: the pen thickness of each block outline, the width of each separator
        /// strip, and the gap added between consecutive blocks.
        /// </summary>
        public double SeparatorThickness
        {
            get => (double)GetValue(SeparatorThicknessProperty);
            set => SetValue(SeparatorThicknessProperty, value);
        }

        public Brush ProgressBrush
        {
            get => (Brush)GetValue(ProgressBrushProperty);
            set => SetValue(ProgressBrushProperty, value);
        }

        public Brush TrackBrush
        {
            get => (Brush)GetValue(TrackBrushProperty);
            set => SetValue(TrackBrushProperty, value);
        }

        public Brush SeparatorBrush
        {
            get => (Brush)GetValue(SeparatorBrushProperty);
            set => SetValue(SeparatorBrushProperty, value);
        }

        public Brush LabelBrush
        {
            get => (Brush)GetValue(LabelBrushProperty);
            set => SetValue(LabelBrushProperty, value);
        }

        public double LabelFontSize
        {
            get => (double)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// Moving the CollectionChanged handler from the old collection to the new one stops
        /// redraws from a collection no longer shown and lets adds and removes in the new one
        /// trigger a redraw; collections without that interface redraw only when the property
        /// itself is replaced.
        /// </summary>
        private static void OnPartitionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PartitionScanProgressBar progressBar)
            {
                if (e.OldValue is INotifyCollectionChanged oldCollection)
                {
                    oldCollection.CollectionChanged -= progressBar.OnPartitionPropertyChanged;
                }

                if (e.NewValue is INotifyCollectionChanged newCollection)
                {
                    newCollection.CollectionChanged += progressBar.OnPartitionPropertyChanged;
                }

                progressBar.InvalidateVisual();
            }
        }

        /// <summary>
        /// Attached only to CollectionChanged, so edits to a PartitionInfo's own values do not
        /// reach here; any collection change simply schedules a full redraw.
        /// </summary>
        private void OnPartitionPropertyChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        #endregion

        protected override void OnRender(DrawingContext drawingContext)
        {
            // With no partitions nothing is drawn at all, not even the track.
            if (Partitions is null || !Partitions.Any())
            {
                return;
            }

            // 绘制背景轨道
            var trackRect = new Rect(0, 0, ActualWidth, ActualHeight);
            drawingContext.DrawRoundedRectangle(TrackBrush, null, trackRect, CornerRadius, CornerRadius);

            // 计算扫描偏移位置（用于多盘显示）
            double scanX = 0;
            // Example: ScanOffset 600, smallest Disk_offset 100, DiskTotalSize 1000 and
            // ActualWidth 400 give (600 − 100) / 1000 × 400 = 200, so the first block starts at x
            // = 200; a ScanOffset below the smallest offset is clamped to 0.
            if (DiskTotalSize > 0 && ScanOffset > 0 && Partitions != null)
            {
                // 找到第一个分区的起始偏移（通过最小的偏移量计算）
                long minPartitionStart = Partitions.Min(p => p.Disk_offset);
                scanX = Math.Max(0, (double)(ScanOffset - minPartitionStart) / DiskTotalSize * ActualWidth);
            }

            // 绘制分区片段
            var partitions = Partitions.ToList();
            // scanX is passed by value, so the layout method advances its own copy while the local
            // here stays at the starting position.
            var segments = GetPartitionSegments(partitions, scanX);

            foreach (var segment in segments)
            {
                // 绘制分区背景（使用进度条颜色）
                var partitionRect = new Rect(segment.X, 0, segment.Width, ActualHeight);
                // Each block is filled with the same ProgressBrush and outlined with a pen of
                // SeparatorBrush; a new Pen is created for each block on every render.
                drawingContext.DrawRoundedRectangle(ProgressBrush, 
                    new Pen(SeparatorBrush, SeparatorThickness), 
                    partitionRect, CornerRadius, CornerRadius);

                // 绘制分区名称（如果宽度足够）
                if (segment.Width > 40)
                {
                    // The 40-pixel threshold keeps MaxTextWidth (block width minus 8, leaving 4
                    // pixels on each side) above 32, so narrow blocks get no label; labels longer
                    // than that width are cut with an ellipsis.
                    var text = new FormattedText(
                        segment.Label,
                        System.Globalization.CultureInfo.CurrentUICulture,
                        FlowDirection.LeftToRight,
                        new Typeface(new FontFamily("Segoe UI"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                        LabelFontSize,
                        LabelBrush)
                    {
                        TextAlignment = TextAlignment.Center,
                        Trimming = TextTrimming.CharacterEllipsis,
                        MaxTextWidth = segment.Width - 8,
                        MaxTextHeight = ActualHeight
                    };

                    // The origin is set from the block's horizontal centre and the measured text
                    // size, which also places the label at mid-height.
                    drawingContext.DrawText(text, new Point(segment.X + segment.Width / 2 - text.Width / 2, ActualHeight / 2 - text.Height / 2));
                }

                // 绘制分隔线
                if (segment.X > 0)
                {
                    // The strip is centred on the block's left edge, half a thickness on each
                    // side; a block at x = 0 gets none, so the track's rounded left end stays
                    // clear.
                    var separatorRect = new Rect(segment.X - SeparatorThickness / 2, 0, SeparatorThickness, ActualHeight);
                    drawingContext.DrawRoundedRectangle(SeparatorBrush, null, separatorRect, CornerRadius, CornerRadius);
                }
            }
        }

        /// <summary>
        /// 获取分区片段列表（带最小宽度约束）
        /// </summary>
        private List<PartitionSegment> GetPartitionSegments(List<PartitionInfo> partitions, double scanX)
        {
            var segments = new List<PartitionSegment>();
            
            // With no usable total size, blocks share ActualWidth equally with no gaps and ignore
            // scanX: four partitions on a 400-pixel control give 100-pixel blocks at 0, 100, 200
            // and 300, labelled by position starting from 1.
            if (DiskTotalSize <= 0)
            {
                // 平均分配
                int count = partitions.Count;
                if (count > 0)
                {
                    double width = ActualWidth / count;
                    for (int i = 0; i < count; i++)
                    {
                        segments.Add(new PartitionSegment(width * i, width, $"分区 {i + 1}"));
                    }
                }
                return segments;
            }

            // 按实际大小比例计算宽度
            double totalWidth = ActualWidth;
            // usedWidth sums block widths only, leaving out the separator gaps and the starting
            // scanX, and is used by the clamp applied after an overlap adjustment.
            double usedWidth = 0;
            foreach (var partition in partitions)
            {
                // Example: ActualWidth 400, DiskTotalSize 1000 and Total_size 50 give 0.05 × 400 =
                // 20, which is raised to the default MinSegmentWidth of 30. No other block is
                // shrunk to make room, so enough raised blocks can extend past ActualWidth.
                double ratio = (double)partition.Total_size / DiskTotalSize;
                double width = ratio * totalWidth;
                
                // 应用最小宽度约束
                if (width < MinSegmentWidth)
                {
                    width = MinSegmentWidth;
                }

                // 检查重叠并调整
                bool adjusted = false;
                foreach (var existing in segments)
                {
                    // An existing segment overlaps when its right edge lies past the new segment's
                    // start. On the first hit the width grows to at least that segment's width
                    // plus 5, and the loop stops at the first match.
                    if (existing.X + existing.Width > scanX)
                    {
                        width = Math.Max(width, existing.Width + 5);
                        adjusted = true;
                        break;
                    }
                }

                // After an adjustment the width is capped at the space left (totalWidth −
                // usedWidth − 4) and floored at 0; for example, 400 wide with 350 already used
                // caps it at 46.
                if (adjusted)
                {
                    // 重新计算宽度
                    width = Math.Max(0, Math.Min(width, totalWidth - usedWidth - 4));
                }

                // The segments are laid out in the order the partitions are enumerated, not sorted
                // by Disk_offset.
                segments.Add(new PartitionSegment(scanX, width, GetPartitionLabel(partition)));

                // The next block starts one SeparatorThickness after this one ends: with the
                // default thickness of 1, a 30-pixel block at 0 puts the next block at 31.
                usedWidth += width;
                scanX += width + SeparatorThickness;
            }

            return segments;
        }

        /// <summary>
        /// 获取分区标签
        /// </summary>
        private static string GetPartitionLabel(PartitionInfo partition)
        {
            // A non-blank Name is used as is; otherwise the label is the Index text, or a fixed
            // word when that text is blank, followed by a space and System_type.
            if (!string.IsNullOrWhiteSpace(partition.Name))
            {
                return partition.Name;
            }

            var numberText = string.IsNullOrWhiteSpace(partition.Index.ToString())
                ? "分区"
                : partition.Index.ToString();

            return $"{numberText} {partition.System_type}";
        }

        /// <summary>
        /// 获取圆角几何
        /// </summary>
        private Geometry GetRoundedRectGeometry(Rect rect, double cornerRadius)
        {
            // A zero radius yields a plain rectangle. Any other value builds a closed outline
            // clockwise from just right of the top-left corner, alternating straight edges with
            // quarter arcs of radius r at each corner.
            if (cornerRadius == 0)
            {
                return new RectangleGeometry(rect);
            }

            double r = cornerRadius;
            var geo = new PathGeometry();
            var fig = new PathFigure { StartPoint = new Point(rect.Left + r, rect.Top) };

            fig.Segments.Add(new LineSegment(new Point(rect.Right - r, rect.Top), true));
            fig.Segments.Add(new ArcSegment(new Point(rect.Right, rect.Top + r),
                new Size(r, r), 0, false, SweepDirection.Clockwise, true));

            fig.Segments.Add(new LineSegment(new Point(rect.Right, rect.Bottom - r), true));
            fig.Segments.Add(new ArcSegment(new Point(rect.Right - r, rect.Bottom),
                new Size(r, r), 0, false, SweepDirection.Clockwise, true));

            fig.Segments.Add(new LineSegment(new Point(rect.Left + r, rect.Bottom), true));
            fig.Segments.Add(new ArcSegment(new Point(rect.Left, rect.Bottom - r),
                new Size(r, r), 0, false, SweepDirection.Clockwise, true));

            fig.Segments.Add(new LineSegment(new Point(rect.Left, rect.Top + r), true));
            fig.Segments.Add(new ArcSegment(new Point(rect.Left + r, rect.Top),
                new Size(r, r), 0, false, SweepDirection.Clockwise, true));

            geo.Figures.Add(fig);
            return geo;
        }

        /// <summary>
        /// 分区段数据
        /// </summary>
        private sealed class PartitionSegment
        {
            /// <summary>
            /// Holds one block's left x, its width in pixels and the text drawn on it, as produced
            /// by GetPartitionSegments and read by OnRender; only Width can be changed after
            /// construction.
            /// </summary>
            public PartitionSegment(double x, double width, string label)
            {
                X = x;
                Width = width;
                Label = label;
            }

            public double X { get; }
            public double Width { get; set; }
            public string Label { get; }
        }
    }
}
