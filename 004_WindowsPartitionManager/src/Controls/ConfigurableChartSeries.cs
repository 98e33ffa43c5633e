/*
 * Holds one chart series as bindable values: stroke, dash pattern, marker styling, hover, axis
 * choice, role and its list of ConfigurableChartPoint items. Field initializers supply the
 * non-zero defaults (thickness 2, marker size 10, marker stroke 1.25, circle markers, visible).
 * These initializers run for both constructors because neither constructor chains to the other.
 * The parameterless constructor starts with an empty point list, and the other takes a title and
 * copies a sequence of points into a new collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls;

public sealed class ConfigurableChartSeries : BindableBase
{
    private string title;

    private Brush stroke;

    private double thickness = 2.0;

    /// <summary>
    /// Starts null; the series carries no dash pattern until one is assigned.
    /// </summary>
    private DoubleCollection strokeDashArray;

    private bool isVisible = true;

    /// <summary>
    /// useSecondaryAxis, showMarkers and enableHover start false and must be set to true explicitly
    /// for each series.
    /// </summary>
    private bool useSecondaryAxis;

    private bool showMarkers;

    private double markerSize = 10.0;

    private Brush markerFill;

    private Brush markerStroke;

    private double markerStrokeThickness = 1.25;

    private ConfigurableChartMarkerShape markerShape = ConfigurableChartMarkerShape.Circle;

    private bool enableHover;

    /// <summary>
    /// Nullable, so leaving the radius unset (null) differs from a radius of 0.
    /// </summary>
    private double? hoverRadius;

    private ObservableCollection<ConfigurableChartPoint> points;

    /// <summary>
    /// What the series is for; null for a plain data series (see ConfigurableChartSeriesRoles).
    /// </summary>
    private string seriesRole;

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

    public Brush Stroke
    {
        get
        {
            return stroke;
        }
        set
        {
            SetProperty(ref stroke, value, "Stroke");
        }
    }

    public double Thickness
    {
        get
        {
            return thickness;
        }
        set
        {
            SetProperty(ref thickness, value, "Thickness");
        }
    }

    public DoubleCollection StrokeDashArray
    {
        get
        {
            return strokeDashArray;
        }
        set
        {
            SetProperty(ref strokeDashArray, value, "StrokeDashArray");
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

    public bool UseSecondaryAxis
    {
        get
        {
            return useSecondaryAxis;
        }
        set
        {
            SetProperty(ref useSecondaryAxis, value, "UseSecondaryAxis");
        }
    }

    public bool ShowMarkers
    {
        get
        {
            return showMarkers;
        }
        set
        {
            SetProperty(ref showMarkers, value, "ShowMarkers");
        }
    }

    public double MarkerSize
    {
        get
        {
            return markerSize;
        }
        set
        {
            SetProperty(ref markerSize, value, "MarkerSize");
        }
    }

    public Brush MarkerFill
    {
        get
        {
            return markerFill;
        }
        set
        {
            SetProperty(ref markerFill, value, "MarkerFill");
        }
    }

    public Brush MarkerStroke
    {
        get
        {
            return markerStroke;
        }
        set
        {
            SetProperty(ref markerStroke, value, "MarkerStroke");
        }
    }

    public double MarkerStrokeThickness
    {
        get
        {
            return markerStrokeThickness;
        }
        set
        {
            SetProperty(ref markerStrokeThickness, value, "MarkerStrokeThickness");
        }
    }

    public ConfigurableChartMarkerShape MarkerShape
    {
        get
        {
            return markerShape;
        }
        set
        {
            SetProperty(ref markerShape, value, "MarkerShape");
        }
    }

    public bool EnableHover
    {
        get
        {
            return enableHover;
        }
        set
        {
            SetProperty(ref enableHover, value, "EnableHover");
        }
    }

    public double? HoverRadius
    {
        get
        {
            return hoverRadius;
        }
        set
        {
            SetProperty(ref hoverRadius, value, "HoverRadius");
        }
    }

    /// <summary>
    /// Replacing Points goes through SetProperty; adding or removing points in the current
    /// collection raises that collection's own events instead.
    /// </summary>
    public ObservableCollection<ConfigurableChartPoint> Points
    {
        get
        {
            return points;
        }
        set
        {
            SetProperty(ref points, value, "Points");
        }
    }

    public string SeriesRole
    {
        get
        {
            return seriesRole;
        }
        set
        {
            SetProperty(ref seriesRole, value, "SeriesRole");
        }
    }

    public ConfigurableChartSeries()
    {
        points = new ObservableCollection<ConfigurableChartPoint>();
    }

    /// <summary>
    /// A series with its title and a copy of the given points.
    /// </summary>
    public ConfigurableChartSeries(string title, IEnumerable<ConfigurableChartPoint> points)
    {
        // Fields are written directly, so SetProperty is not involved while the object is being
        // built.
        this.title = title;
        // The ObservableCollection constructor copies the items, so later changes to the source
        // sequence do not reach Points, but the point objects themselves are shared with the
        // caller. A null points argument throws ArgumentNullException here.
        this.points = new ObservableCollection<ConfigurableChartPoint>(points);
    }
}
