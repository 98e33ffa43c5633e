/*
 * Declares a WPF element that draws a history chart of disk health test records, split into
 * segments, with a hover popup styled and labelled by its own properties. Every setting is a
 * dependency property registered with AffectsRender, so a change to any of them invalidates the
 * element's rendering. The two data properties, ItemsSource and SegmentDefinitions, also route
 * their changes through the static OnChartDataChanged callback. Private fields hold per-instance
 * drawing and hover state: change-notification sources, segment entries with positions, per-type
 * values, a cached drawing, the plot rectangle, the last size and the hovered entry. The nested
 * AxisRange and SegmentEntry classes are plain property bags for axis scaling and for pairing a
 * segment with a record and a point.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;
namespace WindowsPartitionManager.Controls
{
  /// <summary>
  /// Derives from FrameworkElement rather than Control, so it has no control template, and its
  /// class is sealed so no subclass can take part in its rendering.
  /// </summary>
  public sealed class SegmentedLineHistoryChartControl : FrameworkElement
  {
    /// <summary>
    /// The history records to chart. It is typed as IEnumerable, so any sequence is accepted, and
    /// the default is null. Only assigning a different reference raises a property change; adding
    /// or removing items in the same collection does not reach OnChartDataChanged.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(280376), typeof (IEnumerable<DiskHealthTestHistoryDataModel>), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SegmentedLineHistoryChartControl.OnChartDataChanged)));
    /// <summary>
    /// The segment definitions. Like ItemsSource, it defaults to null and shares the same change
    /// callback, so a new reference for either property reaches the same static handler.
    /// </summary>
    public static readonly DependencyProperty SegmentDefinitionsProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(276182), typeof (IEnumerable<HistoryChartSegmentDataModel>), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) null, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SegmentedLineHistoryChartControl.OnChartDataChanged)));
    /// <summary>
    /// Default brushes for this and the other brush properties are created once, in the static
    /// initializer. Every instance that keeps a default therefore shares that one brush object, so
    /// give a control its own brush rather than changing a default one.
    /// </summary>
    public static readonly DependencyProperty AxisBrushProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(276906), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) new SolidColorBrush(Color.FromRgb((byte) 205, (byte) 205, (byte) 205)), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty ChartForegroundProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281384), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) new SolidColorBrush(Color.FromRgb((byte) 116, (byte) 116, (byte) 116)), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupForegroundProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281418), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) new SolidColorBrush(Color.FromRgb((byte) 116, (byte) 116, (byte) 116)), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty ChartBorderBrushProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281452), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) new SolidColorBrush(Color.FromRgb((byte) 231, (byte) 231, (byte) 231)), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty ChartBackgroundProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(276350), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PlotBackgroundProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(276384), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// The metadata default is left 16, top 10, right 16, bottom 12. The constructor replaces it
    /// per instance, so these numbers only show through after ClearValue.
    /// </summary>
    public static readonly DependencyProperty OuterPaddingProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(276472), typeof (Thickness), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) new Thickness(16.0, 10.0, 16.0, 12.0), FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// Registered as double, so the boxed default has to be 0.0. A boxed int 0 would fail the type
    /// check Register makes on the default value and throw.
    /// </summary>
    public static readonly DependencyProperty DrawCornerRadiusProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281488), typeof (double), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) 0.0, FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// The four Show flags default to true in metadata. The constructor sets three of them to
    /// false, so a new instance starts with only ShowRightValues true.
    /// </summary>
    public static readonly DependencyProperty ShowLeftSidebarProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(111476), typeof (bool), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) true, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty ShowLeftValuesProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(111510), typeof (bool), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) true, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty ShowRightSidebarProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(111542), typeof (bool), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) true, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty ShowRightValuesProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(111578), typeof (bool), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) true, FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// Both axis intervals default to 20.0. No validation callback is registered, so the property
    /// system accepts zero, negative or NaN values here.
    /// </summary>
    public static readonly DependencyProperty LeftAxisIntervalProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281524), typeof (double), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) 20.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty RightAxisIntervalProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281560), typeof (double), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) 20.0, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupBackgroundProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281598), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) Brushes.White, FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupBorderBrushProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281632), typeof (Brush), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) new SolidColorBrush(Color.FromRgb((byte) 220, (byte) 220, (byte) 220)), FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// The time format and the label texts below are plain strings whose defaults come from the
    /// same helper call used for the registered names. Any string, including null, may be assigned
    /// because no validation is registered.
    /// </summary>
    public static readonly DependencyProperty PopupTimeFormatProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281668), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281702), FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// Each measured quantity has a pair of labels: one for the single reading and one for its
    /// average. The pairs cover stability, temperature, sequence read, sequence write, random read
    /// and random write.
    /// </summary>
    public static readonly DependencyProperty PopupStabilityTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281734), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281774), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupAverageStabilityTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281788), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281842), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupTemperatureTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281860), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281904), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupAverageTemperatureTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281914), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281972), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupSequenceReadTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(281986), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282032), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupAverageSequenceReadTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282044), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282104), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupSequenceWriteTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282120), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282168), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupAverageSequenceWriteTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282180), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282242), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupRandomReadTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282258), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282300), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupAverageRandomReadTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282312), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282368), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupRandomWriteTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282384), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282428), FrameworkPropertyMetadataOptions.AffectsRender));
    public static readonly DependencyProperty PopupAverageRandomWriteTextProperty = DependencyProperty.Register(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282440), typeof (string), typeof (SegmentedLineHistoryChartControl), (PropertyMetadata) new FrameworkPropertyMetadata((object) dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(282498), FrameworkPropertyMetadataOptions.AffectsRender));
    /// <summary>
    /// These are readonly, so the list instances last as long as the control. Their contents can
    /// change, but the fields cannot be swapped for other lists.
    /// </summary>
    private readonly List<INotifyCollectionChanged> subscribedCollections = new List<INotifyCollectionChanged>();
    /// <summary>
    /// This list is typed to INotifyPropertyChanged, so it can hold only objects that raise
    /// per-item property notifications.
    /// </summary>
    private readonly List<INotifyPropertyChanged> subscribedItems = new List<INotifyPropertyChanged>();
    /// <summary>
    /// Each entry ties a segment definition and a history record to a point. The hover fields below
    /// use this same type.
    /// </summary>
    private readonly List<SegmentEntry> segmentEntries = new List<SegmentEntry>();
    /// <summary>
    /// Holds one value per segment type. Writing through the indexer replaces an existing key's
    /// value, while Add with a key already present throws.
    /// </summary>
    private readonly Dictionary<HistoryChartSegmentType, double> segmentValues = new Dictionary<HistoryChartSegmentType, double>();
    /// <summary>
    /// This is null until assigned, so any reader must allow for no drawing yet.
    /// </summary>
    private DrawingGroup chartDrawing;
    /// <summary>
    /// A default Rect sits at the origin with zero width and height, which is not the same as
    /// Rect.Empty.
    /// </summary>
    private Rect plotArea;
    /// <summary>
    /// This starts as a zero Size, so the first real layout size always differs from it.
    /// </summary>
    private Size lastSize;
    /// <summary>
    /// This starts false.
    /// </summary>
    private bool suppressHover;
    /// <summary>
    /// This is null while no entry is hovered, and it starts that way.
    /// </summary>
    private SegmentEntry hoveredEntry;

    /// <summary>
    /// The CLR wrappers below only call GetValue and SetValue. XAML bindings and styles set the
    /// dependency property directly and bypass these accessors, so logic placed in a wrapper would
    /// not run for them.
    /// </summary>
    public IEnumerable<DiskHealthTestHistoryDataModel> ItemsSource
    {
      // The cast succeeds for any stored value, because registration limits values to this type or
      // null.
      get => (IEnumerable<DiskHealthTestHistoryDataModel>) this.GetValue(ItemsSourceProperty);
      set => this.SetValue(ItemsSourceProperty, (object) value);
    }

    public IEnumerable<HistoryChartSegmentDataModel> SegmentDefinitions
    {
      get => (IEnumerable<HistoryChartSegmentDataModel>) this.GetValue(SegmentDefinitionsProperty);
      set => this.SetValue(SegmentDefinitionsProperty, (object) value);
    }

    public Brush AxisBrush
    {
      get => (Brush) this.GetValue(AxisBrushProperty);
      set => this.SetValue(AxisBrushProperty, (object) value);
    }

    public Brush ChartForeground
    {
      get => (Brush) this.GetValue(ChartForegroundProperty);
      set => this.SetValue(ChartForegroundProperty, (object) value);
    }

    public Brush PopupForeground
    {
      get => (Brush) this.GetValue(PopupForegroundProperty);
      set => this.SetValue(PopupForegroundProperty, (object) value);
    }

    public Brush ChartBorderBrush
    {
      get => (Brush) this.GetValue(ChartBorderBrushProperty);
      set => this.SetValue(ChartBorderBrushProperty, (object) value);
    }

    public Brush ChartBackground
    {
      get => (Brush) this.GetValue(ChartBackgroundProperty);
      set => this.SetValue(ChartBackgroundProperty, (object) value);
    }

    public Brush PlotBackground
    {
      get => (Brush) this.GetValue(PlotBackgroundProperty);
      set => this.SetValue(PlotBackgroundProperty, (object) value);
    }

    public Thickness OuterPadding
    {
      get => (Thickness) this.GetValue(OuterPaddingProperty);
      set => this.SetValue(OuterPaddingProperty, (object) value);
    }

    public double DrawCornerRadius
    {
      get => (double) this.GetValue(DrawCornerRadiusProperty);
      set => this.SetValue(DrawCornerRadiusProperty, (object) value);
    }

    public bool ShowLeftSidebar
    {
      get => (bool) this.GetValue(ShowLeftSidebarProperty);
      set => this.SetValue(ShowLeftSidebarProperty, (object) value);
    }

    public bool ShowLeftValues
    {
      get => (bool) this.GetValue(ShowLeftValuesProperty);
      set => this.SetValue(ShowLeftValuesProperty, (object) value);
    }

    public bool ShowRightSidebar
    {
      get => (bool) this.GetValue(ShowRightSidebarProperty);
      set => this.SetValue(ShowRightSidebarProperty, (object) value);
    }

    public bool ShowRightValues
    {
      get => (bool) this.GetValue(ShowRightValuesProperty);
      set => this.SetValue(ShowRightValuesProperty, (object) value);
    }

    public double LeftAxisInterval
    {
      get => (double) this.GetValue(LeftAxisIntervalProperty);
      set => this.SetValue(LeftAxisIntervalProperty, (object) value);
    }

    public double RightAxisInterval
    {
      get => (double) this.GetValue(RightAxisIntervalProperty);
      set => this.SetValue(RightAxisIntervalProperty, (object) value);
    }

    public Brush PopupBackground
    {
      get => (Brush) this.GetValue(PopupBackgroundProperty);
      set => this.SetValue(PopupBackgroundProperty, (object) value);
    }

    public Brush PopupBorderBrush
    {
      get => (Brush) this.GetValue(PopupBorderBrushProperty);
      set => this.SetValue(PopupBorderBrushProperty, (object) value);
    }

    public string PopupTimeFormat
    {
      get => (string) this.GetValue(PopupTimeFormatProperty);
      set => this.SetValue(PopupTimeFormatProperty, (object) value);
    }

    public string PopupStabilityText
    {
      get => (string) this.GetValue(PopupStabilityTextProperty);
      set => this.SetValue(PopupStabilityTextProperty, (object) value);
    }

    public string PopupAverageStabilityText
    {
      get => (string) this.GetValue(PopupAverageStabilityTextProperty);
      set => this.SetValue(PopupAverageStabilityTextProperty, (object) value);
    }

    public string PopupTemperatureText
    {
      get => (string) this.GetValue(PopupTemperatureTextProperty);
      set => this.SetValue(PopupTemperatureTextProperty, (object) value);
    }

    public string PopupAverageTemperatureText
    {
      get => (string) this.GetValue(PopupAverageTemperatureTextProperty);
      set => this.SetValue(PopupAverageTemperatureTextProperty, (object) value);
    }

    public string PopupSequenceReadText
    {
      get => (string) this.GetValue(PopupSequenceReadTextProperty);
      set => this.SetValue(PopupSequenceReadTextProperty, (object) value);
    }

    public string PopupAverageSequenceReadText
    {
      get => (string) this.GetValue(PopupAverageSequenceReadTextProperty);
      set => this.SetValue(PopupAverageSequenceReadTextProperty, (object) value);
    }

    public string PopupSequenceWriteText
    {
      get => (string) this.GetValue(PopupSequenceWriteTextProperty);
      set => this.SetValue(PopupSequenceWriteTextProperty, (object) value);
    }

    public string PopupAverageSequenceWriteText
    {
      get => (string) this.GetValue(PopupAverageSequenceWriteTextProperty);
      set => this.SetValue(PopupAverageSequenceWriteTextProperty, (object) value);
    }

    public string PopupRandomReadText
    {
      get => (string) this.GetValue(PopupRandomReadTextProperty);
      set => this.SetValue(PopupRandomReadTextProperty, (object) value);
    }

    public string PopupAverageRandomReadText
    {
      get => (string) this.GetValue(PopupAverageRandomReadTextProperty);
      set => this.SetValue(PopupAverageRandomReadTextProperty, (object) value);
    }

    public string PopupRandomWriteText
    {
      get => (string) this.GetValue(PopupRandomWriteTextProperty);
      set => this.SetValue(PopupRandomWriteTextProperty, (object) value);
    }

    public string PopupAverageRandomWriteText
    {
      get => (string) this.GetValue(PopupAverageRandomWriteTextProperty);
      set => this.SetValue(PopupAverageRandomWriteTextProperty, (object) value);
    }

    /// <summary>
    /// Values set here are local values. In WPF precedence they outrank style setters, so a style
    /// cannot override these four properties on an instance; only another local assignment or a
    /// binding on the element can.
    /// </summary>
    public SegmentedLineHistoryChartControl()
    {
      // This turns off both left-side flags and the right sidebar, leaving the right values on
      // from the metadata default.
      this.ShowLeftSidebar = false;
      this.ShowLeftValues = false;
      this.ShowRightSidebar = false;
      // Compared with the metadata default of 16, 10, 16, 12, this keeps the left and top values.
      // It trims the right from 16 to 8 and removes the bottom margin, from 12 to 0.
      this.OuterPadding = new Thickness(16.0, 10.0, 8.0, 0.0);
    }

    /// <summary>
    /// This is the static handler shared by ItemsSource and SegmentDefinitions. WPF passes the
    /// owning control as e and the old and new values in o, and it calls the handler only when the
    /// stored value actually changes.
    /// </summary>
    private static void OnChartDataChanged(DependencyObject e, DependencyPropertyChangedEventArgs o)
    {
    }

    /// <summary>
    /// Groups the numbers that describe one value axis: its step, bounds, an offset and the tick
    /// positions. All are plain auto-properties with no checks linking them.
    /// </summary>
    private sealed class AxisRange
    {
      /// <summary>
      /// Nothing here stops a zero or negative interval from being stored.
      /// </summary>
      public double Interval { get; set; }

      public double Minimum { get; set; }

      public double Maximum { get; set; }

      /// <summary>
      /// This defaults to 0.0 until set.
      /// </summary>
      public double Offset { get; set; }

      /// <summary>
      /// This is null until assigned, unlike the double members, which default to 0.
      /// </summary>
      public List<double> Ticks { get; set; }
    }

    /// <summary>
    /// A mutable record linking a segment definition, the history record it was built from and
    /// where that pair sits on screen.
    /// </summary>
    private sealed class SegmentEntry
    {
      public HistoryChartSegmentDataModel Segment { get; set; }

      public DiskHealthTestHistoryDataModel Item { get; set; }

      /// <summary>
      /// Point is a struct, so this defaults to (0, 0). Reading Position returns a copy, so
      /// changing the copy does not move the entry.
      /// </summary>
      public Point Position { get; set; }
    }
  }
}
