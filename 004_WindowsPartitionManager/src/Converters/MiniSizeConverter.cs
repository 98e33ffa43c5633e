/*
 * Ignores the bound value and always returns GlobalValues.MiniPartitionSize, so the binding only
 * pulls that shared size into the view; ConvertBack passes its value straight through.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Core;

namespace WindowsPartitionManager.Converters
{
    public class MiniSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GlobalValues.MiniPartitionSize;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
