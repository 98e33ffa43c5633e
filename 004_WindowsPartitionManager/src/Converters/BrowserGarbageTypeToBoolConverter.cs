/*
 * WPF value converter that returns null from both Convert and ConvertBack. No comparison with the
 * parameter is made, so the bound state does not depend on the value supplied.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TS.Language;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 将垃圾浏览器类型是否与此处一致
    /// </summary>
    public class BrowserGarbageTypeToBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Neither value nor parameter is examined, so the result is null even when they are
            // equal.
            return default(object);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack returns null for every value coming back from the target.
            return default(object);
        }

    }
}
