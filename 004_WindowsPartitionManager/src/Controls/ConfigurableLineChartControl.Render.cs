using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// The render half: ranges, overlays and drawing. With segments (SegmentDefinitions or the
    /// points' SegmentKey) the plot is split into equal slots, one a segment, and a point sits in
    /// its slot by SegmentProgress (or by its X within the segment); without segments X maps
    /// linearly.
    /// </summary>
    public sealed partial class ConfigurableLineChartControl
    {
        private static readonly Regex PlaceholderRegex = new Regex(@"\{(\w+)(?::([^}]+))?\}", RegexOptions.Compiled);

        /// <summary>
        /// The X range of each segment's points, filled by BuildCategoryLayout.
        /// </summary>
        private readonly Dictionary<string, XRange> _segmentXRanges = new Dictionary<string, XRange>(StringComparer.OrdinalIgnoreCase);

        private void RebindObservedObjects()
        {
            foreach (var collection in _subscribedCollections)
            {
                collection.CollectionChanged -= OnObservedCollectionChanged;
            }
            foreach (var notifier in _subscribedAxes)
            {
                notifier.PropertyChanged -= OnObservedPropertyChanged;
            }
            _subscribedCollections.Clear();
            _subscribedAxes.Clear();

            var observed = new List<object> { XAxis, LeftAxis, RightAxis, PopupSettings, PrimaryDerivedOverlaySettings, SecondaryDerivedOverlaySettings, Series, GuideLines, RangeBands, SegmentDefinitions, XAxisLabels };
            observed.AddRange(GetSeriesSnapshot().SelectMany(item => new object[] { item, item.Points }));
            observed.AddRange(GuideLines ?? Enumerable.Empty<ConfigurableChartGuideLine>());
            observed.AddRange(RangeBands ?? Enumerable.Empty<ConfigurableChartRangeBand>());
            observed.AddRange(SegmentDefinitions ?? Enumerable.Empty<ConfigurableChartSegmentDefinition>());
            foreach (var item in observed)
            {
                if (item is INotifyCollectionChanged collection)
                {
                    collection.CollectionChanged += OnObservedCollectionChanged;
                    _subscribedCollections.Add(collection);
                }
                else if (item is INotifyPropertyChanged notifier)
                {
                    notifier.PropertyChanged += OnObservedPropertyChanged;
                    _subscribedAxes.Add(notifier);
                }
            }
        }

        private void OnObservedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added items must be watched too.
            RebindObservedObjects();
            _overlayCache.Clear();
            InvalidateVisual();
        }

        private void OnObservedPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Points" || e.PropertyName == "Ticks")
            {
                RebindObservedObjects();
            }
            _overlayCache.Clear();
            InvalidateVisual();
        }

        /// <summary>
        /// The visible guide lines and bands, followed by the average, abnormal and reference
        /// overlays worked out per visible segment.
        /// </summary>
        private VisibleOverlays BuildVisibleOverlays(List<ConfigurableChartSeries> series)
        {
            var overlays = new VisibleOverlays();
            overlays.GuideLines.AddRange((GuideLines ?? Enumerable.Empty<ConfigurableChartGuideLine>()).Where(e => e != null && e.IsVisible));
            overlays.RangeBands.AddRange((RangeBands ?? Enumerable.Empty<ConfigurableChartRangeBand>()).Where(e => e != null && e.IsVisible));

            var segments = GetVisibleSegments().ToList();
            var lookup = segments.Count > 0 ? GroupPointsBySeriesKey(series.Where(e => e.IsVisible)) : null;
            foreach (var segment in segments)
            {
                var overlay = GetOverlay(segment, lookup);
                AddDerivedOverlays(overlays, PrimaryDerivedOverlaySettings, segment.Key, overlay);
                AddDerivedOverlays(overlays, SecondaryDerivedOverlaySettings, segment.Key, overlay);
            }
            return overlays;
        }

        private IEnumerable<ConfigurableChartSegmentDefinition> GetVisibleSegments()
        {
            return (SegmentDefinitions ?? Enumerable.Empty<ConfigurableChartSegmentDefinition>()).Where(e => e != null && e.IsVisible);
        }

        /// <summary>
        /// A segment's overlay values: those its definition gives, else the average of the raw
        /// points in it; kept until an input changes.
        /// </summary>
        private CachedOverlay GetOverlay(ConfigurableChartSegmentDefinition segment, Dictionary<string, List<ConfigurableChartPoint>> lookup)
        {
            var key = segment.Key ?? string.Empty;
            if (_overlayCache.TryGetValue(key, out var cached))
            {
                return cached;
            }
            var points = lookup.Values.SelectMany(e => e).Where(e => string.Equals(e.SegmentKey ?? string.Empty, key, StringComparison.OrdinalIgnoreCase)).ToList();
            var primary = SelectAxisValues(points, true).ToList();
            var secondary = SelectAxisValues(points, false).ToList();
            cached = new CachedOverlay
            {
                PrimaryAverageValue = segment.AverageValue ?? (primary.Count > 0 ? primary.Average() : null),
                PrimaryAbnormalValue = segment.AbnormalValue,
                PrimaryReferenceMinimum = segment.ReferenceMinimum,
                PrimaryReferenceMaximum = segment.ReferenceMaximum,
                SecondaryAverageValue = segment.SecondaryAverageValue ?? (secondary.Count > 0 ? secondary.Average() : null),
                SecondaryAbnormalValue = segment.SecondaryAbnormalValue,
                SecondaryReferenceMinimum = segment.SecondaryReferenceMinimum,
                SecondaryReferenceMaximum = segment.SecondaryReferenceMaximum,
            };
            _overlayCache[key] = cached;
            return cached;
        }

        /// <summary>
        /// Settings that use the secondary values draw them against the right axis.
        /// </summary>
        private static void AddDerivedOverlays(VisibleOverlays overlays, ConfigurableChartDerivedOverlaySettings settings, string segmentKey, CachedOverlay overlay)
        {
            if (settings == null || !settings.IsEnabled)
            {
                return;
            }
            var secondary = settings.UseSecondaryValues;
            var average = secondary ? overlay.SecondaryAverageValue : overlay.PrimaryAverageValue;
            var abnormal = secondary ? overlay.SecondaryAbnormalValue : overlay.PrimaryAbnormalValue;
            var minimum = secondary ? overlay.SecondaryReferenceMinimum : overlay.PrimaryReferenceMinimum;
            var maximum = secondary ? overlay.SecondaryReferenceMaximum : overlay.PrimaryReferenceMaximum;
            if (settings.ShowAverageLine && average.HasValue)
            {
                overlays.GuideLines.Add(new ConfigurableChartGuideLine { SegmentKey = segmentKey, Value = average.Value, Stroke = settings.AverageStroke, Thickness = settings.AverageThickness, DashArray = settings.AverageDashArray, Text = FormatValue(settings.AverageLabelTemplate, average.Value), LabelAlignment = settings.AverageLabelAlignment, UseSecondaryAxis = secondary });
            }
            if (settings.ShowAbnormalLine && abnormal.HasValue)
            {
                overlays.GuideLines.Add(new ConfigurableChartGuideLine { SegmentKey = segmentKey, Value = abnormal.Value, Stroke = settings.AbnormalStroke, Thickness = settings.AbnormalThickness, DashArray = settings.AbnormalDashArray, Text = FormatValue(settings.AbnormalLabelTemplate, abnormal.Value), LabelAlignment = settings.AbnormalLabelAlignment, UseSecondaryAxis = secondary });
            }
            if (settings.ShowReferenceRange && minimum.HasValue && maximum.HasValue)
            {
                overlays.RangeBands.Add(new ConfigurableChartRangeBand { SegmentKey = segmentKey, Minimum = minimum.Value, Maximum = maximum.Value, Fill = settings.ReferenceRangeFill, UseSecondaryAxis = secondary });
            }
        }

        private static string FormatValue(string template, double value)
        {
            return string.IsNullOrEmpty(template) ? null : string.Format(CultureInfo.CurrentCulture, template, value);
        }

        /// <summary>
        /// The segments in order: the visible definitions, else the points' segment keys as they
        /// first appear.
        /// </summary>
        private CategoryLayout BuildCategoryLayout(List<ConfigurableChartSeries> series, VisibleOverlays overlays)
        {
            var points = series.Where(e => e.IsVisible).SelectMany(e => e.Points ?? Enumerable.Empty<ConfigurableChartPoint>()).Where(e => e != null).ToList();
            var categories = GetVisibleSegments().Select(e => new CategoryItem { Key = e.Key, Label = e.Label }).ToList();
            if (categories.Count == 0)
            {
                categories = points.Where(e => !string.IsNullOrEmpty(e.SegmentKey))
                    .GroupBy(e => e.SegmentKey, StringComparer.OrdinalIgnoreCase)
                    .Select(e => new CategoryItem { Key = e.Key, Label = e.First().SegmentLabel ?? e.Key })
                    .ToList();
            }

            _segmentXRanges.Clear();
            foreach (var group in points.Where(e => e.SegmentKey != null && double.IsFinite(e.X)).GroupBy(e => e.SegmentKey, StringComparer.OrdinalIgnoreCase))
            {
                _segmentXRanges[group.Key] = new XRange(group.Min(e => e.X), group.Max(e => e.X));
            }
            return new CategoryLayout { Categories = categories };
        }

        /// <summary>
        /// The X values of the visible points and of the overlays' set start and end; 0 to 1 when
        /// there are none.
        /// </summary>
        private XRange ResolveXRange(List<ConfigurableChartSeries> series, VisibleOverlays overlays)
        {
            var values = series.Where(e => e.IsVisible)
                .SelectMany(e => e.Points ?? Enumerable.Empty<ConfigurableChartPoint>())
                .Where(e => e != null).Select(e => e.X)
                .Concat(overlays.GuideLines.SelectMany(e => new[] { e.StartX, e.EndX }).Where(e => e.HasValue).Select(e => e.Value))
                .Concat(overlays.RangeBands.SelectMany(e => new[] { e.StartX, e.EndX }).Where(e => e.HasValue).Select(e => e.Value))
                .Where(double.IsFinite)
                .ToList();
            return values.Count == 0 ? new XRange(0d, 1d) : new XRange(values.Min(), values.Max());
        }

        private AxisRange ResolveXAxisRange(ConfigurableChartAxis axis, XRange xRange)
        {
            return CreateAxisRange(axis, axis?.Minimum ?? xRange.Minimum, axis?.Maximum ?? xRange.Maximum, true);
        }

        /// <summary>
        /// The left axis covers the series on it, the right axis the secondary-axis series and the
        /// points' secondary values, each with its overlays; from zero unless values go below, to
        /// the set bounds where given. The right axis is off while nothing is drawn against it.
        /// </summary>
        private AxisRange ResolveAxisRange(ConfigurableChartAxis axis, List<ConfigurableChartSeries> series, VisibleOverlays overlays, bool right)
        {
            var visible = series.Where(e => e.IsVisible).ToList();
            var values = SelectAxisValues(visible.Where(e => e.UseSecondaryAxis == right).SelectMany(e => e.Points ?? Enumerable.Empty<ConfigurableChartPoint>()).Where(e => e != null), true).ToList();
            if (right)
            {
                values.AddRange(SelectAxisValues(visible.SelectMany(e => e.Points ?? Enumerable.Empty<ConfigurableChartPoint>()).Where(e => e != null), false));
            }
            values.AddRange(overlays.GuideLines.Where(e => e.UseSecondaryAxis == right).Select(e => e.Value));
            values.AddRange(overlays.RangeBands.Where(e => e.UseSecondaryAxis == right).SelectMany(e => new[] { e.Minimum, e.Maximum }));
            values = values.Where(double.IsFinite).ToList();

            var minimum = axis?.Minimum ?? (values.Count > 0 ? Math.Min(0d, values.Min()) : 0d);
            var maximum = axis?.Maximum ?? (values.Count > 0 ? values.Max() : 1d);
            if (maximum <= minimum)
            {
                maximum = minimum + 1d;
            }
            return CreateAxisRange(axis, minimum, maximum, !right || values.Count > 0);
        }

        private AxisRange CreateAxisRange(ConfigurableChartAxis axis, double minimum, double maximum, bool hasData)
        {
            var ticks = axis?.Ticks != null && axis.Ticks.Count > 0 ? axis.Ticks.ToList() : BuildAxisTicks(axis, minimum, maximum);
            return new AxisRange
            {
                Axis = axis,
                IsEnabled = axis != null && axis.IsVisible && hasData,
                Minimum = minimum,
                Maximum = maximum,
                Ticks = ticks,
            };
        }

        /// <summary>
        /// Screen X of a point: its place in its segment's slot, or the linear X.
        /// </summary>
        private double MapPointX(ConfigurableChartPoint point, Rect plotRectangle, XRange xRange, CategoryLayout categoryLayout)
        {
            var slot = GetSegmentSlot(point.SegmentKey, plotRectangle, categoryLayout);
            if (!slot.HasValue)
            {
                return MapX(point.X, plotRectangle, xRange);
            }
            var progress = point.SegmentProgress;
            if (!progress.HasValue)
            {
                // Points without a progress spread over the slot by their X in the segment.
                var range = _segmentXRanges.TryGetValue(point.SegmentKey, out var segmentRange) ? segmentRange : new XRange(point.X, point.X);
                progress = range.Maximum > range.Minimum ? (point.X - range.Minimum) / (range.Maximum - range.Minimum) : 0.5d;
            }
            return slot.Value.Left + (ClampRange(progress.Value, 0d, 1d) * slot.Value.Width);
        }

        /// <summary>
        /// The plot slice of a segment: an equal share of the width, in segment order.
        /// </summary>
        private static Rect? GetSegmentSlot(string segmentKey, Rect plotRectangle, CategoryLayout categoryLayout)
        {
            var categories = categoryLayout?.Categories;
            var index = segmentKey == null || categories == null ? -1 : categories.FindIndex(e => string.Equals(e.Key, segmentKey, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                return null;
            }
            var width = plotRectangle.Width / categories.Count;
            return new Rect(plotRectangle.Left + (width * index), plotRectangle.Top, width, plotRectangle.Height);
        }

        /// <summary>
        /// The horizontal extent of an overlay: its StartX/EndX, else its segment's slot (or the
        /// whole plot), narrowed by StartRatio/EndRatio when EndRatio is above StartRatio.
        /// </summary>
        private void GetOverlaySpan(string segmentKey, double? startX, double? endX, double startRatio, double endRatio, Rect plotRectangle, XRange xRange, CategoryLayout categoryLayout, out double left, out double right)
        {
            var slot = GetSegmentSlot(segmentKey, plotRectangle, categoryLayout) ?? plotRectangle;
            left = startX.HasValue ? MapX(startX.Value, plotRectangle, xRange) : slot.Left;
            right = endX.HasValue ? MapX(endX.Value, plotRectangle, xRange) : slot.Right;
            if (endRatio > startRatio)
            {
                var width = right - left;
                right = left + (width * ClampRange(endRatio, 0d, 1d));
                left += width * ClampRange(startRatio, 0d, 1d);
            }
        }

        private void RenderGrid(DrawingContext drawingContext, Rect plotRectangle, XRange xRange, AxisRange xAxisRange, AxisRange leftRange, AxisRange rightRange, CategoryLayout categoryLayout)
        {
            var gridPen = new Pen(GridLineBrush ?? Brushes.LightGray, 1d);
            var yRange = leftRange.IsEnabled ? leftRange : rightRange;
            if (yRange.IsEnabled && yRange.Axis.ShowGridLines)
            {
                foreach (var tick in yRange.Ticks)
                {
                    var y = MapY(tick.Value, plotRectangle, yRange);
                    drawingContext.DrawLine(gridPen, new Point(plotRectangle.Left, y), new Point(plotRectangle.Right, y));
                }
            }
            if (xAxisRange.IsEnabled && xAxisRange.Axis.ShowGridLines)
            {
                var lines = categoryLayout.Categories.Count > 0
                    ? Enumerable.Range(1, Math.Max(categoryLayout.Categories.Count - 1, 0)).Select(e => plotRectangle.Left + (plotRectangle.Width * e / categoryLayout.Categories.Count))
                    : xAxisRange.Ticks.Select(e => MapX(e.Value, plotRectangle, xRange));
                foreach (var x in lines)
                {
                    drawingContext.DrawLine(gridPen, new Point(x, plotRectangle.Top), new Point(x, plotRectangle.Bottom));
                }
            }
            if (xAxisRange.IsEnabled && xAxisRange.Axis.ShowAxisLine)
            {
                drawingContext.DrawLine(new Pen(xAxisRange.Axis.AxisBrush ?? Brushes.Gray, 1d), plotRectangle.BottomLeft, plotRectangle.BottomRight);
            }
            if (leftRange.IsEnabled && leftRange.Axis.ShowAxisLine)
            {
                drawingContext.DrawLine(new Pen(leftRange.Axis.AxisBrush ?? Brushes.Gray, 1d), plotRectangle.TopLeft, plotRectangle.BottomLeft);
            }
            if (rightRange.IsEnabled && rightRange.Axis.ShowAxisLine)
            {
                drawingContext.DrawLine(new Pen(rightRange.Axis.AxisBrush ?? Brushes.Gray, 1d), plotRectangle.TopRight, plotRectangle.BottomRight);
            }
        }

        private void RenderGuideLines(DrawingContext drawingContext, Rect plotRectangle, XRange xRange, AxisRange leftRange, AxisRange rightRange, CategoryLayout categoryLayout, VisibleOverlays visibleOverlays)
        {
            foreach (var line in visibleOverlays.GuideLines)
            {
                var axisRange = line.UseSecondaryAxis && rightRange.IsEnabled ? rightRange : leftRange;
                var y = MapY(line.Value, plotRectangle, axisRange);
                GetOverlaySpan(line.SegmentKey, line.StartX, line.EndX, line.StartRatio, line.EndRatio, plotRectangle, xRange, categoryLayout, out var left, out var right);
                var pen = new Pen(line.Stroke ?? Brushes.Gray, line.Thickness > 0d ? line.Thickness : 1d);
                if (line.DashArray != null && line.DashArray.Count > 0)
                {
                    pen.DashStyle = new DashStyle(line.DashArray, 0d);
                }
                drawingContext.DrawLine(pen, new Point(left, y), new Point(right, y));
                if (string.IsNullOrEmpty(line.Text))
                {
                    continue;
                }
                var text = CreateText(line.Text, line.TextFontSize, line.TextBrush ?? line.Stroke ?? Brushes.Gray);
                var x = line.LabelAlignment == ConfigurableGuideLabelAlignment.Center ? ((left + right) / 2d) - (text.Width / 2d)
                    : line.LabelAlignment == ConfigurableGuideLabelAlignment.End ? right - text.Width - 2d
                    : left + 2d;
                // Bottom puts the label under the line, the others above it.
                var top = line.LabelAlignment == ConfigurableGuideLabelAlignment.Bottom ? y + 1d : y - text.Height - 1d;
                drawingContext.DrawText(text, new Point(x, top));
            }
        }

        private void RenderRangeBands(DrawingContext drawingContext, Rect plotRectangle, XRange xRange, AxisRange leftRange, AxisRange rightRange, CategoryLayout categoryLayout, VisibleOverlays visibleOverlays)
        {
            foreach (var band in visibleOverlays.RangeBands)
            {
                var axisRange = band.UseSecondaryAxis && rightRange.IsEnabled ? rightRange : leftRange;
                GetOverlaySpan(band.SegmentKey, band.StartX, band.EndX, band.StartRatio, band.EndRatio, plotRectangle, xRange, categoryLayout, out var left, out var right);
                var top = MapY(Math.Max(band.Minimum, band.Maximum), plotRectangle, axisRange);
                var bottom = MapY(Math.Min(band.Minimum, band.Maximum), plotRectangle, axisRange);
                drawingContext.DrawRectangle(band.Fill ?? new SolidColorBrush(Color.FromArgb(40, 96, 150, 255)), null, new Rect(new Point(left, top), new Point(right, bottom)));
            }
        }

        /// <summary>
        /// Draws each visible series by X order up to RenderProgress of its points, with markers
        /// where enabled, and collects the points of hoverable series as hover targets.
        /// </summary>
        private void RenderSeries(DrawingContext drawingContext, Rect plotRectangle, XRange xRange, AxisRange leftRange, AxisRange rightRange, List<ConfigurableChartSeries> seriesSnapshot, CategoryLayout categoryLayout, VisibleOverlays visibleOverlays)
        {
            _hoverTargets.Clear();
            var segments = GetVisibleSegments().ToList();
            var lookup = segments.Count > 0 ? GroupPointsBySeriesKey(seriesSnapshot.Where(e => e.IsVisible)) : null;
            foreach (var series in seriesSnapshot.Where(e => e.IsVisible))
            {
                var axisRange = series.UseSecondaryAxis && rightRange.IsEnabled ? rightRange : leftRange;
                var points = (series.Points ?? Enumerable.Empty<ConfigurableChartPoint>())
                    .Where(e => e != null && double.IsFinite(e.Y))
                    .Select(e => new { Point = e, Location = new Point(MapPointX(e, plotRectangle, xRange, categoryLayout), MapY(e.Y, plotRectangle, axisRange)) })
                    .OrderBy(e => e.Location.X)
                    .ToList();
                var count = (int)Math.Ceiling(points.Count * ClampRange(RenderProgress, 0d, 1d));
                points = points.Take(count).ToList();
                if (points.Count == 0)
                {
                    continue;
                }

                var stroke = series.Stroke ?? Brushes.SteelBlue;
                var pen = new Pen(stroke, series.Thickness);
                if (series.StrokeDashArray != null && series.StrokeDashArray.Count > 0)
                {
                    pen.DashStyle = new DashStyle(series.StrokeDashArray, 0d);
                }
                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    context.BeginFigure(points[0].Location, false, false);
                    context.PolyLineTo(points.Skip(1).Select(e => e.Location).ToList(), true, true);
                }
                geometry.Freeze();
                drawingContext.DrawGeometry(null, pen, geometry);

                foreach (var item in points)
                {
                    if (series.ShowMarkers)
                    {
                        var markerPen = new Pen(item.Point.MarkerStroke ?? series.MarkerStroke ?? stroke, series.MarkerStrokeThickness);
                        DrawMarker(drawingContext, item.Point.MarkerShape ?? series.MarkerShape, item.Point.MarkerFill ?? series.MarkerFill ?? stroke, markerPen, item.Location, item.Point.MarkerSize ?? series.MarkerSize);
                    }
                    if (series.EnableHover)
                    {
                        var segment = segments.FirstOrDefault(e => string.Equals(e.Key, item.Point.SegmentKey, StringComparison.OrdinalIgnoreCase));
                        _hoverTargets.Add(new HoverTarget
                        {
                            Series = series,
                            DataPoint = item.Point,
                            Location = item.Location,
                            SegmentDefinition = segment,
                            OverlayValues = segment == null ? null : GetOverlay(segment, lookup),
                        });
                    }
                }
            }
        }

        private static void DrawMarker(DrawingContext drawingContext, ConfigurableChartMarkerShape shape, Brush fill, Pen pen, Point center, double size)
        {
            var half = size / 2d;
            switch (shape)
            {
                case ConfigurableChartMarkerShape.Square:
                    drawingContext.DrawRectangle(fill, pen, new Rect(center.X - half, center.Y - half, size, size));
                    break;
                case ConfigurableChartMarkerShape.Diamond:
                    var diamond = new StreamGeometry();
                    using (var context = diamond.Open())
                    {
                        context.BeginFigure(new Point(center.X, center.Y - half), true, true);
                        context.PolyLineTo(new[] { new Point(center.X + half, center.Y), new Point(center.X, center.Y + half), new Point(center.X - half, center.Y) }, true, true);
                    }
                    diamond.Freeze();
                    drawingContext.DrawGeometry(fill, pen, diamond);
                    break;
                default:
                    drawingContext.DrawEllipse(fill, pen, center, half, half);
                    break;
            }
        }

        private void RenderYAxisLabels(DrawingContext drawingContext, Rect plotRectangle, AxisRange axisRange, bool right)
        {
            if (!axisRange.IsEnabled || !axisRange.Axis.ShowLabels)
            {
                return;
            }
            var axis = axisRange.Axis;
            foreach (var tick in axisRange.Ticks)
            {
                var text = CreateText(FormatTick(axis, tick), axis.LabelFontSize, axis.LabelBrush);
                var x = right ? plotRectangle.Right + 4d : plotRectangle.Left - text.Width - 4d;
                drawingContext.DrawText(text, new Point(x, MapY(tick.Value, plotRectangle, axisRange) - (text.Height / 2d)));
            }
            if (!string.IsNullOrEmpty(axis.Title))
            {
                var title = CreateText(axis.Title, axis.TitleFontSize, axis.LabelBrush);
                var x = right ? plotRectangle.Right - title.Width : plotRectangle.Left;
                drawingContext.DrawText(title, new Point(x, Math.Max(plotRectangle.Top - title.Height - 2d, 0d)));
            }
        }

        /// <summary>
        /// XAxisLabels spread evenly, else one label under each segment's slot, else the ticks.
        /// </summary>
        private void RenderXAxisLabels(DrawingContext drawingContext, Rect plotRectangle, AxisRange xAxisRange, XRange xRange, CategoryLayout categoryLayout)
        {
            if (!xAxisRange.IsEnabled || !xAxisRange.Axis.ShowLabels)
            {
                return;
            }
            var axis = xAxisRange.Axis;
            var given = XAxisLabels?.ToList();
            var labels = given != null && given.Count > 0
                ? given.Select((e, i) => new KeyValuePair<string, double>(e, given.Count == 1 ? plotRectangle.Left + (plotRectangle.Width / 2d) : plotRectangle.Left + (plotRectangle.Width * i / (given.Count - 1))))
                : categoryLayout.Categories.Count > 0
                    ? categoryLayout.Categories.Select(e => new KeyValuePair<string, double>(e.Label ?? e.Key, GetSegmentSlot(e.Key, plotRectangle, categoryLayout).Value.Left + (plotRectangle.Width / categoryLayout.Categories.Count / 2d)))
                    : xAxisRange.Ticks.Select(e => new KeyValuePair<string, double>(FormatTick(axis, e), MapX(e.Value, plotRectangle, xRange)));
            foreach (var label in labels.Where(e => !string.IsNullOrEmpty(e.Key)))
            {
                var text = CreateText(label.Key, axis.LabelFontSize, axis.LabelBrush);
                drawingContext.DrawText(text, new Point(label.Value - (text.Width / 2d), plotRectangle.Bottom + 4d));
            }
        }

        private static string FormatTick(ConfigurableChartAxis axis, ConfigurableChartAxisTick tick)
        {
            return string.IsNullOrEmpty(axis.LabelFormat) ? tick.Label : tick.Value.ToString(axis.LabelFormat, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A marker on the hovered point and, with the popup on, a box beside it: the point's own
        /// title and lines, else the popup templates filled from the point and its segment.
        /// </summary>
        private void RenderTooltip(DrawingContext drawingContext, Rect plotRectangle, HoverTarget hoverTarget)
        {
            if (hoverTarget == null)
            {
                return;
            }
            var stroke = hoverTarget.Series.Stroke ?? Brushes.SteelBlue;
            drawingContext.DrawEllipse(Brushes.White, new Pen(stroke, 2d), hoverTarget.Location, HoverMarkerSize / 2d, HoverMarkerSize / 2d);
            var settings = PopupSettings;
            if (settings == null || !settings.IsEnabled)
            {
                return;
            }

            var point = hoverTarget.DataPoint;
            var title = point.PopupTitle ?? string.Format(CultureInfo.CurrentCulture, settings.TitleTemplate ?? "{0}: {1}", hoverTarget.Series.Title, point.SegmentLabel ?? hoverTarget.SegmentDefinition?.Label ?? point.X.ToString("0.##", CultureInfo.CurrentCulture));
            var lines = point.PopupLines != null && point.PopupLines.Count > 0
                ? point.PopupLines.ToList()
                : (settings.LineTemplates ?? Enumerable.Empty<ConfigurableChartPopupTemplateLine>()).Where(e => e != null).Select(e => FillTemplate(e.Template, GetPopupValues(hoverTarget))).ToList();

            var foreground = settings.Foreground ?? Brushes.Black;
            var texts = new[] { CreateText(title, settings.TitleFontSize, foreground) }.Concat(lines.Select(e => CreateText(e, settings.TextFontSize, foreground))).ToList();
            var width = texts.Max(e => e.Width) + settings.Padding.Left + settings.Padding.Right;
            var height = texts.Sum(e => e.Height) + settings.Padding.Top + settings.Padding.Bottom;
            // The box goes right of and above the point, flipped where it would leave the control.
            var left = hoverTarget.Location.X + 12d + width > ActualWidth ? hoverTarget.Location.X - 12d - width : hoverTarget.Location.X + 12d;
            var top = ClampRange(hoverTarget.Location.Y - height - 12d, 0d, Math.Max(ActualHeight - height, 0d));
            drawingContext.DrawRoundedRectangle(settings.Background ?? Brushes.White, new Pen(settings.BorderBrush ?? Brushes.LightGray, 1d), new Rect(left, top, width, height), settings.CornerRadius, settings.CornerRadius);
            var y = top + settings.Padding.Top;
            foreach (var text in texts)
            {
                drawingContext.DrawText(text, new Point(left + settings.Padding.Left, y));
                y += text.Height;
            }
        }

        /// <summary>
        /// Raw is the point's value; Nominal the segment's centre (its average or reference
        /// midpoint, else the median of the series in the segment); DeviationPercent how far Raw
        /// lies from Nominal; VariationPercent the coefficient of variation of the series in the
        /// segment.
        /// </summary>
        private Dictionary<string, double> GetPopupValues(HoverTarget hoverTarget)
        {
            var point = hoverTarget.DataPoint;
            var secondary = hoverTarget.Series.UseSecondaryAxis;
            var overlay = hoverTarget.OverlayValues ?? new CachedOverlay();
            var segmentPoints = hoverTarget.Series.Points
                .Where(e => e != null && string.Equals(e.SegmentKey, point.SegmentKey, StringComparison.OrdinalIgnoreCase))
                .ToList();
            var nominal = ResolveOverlayCenter(
                (secondary ? overlay.SecondaryAverageValue : overlay.PrimaryAverageValue) ?? double.NaN,
                (secondary ? overlay.SecondaryReferenceMinimum : overlay.PrimaryReferenceMinimum) ?? double.NaN,
                (secondary ? overlay.SecondaryReferenceMaximum : overlay.PrimaryReferenceMaximum) ?? double.NaN);
            if (!double.IsFinite(nominal))
            {
                nominal = ComputeMedianY(segmentPoints);
            }
            var values = SelectAxisValues(segmentPoints, true).ToList();
            var mean = values.Count > 0 ? values.Average() : 0d;
            var deviation = values.Count > 0 ? Math.Sqrt(values.Average(e => (e - mean) * (e - mean))) : 0d;
            return new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
            {
                { "Raw", point.Y },
                { "Nominal", nominal },
                { "DeviationPercent", nominal != 0d ? (point.Y - nominal) / nominal * 100d : 0d },
                { "VariationPercent", mean != 0d ? deviation / mean * 100d : 0d },
            };
        }

        /// <summary>
        /// Replaces named placeholders such as "{Raw:F2}"; unknown names stay as written.
        /// </summary>
        private static string FillTemplate(string template, Dictionary<string, double> values)
        {
            return PlaceholderRegex.Replace(template ?? string.Empty, match => values.TryGetValue(match.Groups[1].Value, out var value)
                ? value.ToString(match.Groups[2].Success ? match.Groups[2].Value : "0.##", CultureInfo.CurrentCulture)
                : match.Value);
        }

        private FormattedText CreateText(string text, double fontSize, Brush brush)
        {
            return new FormattedText(
                text ?? string.Empty,
                CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface("Segoe UI"),
                fontSize > 0d ? fontSize : 11d,
                brush ?? Brushes.Gray,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }
}
