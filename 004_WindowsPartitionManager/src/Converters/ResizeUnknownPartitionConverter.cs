/*
 * WPF value converter whose two methods disregard all arguments and return null. A binding through
 * it always delivers null to its target.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 未知分区图转换器
    /// </summary>
    public class ResizeUnknownPartitionConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value and parameter are not used, so null is returned for any input, including
            // null.
            return default(object);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values pushed back from the target are also answered with null.
            return default(object);
        }
    }
}
