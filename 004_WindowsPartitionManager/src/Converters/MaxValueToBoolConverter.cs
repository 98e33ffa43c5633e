/*
 * Returns true only when the bound double is exactly zero: 0.0 gives true and 0.001 false, while
 * an int or null throws on unboxing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WindowsPartitionManager.Converters
{
    public class MaxValueToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((double)value) == 0;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
