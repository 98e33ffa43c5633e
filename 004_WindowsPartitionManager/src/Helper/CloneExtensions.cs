using Newtonsoft.Json;
using WindowsPartitionManager.Models;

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
        /// The object as JSON.
        /// </summary>
        public static string ToJsonString(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static int ToInt32(this string text)
        {
            return int.Parse(text);
        }

        /// <summary>
        /// The name of the file system as the clone records write it.
        /// </summary>
        public static string GetFileSystemText(this FileSystemType fileSystem)
        {
            return fileSystem.ToString();
        }

        /// <summary>
        /// The state of a partition as the clone records write it: space and a system given to
        /// the target count as new.
        /// </summary>
        public static string GetDataCloneToFileState(this PartState state)
        {
            return (state == PartState.GIFT_SPACE || state == PartState.GIFT_SYS ? PartState.NEW : state).ToString();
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
