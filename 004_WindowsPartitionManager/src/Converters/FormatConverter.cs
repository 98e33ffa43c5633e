/*
 * Builds text with string.Format, taking the first bound value as the format and all later values
 * as its arguments.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using WindowsPartitionManager.Cleaner;
using WindowsPartitionManager.Core;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    public class FormatConverter: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = default(object);
            try
            {
                // Any failure is swallowed and null is returned: a non-string format, or "{0} of
                // {1}" bound with only one argument, both give null.
                result = string.Format((string)values[0], values.Skip(1).ToArray());
            }
            catch
            { }
            return result;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
