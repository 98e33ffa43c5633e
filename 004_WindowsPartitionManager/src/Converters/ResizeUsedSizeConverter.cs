/*
 * WPF multi-value converter: Convert returns null whatever array of bound values it receives, and
 * ConvertBack returns a null array. The bound values do not reach the target through it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 已用空间大小值转换器
    /// </summary>
    public class ResizeUsedSizeConverter : IMultiValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The values array is never indexed, so an empty array, a null element or any count of
            // bindings all give null.
            return default(object);
        }

        /// <inheritdoc/>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // A null array is returned whatever the length of targetTypes.
            return default(object[]); ;
        }
    }
}
