/*
 * Draws a line chart as a WPF FrameworkElement from bindable axes, series, guide lines, range
 * bands, segment definitions and derived-overlay settings, and shows a tooltip for the data under
 * the mouse. OnRender lays out two nested rectangles and stores the inner one in _plotRectangle.
 * It then takes one snapshot of the series and passes that snapshot, together with the resolved X,
 * left and right ranges, to each Render step in a fixed back-to-front order. Mouse handlers
 * hit-test the stored _hoverTargets against the cursor, keep the winner in _activeHoverTarget and
 * request a redraw so the tooltip follows. Changing any data property clears _overlayCache and
 * triggers a redraw, so cached overlay values never outlive the inputs they came from.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Controls
{
    public sealed partial class ConfigurableLineChartControl : FrameworkElement
    {
        /// <summary>
        /// The data and configuration properties from here through SecondaryDerivedOverlaySettings,
        /// plus XAxisLabels, register OnChartInputChanged. Changing one of them rebinds the
        /// observed objects and empties the overlay cache as well as forcing a redraw.
        /// </summary>
        public static readonly DependencyProperty XAxisProperty =
            DependencyProperty.Register(nameof(XAxis), typeof(ConfigurableChartAxis), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty LeftAxisProperty =
            DependencyProperty.Register(nameof(LeftAxis), typeof(ConfigurableChartAxis), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty RightAxisProperty =
            DependencyProperty.Register(nameof(RightAxis), typeof(ConfigurableChartAxis), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register(nameof(Series), typeof(IEnumerable<ConfigurableChartSeries>), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty GuideLinesProperty =
            DependencyProperty.Register(nameof(GuideLines), typeof(IEnumerable<ConfigurableChartGuideLine>), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty RangeBandsProperty =
            DependencyProperty.Register(nameof(RangeBands), typeof(IEnumerable<ConfigurableChartRangeBand>), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty PopupSettingsProperty =
            DependencyProperty.Register(nameof(PopupSettings), typeof(ConfigurableChartPopupSettings), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty SegmentDefinitionsProperty =
            DependencyProperty.Register(nameof(SegmentDefinitions), typeof(IEnumerable<ConfigurableChartSegmentDefinition>), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty PrimaryDerivedOverlaySettingsProperty =
            DependencyProperty.Register(nameof(PrimaryDerivedOverlaySettings), typeof(ConfigurableChartDerivedOverlaySettings), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        public static readonly DependencyProperty SecondaryDerivedOverlaySettingsProperty =
            DependencyProperty.Register(nameof(SecondaryDerivedOverlaySettings), typeof(ConfigurableChartDerivedOverlaySettings), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        /// <summary>
        /// The appearance properties from here on register no change callback. AffectsRender alone
        /// redraws the chart, and the overlay cache is kept.
        /// </summary>
        public static readonly DependencyProperty ChartBackgroundProperty =
            DependencyProperty.Register(nameof(ChartBackground), typeof(Brush), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// OnRender falls back to the same colour when this property is set to null, so null and
        /// the default look alike. BorderBrush does the same below.
        /// </summary>
        public static readonly DependencyProperty PlotBackgroundProperty =
            DependencyProperty.Register(nameof(PlotBackground), typeof(Brush), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(238, 241, 246)), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register(nameof(BorderBrush), typeof(Brush), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(220, 228, 245)), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty GridLineBrushProperty =
            DependencyProperty.Register(nameof(GridLineBrush), typeof(Brush), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(238, 241, 246)), FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty OuterPaddingProperty =
            DependencyProperty.Register(nameof(OuterPadding), typeof(Thickness), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(new Thickness(0), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// By default the plot area is inset 36 units on the left, 8 on top, 10 on the right and 24
        /// at the bottom from the outer rounded rectangle.
        /// </summary>
        public static readonly DependencyProperty PlotPaddingProperty =
            DependencyProperty.Register(nameof(PlotPadding), typeof(Thickness), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(new Thickness(36, 8, 10, 24), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Used as both the X and the Y radius of the outer rounded rectangle.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(double), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(10d, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// In control coordinates. HitTestHover uses this as the acceptance radius for point
        /// targets and as the minimum acceptance distance for segment targets.
        /// </summary>
        public static readonly DependencyProperty HoverDetectionRadiusProperty =
            DependencyProperty.Register(nameof(HoverDetectionRadius), typeof(double), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(14d, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HoverMarkerSizeProperty =
            DependencyProperty.Register(nameof(HoverMarkerSize), typeof(double), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(7d, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Defaults to 1 and has no change callback, so setting it redraws the chart without
        /// clearing the overlay cache.
        /// </summary>
        public static readonly DependencyProperty RenderProgressProperty =
            DependencyProperty.Register(nameof(RenderProgress), typeof(double), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(1d, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty XAxisLabelsProperty =
            DependencyProperty.Register(nameof(XAxisLabels), typeof(IEnumerable<string>), typeof(ConfigurableLineChartControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnChartInputChanged));

        private readonly List<INotifyCollectionChanged> _subscribedCollections = new List<INotifyCollectionChanged>();
        private readonly List<INotifyPropertyChanged> _subscribedAxes = new List<INotifyPropertyChanged>();
        /// <summary>
        /// Locations here are in this control's coordinates, because HitTestHover compares them
        /// with MouseEventArgs.GetPosition(this).
        /// </summary>
        private readonly List<HoverTarget> _hoverTargets = new List<HoverTarget>();
        /// <summary>
        /// OnChartInputChanged clears this cache on every data-property change, so entries only
        /// live until the next input change.
        /// </summary>
        private readonly Dictionary<string, CachedOverlay> _overlayCache = new Dictionary<string, CachedOverlay>();
        /// <summary>
        /// Set by mouse moves, cleared on mouse leave, and passed to RenderTooltip as the last
        /// render step.
        /// </summary>
        private HoverTarget _activeHoverTarget;
        /// <summary>
        /// Recomputed on each render. HitTestHover uses it to reject positions outside the plot, so
        /// hover tests use the layout from the most recent render.
        /// </summary>
        private Rect _plotRectangle;

        public ConfigurableChartAxis XAxis { get { return (ConfigurableChartAxis)GetValue(XAxisProperty); } set { SetValue(XAxisProperty, value); } }
        public ConfigurableChartAxis LeftAxis { get { return (ConfigurableChartAxis)GetValue(LeftAxisProperty); } set { SetValue(LeftAxisProperty, value); } }
        public ConfigurableChartAxis RightAxis { get { return (ConfigurableChartAxis)GetValue(RightAxisProperty); } set { SetValue(RightAxisProperty, value); } }
        public IEnumerable<ConfigurableChartSeries> Series { get { return (IEnumerable<ConfigurableChartSeries>)GetValue(SeriesProperty); } set { SetValue(SeriesProperty, value); } }
        public IEnumerable<ConfigurableChartGuideLine> GuideLines { get { return (IEnumerable<ConfigurableChartGuideLine>)GetValue(GuideLinesProperty); } set { SetValue(GuideLinesProperty, value); } }
        public IEnumerable<ConfigurableChartRangeBand> RangeBands { get { return (IEnumerable<ConfigurableChartRangeBand>)GetValue(RangeBandsProperty); } set { SetValue(RangeBandsProperty, value); } }
        public ConfigurableChartPopupSettings PopupSettings { get { return (ConfigurableChartPopupSettings)GetValue(PopupSettingsProperty); } set { SetValue(PopupSettingsProperty, value); } }
        public IEnumerable<ConfigurableChartSegmentDefinition> SegmentDefinitions { get { return (IEnumerable<ConfigurableChartSegmentDefinition>)GetValue(SegmentDefinitionsProperty); } set { SetValue(SegmentDefinitionsProperty, value); } }
        public ConfigurableChartDerivedOverlaySettings PrimaryDerivedOverlaySettings { get { return (ConfigurableChartDerivedOverlaySettings)GetValue(PrimaryDerivedOverlaySettingsProperty); } set { SetValue(PrimaryDerivedOverlaySettingsProperty, value); } }
        public ConfigurableChartDerivedOverlaySettings SecondaryDerivedOverlaySettings { get { return (ConfigurableChartDerivedOverlaySettings)GetValue(SecondaryDerivedOverlaySettingsProperty); } set { SetValue(SecondaryDerivedOverlaySettingsProperty, value); } }
        public Brush ChartBackground { get { return (Brush)GetValue(ChartBackgroundProperty); } set { SetValue(ChartBackgroundProperty, value); } }
        public Brush PlotBackground { get { return (Brush)GetValue(PlotBackgroundProperty); } set { SetValue(PlotBackgroundProperty, value); } }
        public Brush BorderBrush { get { return (Brush)GetValue(BorderBrushProperty); } set { SetValue(BorderBrushProperty, value); } }
        public Brush GridLineBrush { get { return (Brush)GetValue(GridLineBrushProperty); } set { SetValue(GridLineBrushProperty, value); } }
        public Thickness OuterPadding { get { return (Thickness)GetValue(OuterPaddingProperty); } set { SetValue(OuterPaddingProperty, value); } }
        public Thickness PlotPadding { get { return (Thickness)GetValue(PlotPaddingProperty); } set { SetValue(PlotPaddingProperty, value); } }
        public double CornerRadius { get { return (double)GetValue(CornerRadiusProperty); } set { SetValue(CornerRadiusProperty, value); } }
        public double HoverDetectionRadius { get { return (double)GetValue(HoverDetectionRadiusProperty); } set { SetValue(HoverDetectionRadiusProperty, value); } }
        public double HoverMarkerSize { get { return (double)GetValue(HoverMarkerSizeProperty); } set { SetValue(HoverMarkerSizeProperty, value); } }
        public double RenderProgress { get { return (double)GetValue(RenderProgressProperty); } set { SetValue(RenderProgressProperty, value); } }
        public IEnumerable<string> XAxisLabels { get { return (IEnumerable<string>)GetValue(XAxisLabelsProperty); } set { SetValue(XAxisLabelsProperty, value); } }

        /// <summary>
        /// When the parent offers unlimited space, for example inside a ScrollViewer or an
        /// auto-sized StackPanel, the chart asks for 960 by 360. Otherwise it claims all the space
        /// offered.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = 960d;
            }

            if (double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = 360d;
            }

            return availableSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The full-size background is painted first, and every later step draws over it.
            base.OnRender(drawingContext);
            drawingContext.DrawRectangle(
                ChartBackground ?? Brushes.White,
                null,
                new Rect(0, 0, ActualWidth, ActualHeight));

            // Both sides are clamped at zero, so padding wider than the control gives an empty
            // rectangle rather than a negative size.
            var outerRectangle = new Rect(OuterPadding.Left, OuterPadding.Top, Math.Max(ActualWidth - OuterPadding.Left - OuterPadding.Right, 0), Math.Max(ActualHeight - OuterPadding.Top - OuterPadding.Bottom, 0));
            drawingContext.DrawRoundedRectangle(
                PlotBackground ?? new SolidColorBrush(Color.FromRgb(238, 241, 246)),
                new Pen(BorderBrush ?? new SolidColorBrush(Color.FromRgb(220, 228, 245)), 1),
                outerRectangle,
                CornerRadius,
                CornerRadius);

            // Example with default padding and a control 400 by 300: the outer rectangle is
            // 0,0,400,300 and the plot rectangle is at 36,8 with size 354 by 268.
            _plotRectangle = new Rect(
                outerRectangle.Left + PlotPadding.Left,
                outerRectangle.Top + PlotPadding.Top,
                Math.Max(outerRectangle.Width - PlotPadding.Left - PlotPadding.Right, 0),
                Math.Max(outerRectangle.Height - PlotPadding.Top - PlotPadding.Bottom, 0));

            // A plot 10 units wide or narrower, or 20 high or lower, keeps only the backgrounds.
            // No grid, series, labels or tooltip are drawn. For example, a 300 by 50 control gives
            // a plot height of 18 and stops here.
            if (_plotRectangle.Width <= 10d || _plotRectangle.Height <= 20d)
            {
                return;
            }

            // The list is built once so every step below sees the same series, even if the bound
            // collection changes during the render.
            var seriesSnapshot = GetSeriesSnapshot().ToList();
            var visibleOverlays = BuildVisibleOverlays(seriesSnapshot);
            var categoryLayout = BuildCategoryLayout(seriesSnapshot, visibleOverlays);
            var xRange = ResolveXRange(seriesSnapshot, visibleOverlays);
            var xAxisRange = ResolveXAxisRange(XAxis, xRange);
            var leftRange = ResolveAxisRange(LeftAxis, seriesSnapshot, visibleOverlays, false);
            var rightRange = ResolveAxisRange(RightAxis, seriesSnapshot, visibleOverlays, true);

            // The drawing order matters because later drawing covers earlier drawing. The grid is
            // at the back, then guide lines, range bands and series. Axis labels follow, and the
            // tooltip comes last so it sits on top of everything.
            RenderGrid(drawingContext, _plotRectangle, xRange, xAxisRange, leftRange, rightRange, categoryLayout);
            RenderGuideLines(drawingContext, _plotRectangle, xRange, leftRange, rightRange, categoryLayout, visibleOverlays);
            RenderRangeBands(drawingContext, _plotRectangle, xRange, leftRange, rightRange, categoryLayout, visibleOverlays);
            RenderSeries(drawingContext, _plotRectangle, xRange, leftRange, rightRange, seriesSnapshot, categoryLayout, visibleOverlays);
            RenderYAxisLabels(drawingContext, _plotRectangle, leftRange, false);
            RenderYAxisLabels(drawingContext, _plotRectangle, rightRange, true);
            RenderXAxisLabels(drawingContext, _plotRectangle, xAxisRange, xRange, categoryLayout);
            RenderTooltip(drawingContext, _plotRectangle, _activeHoverTarget);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The hover target is chosen from the targets recorded during the last render, using
            // the cursor position in this control's coordinates.
            var hoverTarget = HitTestHover(e.GetPosition(this));
            if (!ReferenceEquals(_activeHoverTarget, hoverTarget))
            {
                _activeHoverTarget = hoverTarget;
            }

            // A redraw is requested on every move, whether or not the target changed.
            InvalidateVisual();
        }

        /// <summary>
        /// Returns the accepted target nearest to the position, or null. Ties keep the earlier
        /// entry in the list because the comparison is strict.
        /// </summary>
        private HoverTarget HitTestHover(Point position)
        {
            if (!_plotRectangle.Contains(position))
            {
                return null;
            }

            HoverTarget bestTarget = null;
            var bestDistance = double.MaxValue;
            for (var index = 0; index < _hoverTargets.Count; index++)
            {
                var hoverTarget = _hoverTargets[index];
                var dx = position.X - hoverTarget.Location.X;
                var dy = position.Y - hoverTarget.Location.Y;
                var distance = Math.Sqrt((dx * dx) + (dy * dy));

                // Segment targets accept hits out to at least HoverDetectionRadius, or their half
                // span if that is wider.
                var segmentThreshold = hoverTarget.SegmentHalfSpan > 0d
                    ? Math.Max(hoverTarget.SegmentHalfSpan, HoverDetectionRadius)
                    : HoverDetectionRadius;

                // Point targets must lie within the detection circle. Segment targets must lie
                // horizontally within plus or minus the half span and within segmentThreshold.
                // Example: half span 20, radius 14, target at 100,50. A cursor at 115,60 gives
                // distance 18.03 and is accepted. A cursor at 105,80 is inside the span but gives
                // distance 30.4, which exceeds 20, so it is rejected.
                if ((hoverTarget.SegmentHalfSpan <= 0d && distance > HoverDetectionRadius) ||
                    (hoverTarget.SegmentHalfSpan > 0d && (position.X < (hoverTarget.Location.X - hoverTarget.SegmentHalfSpan) || position.X > (hoverTarget.Location.X + hoverTarget.SegmentHalfSpan))) ||
                    distance > segmentThreshold)
                {
                    continue;
                }

                if (distance < bestDistance)
                {
                    bestTarget = hoverTarget;
                    bestDistance = distance;
                }
            }

            return bestTarget;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Clearing the target removes the tooltip on the next render.
            _activeHoverTarget = null;
            InvalidateVisual();
        }

        private static void OnChartInputChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            var control = (ConfigurableLineChartControl)dependencyObject;
            // Every property that registers this callback is listed here, so the rebind runs on
            // each call. A new property given this callback must be added to the list if its
            // objects should be observed.
            if (ReferenceEquals(eventArgs.Property, XAxisProperty) ||
                ReferenceEquals(eventArgs.Property, LeftAxisProperty) ||
                ReferenceEquals(eventArgs.Property, RightAxisProperty) ||
                ReferenceEquals(eventArgs.Property, SeriesProperty) ||
                ReferenceEquals(eventArgs.Property, GuideLinesProperty) ||
                ReferenceEquals(eventArgs.Property, RangeBandsProperty) ||
                ReferenceEquals(eventArgs.Property, PopupSettingsProperty) ||
                ReferenceEquals(eventArgs.Property, SegmentDefinitionsProperty) ||
                ReferenceEquals(eventArgs.Property, PrimaryDerivedOverlaySettingsProperty) ||
                ReferenceEquals(eventArgs.Property, SecondaryDerivedOverlaySettingsProperty) ||
                ReferenceEquals(eventArgs.Property, XAxisLabelsProperty))
            {
                control.RebindObservedObjects();
            }

            // The cache is cleared after any data-property change, whatever the property was.
            control._overlayCache.Clear();
            control.InvalidateVisual();
        }

        private IEnumerable<ConfigurableChartSeries> GetSeriesSnapshot()
        {
            // Null entries are dropped and the result is a list, so callers can enumerate it more
            // than once. A null Series gives an empty list.
            return Series?.Where(seriesItem => seriesItem != null).ToList() ?? new List<ConfigurableChartSeries>();
        }

        /// <summary>
        /// Keys are series titles compared case-insensitively, and series with the DerivedReference
        /// role are left out. Because ToDictionary is used, two titles that differ only in case
        /// throw ArgumentException, and a null title throws ArgumentNullException. A null Points
        /// collection becomes an empty list, and null points are removed.
        /// </summary>
        private Dictionary<string, List<ConfigurableChartPoint>> GroupPointsBySeriesKey(IEnumerable<ConfigurableChartSeries> seriesItems)
        {
            return (seriesItems ?? Enumerable.Empty<ConfigurableChartSeries>())
                .Where(item => item != null && !string.Equals(item.SeriesRole, ConfigurableChartSeriesRoles.DerivedReference, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(item => item.Title, item => ((IEnumerable<ConfigurableChartPoint>)item.Points ?? new List<ConfigurableChartPoint>()).Where(point => point != null).ToList(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// An unknown key returns a fresh empty list that is not added to the lookup, so changes to
        /// it are not seen by later calls.
        /// </summary>
        private IList<ConfigurableChartPoint> GetPointsForKey(Dictionary<string, List<ConfigurableChartPoint>> lookup, string key)
        {
            return lookup.ContainsKey(key) ? lookup[key] : new List<ConfigurableChartPoint>();
        }

        /// <summary>
        /// The left axis reads Y and the right axis reads SecondaryValue. Missing, NaN and infinite
        /// values are dropped, and null points give an empty result.
        /// </summary>
        private IEnumerable<double> SelectAxisValues(IEnumerable<ConfigurableChartPoint> points, bool useLeftAxis)
        {
            var values = points == null
                ? new List<double>()
                : points
                    .Select(point => useLeftAxis ? point.Y : point.SecondaryValue)
                    .Where(value => value.HasValue && double.IsFinite(value.Value))
                    .Select(value => value.Value)
                    .ToList();

            // When no point has a finite SecondaryValue, the left axis retries with Y. Because the
            // first pass already read Y for the left axis, this retry finds the same values, so
            // the result stays empty.
            if (values.Count == 0 && useLeftAxis)
            {
                values.AddRange(
                    points == null
                        ? new List<double>()
                        : points
                            .Select(point => (double?)point.Y)
                            .Where(value => value.HasValue && double.IsFinite(value.Value))
                            .Select(value => value.Value));
            }

            return values;
        }

        /// <summary>
        /// For an even count this returns the upper of the two middle values. For example, 1,2,3,4
        /// gives index 2, which is 3, and 5,1,9 sorts to 1,5,9 and gives 5. With no finite Y values
        /// it returns 0.
        /// </summary>
        private double ComputeMedianY(IEnumerable<ConfigurableChartPoint> points)
        {
            var values = SelectAxisValues(points, true).OrderBy(value => value).ToList();
            return values.Count == 0 ? 0d : values[values.Count / 2];
        }

        /// <summary>
        /// A finite average always wins. Otherwise the midpoint of a finite pair is used, so an
        /// average of NaN with a minimum of 10 and a maximum of 30 gives 20. If neither applies,
        /// NaN is returned.
        /// </summary>
        private double ResolveOverlayCenter(double average, double minimum, double maximum)
        {
            if (double.IsFinite(average))
            {
                return average;
            }

            if (double.IsFinite(minimum) && double.IsFinite(maximum))
            {
                return (minimum + maximum) / 2d;
            }

            return double.NaN;
        }

        private List<ConfigurableChartAxisTick> BuildAxisTicks(ConfigurableChartAxis axis, double minimum, double maximum)
        {
            // A null axis or a DesiredTickCount of zero or less falls back to 7 ticks. A single tick sits
            // at the minimum with no step.
            var tickCount = axis == null || axis.DesiredTickCount <= 0 ? 7 : axis.DesiredTickCount;
            var ticks = new List<ConfigurableChartAxisTick>();
            // Ticks are evenly spaced from minimum to maximum inclusive. For example, minimum 0,
            // maximum 120 and 7 ticks give a step of 20 and the ticks 0, 20, and so on up to 120.
            var step = tickCount <= 1 ? 0d : (maximum - minimum) / (tickCount - 1);

            for (var index = 0; index < tickCount; index++)
            {
                var value = tickCount <= 1 ? minimum : minimum + (step * index);
                ticks.Add(new ConfigurableChartAxisTick
                {
                    Value = value,
                    Label = Math.Round(value).ToString("F0")
                });
            }

            return ticks;
        }

        /// <summary>
        /// Maps linearly from the range to the plot's horizontal extent without clamping, so values
        /// outside the range land outside the plot. Example: range 0 to 10 on a plot with left edge
        /// 36 and width 354 maps 5 to 213.
        /// </summary>
        private double MapX(double value, Rect plotRectangle, XRange xRange)
        {
            if (plotRectangle.Width <= 0)
            {
                return plotRectangle.Left;
            }

            var span = xRange.Maximum - xRange.Minimum;
            // A zero-width range would divide by zero, so every value goes to the left edge
            // instead.
            if (Math.Abs(span) < double.Epsilon)
            {
                return plotRectangle.Left;
            }

            var ratio = (value - xRange.Minimum) / span;
            return plotRectangle.Left + (ratio * plotRectangle.Width);
        }

        /// <summary>
        /// Screen Y grows downward, so the minimum maps to the bottom edge and the maximum to the
        /// top. Example: range 0 to 100 on a plot with top 8 and height 200 maps 25 to 208 - 50 =
        /// 158.
        /// </summary>
        private double MapY(double value, Rect plotRectangle, AxisRange axisRange)
        {
            if (plotRectangle.Height <= 0 || axisRange == null)
            {
                return plotRectangle.Top;
            }

            var span = axisRange.Maximum - axisRange.Minimum;
            if (Math.Abs(span) < double.Epsilon)
            {
                // A flat range puts every value at the vertical centre of the plot.
                return plotRectangle.Top + (plotRectangle.Height / 2);
            }

            var ratio = (value - axisRange.Minimum) / span;
            return plotRectangle.Bottom - (ratio * plotRectangle.Height);
        }

        /// <summary>
        /// When minimum is greater than maximum, the result is always minimum, because Math.Max is
        /// applied last.
        /// </summary>
        private static double ClampRange(double value, double minimum, double maximum)
        {
            return Math.Max(minimum, Math.Min(value, maximum));
        }

        /// <summary>
        /// Hover data recorded during rendering. A SegmentHalfSpan above zero makes it a horizontal
        /// band target, while zero or less makes it a point target, as HitTestHover shows.
        /// </summary>
        private sealed class HoverTarget
        {
            public ConfigurableChartSeries Series { get; set; }

            public ConfigurableChartPoint DataPoint { get; set; }

            public Point Location { get; set; }

            public double SegmentHalfSpan { get; set; }

            public ConfigurableChartSegmentDefinition SegmentDefinition { get; set; }

            /// <summary>
            /// Overlay values to show in the tooltip for this target, of the same type as the
            /// entries in _overlayCache.
            /// </summary>
            public CachedOverlay OverlayValues { get; set; }
        }

        /// <summary>
        /// The resolved bounds and ticks for one vertical axis. OnRender builds one for the left
        /// axis and one for the right, and MapY treats a null range as mapping to the plot's top
        /// edge.
        /// </summary>
        private sealed class AxisRange
        {
            public ConfigurableChartAxis Axis { get; set; }

            public bool IsEnabled { get; set; }

            public double Minimum { get; set; }

            public double Maximum { get; set; }

            public List<ConfigurableChartAxisTick> Ticks { get; set; }
        }

        private sealed class CategoryLayout
        {
            public List<CategoryItem> Categories { get; set; }
        }

        private sealed class CategoryItem
        {
            public string Key { get; set; }

            public string Label { get; set; }
        }

        /// <summary>
        /// Both lists are created in the constructor and have private setters, so callers can add
        /// to them but they are never null.
        /// </summary>
        private sealed class VisibleOverlays
        {
            public VisibleOverlays()
            {
                GuideLines = new List<ConfigurableChartGuideLine>();
                RangeBands = new List<ConfigurableChartRangeBand>();
            }

            public List<ConfigurableChartGuideLine> GuideLines { get; private set; }

            public List<ConfigurableChartRangeBand> RangeBands { get; private set; }
        }

        /// <summary>
        /// Each value is nullable so that a missing overlay can be told apart from a computed value
        /// of zero.
        /// </summary>
        private sealed class CachedOverlay
        {
            public double? PrimaryAverageValue { get; set; }

            public double? PrimaryAbnormalValue { get; set; }

            public double? PrimaryReferenceMinimum { get; set; }

            public double? PrimaryReferenceMaximum { get; set; }

            public double? SecondaryAverageValue { get; set; }

            public double? SecondaryAbnormalValue { get; set; }

            public double? SecondaryReferenceMinimum { get; set; }

            public double? SecondaryReferenceMaximum { get; set; }
        }

        /// <summary>
        /// A value type holding the horizontal data bounds that OnRender resolves and MapX uses for
        /// scaling.
        /// </summary>
        private struct XRange
        {
            /// <summary>
            /// Chaining to this() zero-initializes every field before the properties are assigned,
            /// so the struct is fully assigned inside the constructor.
            /// </summary>
            public XRange(double minimum, double maximum)
                : this()
            {
                Minimum = minimum;
                Maximum = maximum;
            }

            public double Minimum { get; private set; }

            public double Maximum { get; private set; }
        }
    }
}
