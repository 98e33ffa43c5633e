/*
 * Holds the settings of one chart axis as bindable values: range, ticks, label format, visibility
 * flags, brushes and font sizes. ConfigurableChartAxisTick pairs a numeric Value with its Label
 * text, and ConfigurableChartAxis keeps those ticks in its Ticks collection next to the range and
 * styling values. Every setter in both types goes through SetProperty with the property name
 * passed as a string, so that string has to be renamed along with the property.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls;

/// <summary>
/// Holds a numeric Value and its Label text; a new tick starts with 0 and null.
/// </summary>
public sealed class ConfigurableChartAxisTick : BindableBase
{
    private double value;

    private string label;

    public double Value
    {
        get
        {
            return value;
        }
        set
        {
            // this.value is needed because the setter's implicit parameter is also called value
            // and would otherwise hide the field.
            SetProperty(ref this.value, value, "Value");
        }
    }

    public string Label
    {
        get
        {
            return label;
        }
        set
        {
            SetProperty(ref label, value, "Label");
        }
    }
}
public sealed class ConfigurableChartAxis : BindableBase
{
    private string title;

    /// <summary>
    /// The four display flags start true and must be switched off explicitly, unlike the numeric
    /// settings below, which start at 0 or null.
    /// </summary>
    private bool isVisible = true;

    private bool showLabels = true;

    private bool showAxisLine = true;

    private bool showGridLines = true;

    /// <summary>
    /// Minimum and Maximum are nullable so that an unset bound (null) stays distinct from an
    /// explicit bound of 0; both start null.
    /// </summary>
    private double? minimum;

    private double? maximum;

    /// <summary>
    /// Interval, DesiredTickCount and both font sizes start at 0, and their setters accept any
    /// value, including 0 and negatives.
    /// </summary>
    private double interval;

    private int desiredTickCount;

    private string labelFormat;

    private Brush axisBrush;

    private Brush labelBrush;

    private double labelFontSize;

    private double titleFontSize;

    private ObservableCollection<ConfigurableChartAxisTick> ticks;

    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            SetProperty(ref title, value, "Title");
        }
    }

    public bool IsVisible
    {
        get
        {
            return isVisible;
        }
        set
        {
            SetProperty(ref isVisible, value, "IsVisible");
        }
    }

    public bool ShowLabels
    {
        get
        {
            return showLabels;
        }
        set
        {
            SetProperty(ref showLabels, value, "ShowLabels");
        }
    }

    public bool ShowAxisLine
    {
        get
        {
            return showAxisLine;
        }
        set
        {
            SetProperty(ref showAxisLine, value, "ShowAxisLine");
        }
    }

    public bool ShowGridLines
    {
        get
        {
            return showGridLines;
        }
        set
        {
            SetProperty(ref showGridLines, value, "ShowGridLines");
        }
    }

    public double? Minimum
    {
        get
        {
            return minimum;
        }
        set
        {
            SetProperty(ref minimum, value, "Minimum");
        }
    }

    public double? Maximum
    {
        get
        {
            return maximum;
        }
        set
        {
            SetProperty(ref maximum, value, "Maximum");
        }
    }

    public double Interval
    {
        get
        {
            return interval;
        }
        set
        {
            SetProperty(ref interval, value, "Interval");
        }
    }

    public int DesiredTickCount
    {
        get
        {
            return desiredTickCount;
        }
        set
        {
            SetProperty(ref desiredTickCount, value, "DesiredTickCount");
        }
    }

    public string LabelFormat
    {
        get
        {
            return labelFormat;
        }
        set
        {
            SetProperty(ref labelFormat, value, "LabelFormat");
        }
    }

    public Brush AxisBrush
    {
        get
        {
            return axisBrush;
        }
        set
        {
            SetProperty(ref axisBrush, value, "AxisBrush");
        }
    }

    public Brush LabelBrush
    {
        get
        {
            return labelBrush;
        }
        set
        {
            SetProperty(ref labelBrush, value, "LabelBrush");
        }
    }

    public double LabelFontSize
    {
        get
        {
            return labelFontSize;
        }
        set
        {
            SetProperty(ref labelFontSize, value, "LabelFontSize");
        }
    }

    public double TitleFontSize
    {
        get
        {
            return titleFontSize;
        }
        set
        {
            SetProperty(ref titleFontSize, value, "TitleFontSize");
        }
    }

    /// <summary>
    /// Assigning Ticks replaces the whole collection through SetProperty, while adding or removing
    /// ticks in the existing collection raises that ObservableCollection's own CollectionChanged
    /// and never reaches this setter.
    /// </summary>
    public ObservableCollection<ConfigurableChartAxisTick> Ticks
    {
        get
        {
            return ticks;
        }
        set
        {
            SetProperty(ref ticks, value, "Ticks");
        }
    }

    /// <summary>
    /// Gives each axis its own empty Ticks collection and two opaque grey brushes, the label brush
    /// a little lighter (92 per channel) than the axis brush (84). The fields are assigned
    /// directly, so SetProperty is not called while the object is built.
    /// </summary>
    public ConfigurableChartAxis()
    {
        ticks = new ObservableCollection<ConfigurableChartAxisTick>();
        axisBrush = new SolidColorBrush(Color.FromRgb(84, 84, 84));
        labelBrush = new SolidColorBrush(Color.FromRgb(92, 92, 92));
    }
}
