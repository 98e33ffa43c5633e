using System.Globalization;

namespace WindowsPartitionManager.Controls
{
    /// <summary>
    /// Size texts of the size input boxes.
    /// </summary>
    public static class Stack
    {
        private const double T = 0x10000000000;
        private const double G = 0x40000000;
        private const double M = 0x100000;

        /// <summary>
        /// A byte count in the largest binary unit it fills, the way UpDownTextBox reads it back:
        /// 2 GiB gives "2G", 1.5 MiB "1.5M", 512 bytes "512".
        /// </summary>
        public static string AutoDisplayFormat(double value)
        {
            var size = System.Math.Abs(value);
            if (size >= T)
            {
                return Format(value / T) + "T";
            }
            if (size >= G)
            {
                return Format(value / G) + "G";
            }
            if (size >= M)
            {
                return Format(value / M) + "M";
            }
            return Format(value);
        }

        private static string Format(double value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }
}
