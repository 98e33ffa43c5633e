/*
 * Describes a filled band on a chart between Minimum and Maximum. The band is tied to a segment
 * key and can be assigned to the secondary axis. Its extent uses nullable StartX and EndX plus
 * StartRatio and EndRatio, which start at 0. Setters write through the inherited Set helper.
 */
using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
public sealed class ConfigurableChartRangeBand : BindableBase
{
string segmentKey;

double minimum;

/// <summary>
/// Both bounds start at 0, and each setter stores its value independently of the other.
/// </summary>
double maximum;

Brush fill;

/// <summary>
/// Bands start visible until IsVisible is set to false.
/// </summary>
bool isVisible = true;

bool useSecondaryAxis;

double? startX;

double? endX;

double startRatio;

double endRatio;

public string SegmentKey
{
get { return segmentKey; }
set { Set(ref segmentKey, value); }
}

public double Minimum
{
get { return minimum; }
set { Set(ref minimum, value); }
}

public double Maximum
{
get { return maximum; }
set { Set(ref maximum, value); }
}

public Brush Fill
{
get { return fill; }
set { Set(ref fill, value); }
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
}
}
