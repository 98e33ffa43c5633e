using System;

namespace WindowsPartitionManager.Helper;

/// <summary>
/// The unit of a size text; the value indexes the unit tables, Auto picks the largest unit that fits.
/// </summary>
public enum SizeUnit : byte
{
    B,
    KB,
    MB,
    GB,
    TB,
    PB,
    Auto = byte.MaxValue
}

public partial class SizeStringHelper
{
    private static readonly double[] _byteSizeUnits = { 1d, 1024d, Math.Pow(1024, 2), Math.Pow(1024, 3), Math.Pow(1024, 4), Math.Pow(1024, 5) };

    private static readonly string[] _byteUnitSymbols = { "B", "KB", "MB", "GB", "TB", "PB" };

    /// <summary>
    /// The largest unit not above the value, so 1536 bytes is shown in KB.
    /// </summary>
    private static int GetUnitIndex(double value)
    {
        int index = 0;
        while (index < _byteSizeUnits.Length - 1 && Math.Abs(value) >= _byteSizeUnits[index + 1])
        {
            index++;
        }
        return index;
    }
}
