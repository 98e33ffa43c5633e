/*
 * Shows only the last segment of a bound path through Path.GetFileName, so a path ending in a
 * separator gives an empty string and null gives null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using WindowsPartitionManager.Cleaner;
using WindowsPartitionManager.Core;

namespace WindowsPartitionManager.Converters
{
    public class FilePathToFileNameConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Path.GetFileName((string)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
