/*
 * Holds the look and text templates of a chart popup: brushes, font sizes, corner radius, padding,
 * a title template, a list of line templates and a value mode. The title template uses the
 * positional slots {0} and {1}. The constructor seeds four line templates whose placeholders are
 * named fields with format specifiers, so {Nominal:F2} asks for two decimals and
 * {DeviationPercent:F1} for one. Every setter passes through the inherited Set helper.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace WindowsPartitionManager.Controls
{
public sealed class ConfigurableChartPopupSettings : BindableBase
{
/// <summary>
/// Enabled by default, while the three brushes start null until assigned.
/// </summary>
bool isEnabled = true;

Brush background;

Brush borderBrush;

Brush foreground;

/// <summary>
/// Both font sizes and the corner radius default to 12, and the padding defaults to 10 on all four
/// sides.
/// </summary>
double titleFontSize = 12d;

double textFontSize = 12d;

double cornerRadius = 12d;

Thickness padding = new Thickness(10d);

string titleTemplate = "{0}: {1}";

ObservableCollection<ConfigurableChartPopupTemplateLine> lineTemplates;

/// <summary>
/// Defaults to Nominal, which matches the first seeded line template.
/// </summary>
ConfigurableChartPopupValueMode valueMode = ConfigurableChartPopupValueMode.Nominal;

public ConfigurableChartPopupSettings()
{
// Each instance builds its own collection, so editing one settings object's lines does not touch
// another's.
lineTemplates = new ObservableCollection<ConfigurableChartPopupTemplateLine>(new ConfigurableChartPopupTemplateLine[]{new ConfigurableChartPopupTemplateLine{Template = "Nominal: {Nominal:F2}"}, new ConfigurableChartPopupTemplateLine{Template = "Raw: {Raw:F2}"}, new ConfigurableChartPopupTemplateLine{Template = "Deviation: {DeviationPercent:F1} %"}, new ConfigurableChartPopupTemplateLine{Template = "CV: {VariationPercent:F2}"}});
}

public bool IsEnabled
{
get { return isEnabled; }
set { Set(ref isEnabled, value); }
}

public Brush Background
{
get { return background; }
set { Set(ref background, value); }
}

public Brush BorderBrush
{
get { return borderBrush; }
set { Set(ref borderBrush, value); }
}

public Brush Foreground
{
get { return foreground; }
set { Set(ref foreground, value); }
}

public double TitleFontSize
{
get { return titleFontSize; }
set { Set(ref titleFontSize, value); }
}

public double TextFontSize
{
get { return textFontSize; }
set { Set(ref textFontSize, value); }
}

public double CornerRadius
{
get { return cornerRadius; }
set { Set(ref cornerRadius, value); }
}

public Thickness Padding
{
get { return padding; }
set { Set(ref padding, value); }
}

public string TitleTemplate
{
get { return titleTemplate; }
set { Set(ref titleTemplate, value); }
}

public ObservableCollection<ConfigurableChartPopupTemplateLine> LineTemplates
{
get { return lineTemplates; }
// Setting this swaps the whole collection object; adding or removing items in the current
// collection does not go through this setter.
set { Set(ref lineTemplates, value); }
}

public ConfigurableChartPopupValueMode ValueMode
{
get { return valueMode; }
set { Set(ref valueMode, value); }
}
}
}
