/*
 * Holds one legend entry as bindable values: its text, stroke and fill brushes, glyph type and
 * visibility, each set through SetProperty with its name passed as a string.
 */
using System.Windows.Media;

namespace WindowsPartitionManager.Controls;

public sealed class ConfigurableChartLegendItem : BindableBase
{
    private string text;

    private Brush stroke;

    private Brush fill;

    /// <summary>
    /// No initializer, so the glyph type starts at the enum's default (zero) value.
    /// </summary>
    private ConfigurableLegendGlyphType glyphType;

    /// <summary>
    /// Only isVisible has an initializer; text and both brushes start null.
    /// </summary>
    private bool isVisible = true;

    public string Text
    {
        get
        {
            return text;
        }
        set
        {
            SetProperty(ref text, value, "Text");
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

    public Brush Fill
    {
        get
        {
            return fill;
        }
        set
        {
            SetProperty(ref fill, value, "Fill");
        }
    }

    public ConfigurableLegendGlyphType GlyphType
    {
        get
        {
            return glyphType;
        }
        set
        {
            SetProperty(ref glyphType, value, "GlyphType");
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
}
