/*
 * Converts byte counts, given as any object whose text parses as a double, into a scaled value or
 * into text in a size unit. The unit is either picked by GetUnitIndex in Auto mode or fixed by the
 * caller. Input is parsed through ObjectToDouble, which yields NaN on failure so the public
 * methods can fall back to the original text or to NaN. Output uses sizeNumberFormat, so the
 * decimal separator is always a dot and digits are never grouped.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Helper;
public partial class SizeStringHelper
{
    /// <summary>
    /// 大小数值的格式
    /// </summary>
    private static readonly System.Globalization.NumberFormatInfo sizeNumberFormat = new()
    {
        NumberDecimalSeparator = ".",
        NumberGroupSeparator = ""
    };

    #region double
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ByteToString(object value, byte digits = 2, SizeUnit unit = SizeUnit.Auto, bool showUnit = false)
    {
        var number = ObjectToDouble(value);
        // With showUnit the private double overload appends the unit symbol; without it, only the
        // scaled number is formatted; input that does not parse is returned as its own text.
        return !double.IsNaN(number) ? showUnit ? ByteToString(number, digits, unit) : ByteToValue(number, unit).ToString(GetFormatString(number, digits), sizeNumberFormat) : value.ToString();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static double ByteToValue(object value, SizeUnit unit = SizeUnit.Auto)
    {
        var number = ObjectToDouble(value);
        // In Auto mode, when the chosen divisor is the first table entry the number is returned
        // unscaled; any other entry divides it; a fixed unit indexes the divisor table by its enum
        // value.
        return !double.IsNaN(number) ? unit == SizeUnit.Auto ? _byteSizeUnits[GetUnitIndex(number)] is var _u && _byteSizeUnits[0] == _u ? number : number / _u : number / _byteSizeUnits[(byte)unit] : double.NaN;
    }
    [MethodImpl(MethodImplOptions.NoInlining)] private static string ByteToString(double value, byte digits = 2, SizeUnit unit = SizeUnit.Auto) => unit == SizeUnit.Auto ? _byteUnitSymbols[GetUnitIndex(value)] is var symbol && _byteUnitSymbols[0] == symbol ? $"{value.ToString(GetFormatString(value, digits), sizeNumberFormat)}{symbol}" : $"{ByteToValue(value, SizeUnit.Auto).ToString(GetFormatString(value, digits), sizeNumberFormat)}{symbol}" : $"{ByteToValue(value, unit).ToString(GetFormatString(value, digits), sizeNumberFormat)}{_byteUnitSymbols[(byte)unit]}";
    [MethodImpl(MethodImplOptions.NoInlining)] private static double ByteToValue(double value, SizeUnit unit = SizeUnit.Auto) => unit == SizeUnit.Auto ? _byteSizeUnits[GetUnitIndex(value)] is var _u && _byteSizeUnits[0] == _u ? value : value / _u : value / _byteSizeUnits[(byte)unit];
    /// <summary>
    /// With digits 2 this gives "N2", so 1.5 prints as "1.50"; with digits 0 it gives "G", which
    /// prints no fixed number of decimals.
    /// </summary>
    public static string GetFormatString(double value, byte digits = 2) => digits > 0 ? $"N{digits}" : "G";
    /// <summary>
    /// 3661 seconds, for example, gives "01:01:01"; NaN gives the text of NaN itself.
    /// </summary>
    public static string SecondsToHour(double seconds, byte digits = 2) => !double.IsNaN(seconds) ? TimeSpan.FromSeconds(seconds).ToString() : double.NaN.ToString();
    /// <summary>
    /// Parsing follows the current culture, unlike the fixed output format; non-numeric text gives
    /// NaN, and a null value throws when ToString is called on it.
    /// </summary>
    public static double ObjectToDouble(object value) => double.TryParse(value.ToString(), out var result) ? result : double.NaN;
    /// <summary>
    /// Text that does not parse, including a fractional value such as "2.5", gives 0.
    /// </summary>
    public static int ObjectToInt(object value) => int.TryParse(value.ToString(), out var result) ? result : 0;
    #endregion
}
