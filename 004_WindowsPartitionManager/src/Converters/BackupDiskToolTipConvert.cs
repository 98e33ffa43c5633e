/*
 * WPF value converter whose two directions ignore every argument and return null. Any binding that
 * uses it therefore hands its target null, whatever value is bound.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 将映像信息集合转换为信息
    /// </summary>
    public class BackupDiskToolTipConvert : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // None of value, targetType, parameter or culture is read, so the result is null for
            // any input, null included.
            return default(object);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back from the target also yields null, whatever value comes back from it.
            return default(object);
        }

    }
}
