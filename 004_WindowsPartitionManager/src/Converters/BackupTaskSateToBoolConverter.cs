/*
 * WPF value converter whose Convert and ConvertBack both return null. No input yields a bool: the
 * target gets null in every case.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 将备份任务的状态转换为布尔值
    /// </summary>
    public class BackupTaskSateToBoolConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value, parameter and culture are all left unread, and null comes back every
            // time.
            return default(object);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse direction likewise returns null for any target value.
            return default(object);
        }

    }
}
