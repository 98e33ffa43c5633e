/*
 * Holds one chart point as bindable values: its X and Y values, an optional secondary value,
 * segment key, label and progress, popup text, and marker and hover settings. Every setter goes
 * through SetProperty with the property name passed as a string. The constructor gives PopupLines
 * an empty collection, so a new point has no popup lines instead of a null list, while PopupTitle
 * starts null.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls;

public sealed class ConfigurableChartPoint : BindableBase
{
    private double x;

    private double y;

    /// <summary>
    /// Nullable, like the other optional numbers below, so a value that was never given (null)
    /// stays distinct from 0.
    /// </summary>
    private double? secondaryValue;

    private string segmentKey;

    private string segmentLabel;

    private double? segmentProgress;

    private string popupTitle;

    /// <summary>
    /// Editing these lines in place raises the collection's own change events; only assigning a new
    /// collection goes through the PopupLines setter.
    /// </summary>
    private ObservableCollection<string> popupLines;

    /// <summary>
    /// These marker and hover fields share their names with settings on ConfigurableChartSeries,
    /// but here they are nullable or reference types, so each one starts as null on a new point.
    /// </summary>
    private Brush markerFill;

    private Brush markerStroke;

    private double? markerSize;

    /// <summary>
    /// A nullable enum, so that an unset shape (null) can be told apart from the enum's first
    /// member.
    /// </summary>
    private ConfigurableChartMarkerShape? markerShape;

    private double? hoverRadius;

    public double X
    {
        get
        {
            return x;
        }
        set
        {
            SetProperty(ref x, value, "X");
        }
    }

    public double Y
    {
        get
        {
            return y;
        }
        set
        {
            SetProperty(ref y, value, "Y");
        }
    }

    public double? SecondaryValue
    {
        get
        {
            return secondaryValue;
        }
        set
        {
            SetProperty(ref secondaryValue, value, "SecondaryValue");
        }
    }

    public string SegmentKey
    {
        get
        {
            return segmentKey;
        }
        set
        {
            SetProperty(ref segmentKey, value, "SegmentKey");
        }
    }

    public string SegmentLabel
    {
        get
        {
            return segmentLabel;
        }
        set
        {
            SetProperty(ref segmentLabel, value, "SegmentLabel");
        }
    }

    public double? SegmentProgress
    {
        get
        {
            return segmentProgress;
        }
        set
        {
            SetProperty(ref segmentProgress, value, "SegmentProgress");
        }
    }

    public string PopupTitle
    {
        get
        {
            return popupTitle;
        }
        set
        {
            SetProperty(ref popupTitle, value, "PopupTitle");
        }
    }

    public ObservableCollection<string> PopupLines
    {
        get
        {
            return popupLines;
        }
        set
        {
            SetProperty(ref popupLines, value, "PopupLines");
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

    public double? MarkerSize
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

    public ConfigurableChartMarkerShape? MarkerShape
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

    public ConfigurableChartPoint()
    {
        popupLines = new ObservableCollection<string>();
    }
}
