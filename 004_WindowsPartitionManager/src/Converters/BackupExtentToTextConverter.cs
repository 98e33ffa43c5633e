/*
 * WPF value converter that returns null in both directions. A bound value never reaches its target
 * through it; only null does.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 将备份映像信息转换成单独的映像类型
    /// </summary>
    public class BackupExtentToTextConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is not inspected, so every input, including null, produces null.
            return default(object);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack also discards its arguments and passes null to the source.
            return default(object);
        }

    }
}
