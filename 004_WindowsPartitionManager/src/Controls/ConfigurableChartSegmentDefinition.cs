/*
 * Describes one chart segment by key and label, with a visibility flag and two parallel groups of
 * optional figures. One group is plain and the other is prefixed Secondary. Each group holds an
 * average, an abnormal value and a reference minimum and maximum. Every figure is a nullable
 * double, so null means the figure was not supplied, which is distinct from zero.
 */
namespace WindowsPartitionManager.Controls
{
public sealed class ConfigurableChartSegmentDefinition : BindableBase
{
string key;

string label;

/// <summary>
/// Segments start visible until IsVisible is set to false.
/// </summary>
bool isVisible = true;

double? averageValue;

double? abnormalValue;

double? referenceMinimum;

double? referenceMaximum;

/// <summary>
/// The Secondary group mirrors the four primary figures above one for one and is set independently
/// of them.
/// </summary>
double? secondaryAverageValue;

double? secondaryAbnormalValue;

double? secondaryReferenceMinimum;

double? secondaryReferenceMaximum;

public string Key
{
get { return key; }
set { Set(ref key, value); }
}

public string Label
{
get { return label; }
set { Set(ref label, value); }
}

public bool IsVisible
{
get { return isVisible; }
set { Set(ref isVisible, value); }
}

public double? AverageValue
{
get { return averageValue; }
set { Set(ref averageValue, value); }
}

public double? AbnormalValue
{
get { return abnormalValue; }
set { Set(ref abnormalValue, value); }
}

public double? ReferenceMinimum
{
get { return referenceMinimum; }
set { Set(ref referenceMinimum, value); }
}

public double? ReferenceMaximum
{
get { return referenceMaximum; }
set { Set(ref referenceMaximum, value); }
}

public double? SecondaryAverageValue
{
get { return secondaryAverageValue; }
set { Set(ref secondaryAverageValue, value); }
}

public double? SecondaryAbnormalValue
{
get { return secondaryAbnormalValue; }
set { Set(ref secondaryAbnormalValue, value); }
}

public double? SecondaryReferenceMinimum
{
get { return secondaryReferenceMinimum; }
set { Set(ref secondaryReferenceMinimum, value); }
}

public double? SecondaryReferenceMaximum
{
get { return secondaryReferenceMaximum; }
set { Set(ref secondaryReferenceMaximum, value); }
}
}
}
