using Newtonsoft.Json;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Conversions the clone pages apply to texts and sizes.
    /// </summary>
    public static class CloneExtensions
    {
        /// <summary>
        /// The JSON text as an object; null for an empty text.
        /// </summary>
        public static T JsonStringToEntity<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json ?? string.Empty);
        }

        /// <summary>
        /// A speed in MB per second as text, such as "12.50M/s".
        /// </summary>
        public static string GetSpeedString(this double speedMB)
        {
            return speedMB.ToString("0.00") + "M/s";
        }

        /// <summary>
        /// The size rounded up to whole 4 KB blocks.
        /// </summary>
        public static long AdjusteBlock(this long bytes)
        {
            return (bytes + 4095) / 4096 * 4096;
        }

        /// <summary>
        /// The size in the unit ('K', 'M', 'G' or 'T'), with no decimals left over.
        /// </summary>
        public static string ParseByteToString(this long bytes, char unit, bool showUnit)
        {
            SizeUnit sizeUnit = unit == 'T' ? SizeUnit.TB : unit == 'G' ? SizeUnit.GB : unit == 'M' ? SizeUnit.MB : SizeUnit.KB;
            return SizeStringHelper.ByteToString(bytes, 0, sizeUnit, showUnit);
        }
    }
}
