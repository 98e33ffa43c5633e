/*
 * Holds the settings for one labelled guide line on a chart: its value, text, brushes, thickness,
 * dash pattern, axis choice, extent and label placement. Every setter writes through the inherited
 * Set helper rather than assigning its field directly. StartX and EndX are nullable, while
 * StartRatio and EndRatio are plain doubles that start at 0.
 */
using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
public sealed class ConfigurableChartGuideLine : BindableBase
{
string segmentKey;

string text;

double value;

Brush stroke;

Brush textBrush;

double thickness;

DoubleCollection dashArray;

/// <summary>
/// Starts true, so a newly created guide line is shown until IsVisible is set to false.
/// </summary>
bool isVisible = true;

bool useSecondaryAxis;

/// <summary>
/// Null means no start coordinate was given, unlike StartRatio, which always holds a number.
/// </summary>
double? startX;

double? endX;

double startRatio;

double endRatio;

double textFontSize;

/// <summary>
/// Defaults to Bottom, while Thickness and TextFontSize start at 0 until set.
/// </summary>
ConfigurableGuideLabelAlignment labelAlignment = ConfigurableGuideLabelAlignment.Bottom;

public string SegmentKey
{
get { return segmentKey; }
set { Set(ref segmentKey, value); }
}

public string Text
{
get { return text; }
set { Set(ref text, value); }
}

public double Value
{
// The field must be reached through this because the setter's implicit value parameter shadows the
// field of the same name.
get { return this.value; }
set { Set(ref this.value, value); }
}

public Brush Stroke
{
get { return stroke; }
set { Set(ref stroke, value); }
}

public Brush TextBrush
{
get { return textBrush; }
set { Set(ref textBrush, value); }
}

public double Thickness
{
get { return thickness; }
set { Set(ref thickness, value); }
}

public DoubleCollection DashArray
{
get { return dashArray; }
set { Set(ref dashArray, value); }
}

public bool IsVisible
{
get { return isVisible; }
set { Set(ref isVisible, value); }
}

public bool UseSecondaryAxis
{
get { return useSecondaryAxis; }
set { Set(ref useSecondaryAxis, value); }
}

public double? StartX
{
get { return startX; }
set { Set(ref startX, value); }
}

public double? EndX
{
get { return endX; }
set { Set(ref endX, value); }
}

public double StartRatio
{
get { return startRatio; }
set { Set(ref startRatio, value); }
}

public double EndRatio
{
get { return endRatio; }
set { Set(ref endRatio, value); }
}

public double TextFontSize
{
get { return textFontSize; }
set { Set(ref textFontSize, value); }
}

public ConfigurableGuideLabelAlignment LabelAlignment
{
get { return labelAlignment; }
set { Set(ref labelAlignment, value); }
}
}
}
