/*
 * Holds one popup line template string, defaulting to the positional form "{0}: {1}".
 */
namespace WindowsPartitionManager.Controls
{
public sealed class ConfigurableChartPopupTemplateLine : BindableBase
{
string template = "{0}: {1}";

public string Template
{
get { return template; }
set { Set(ref template, value); }
}
}
}
