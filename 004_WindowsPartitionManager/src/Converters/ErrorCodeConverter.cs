/*
 * Turns a multi-binding into display text through GlobalValues.GetString: values[0] must be a
 * string key and values[1] an object array of arguments, or the casts throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Core;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    public class ErrorCodeConverter:IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return GlobalValues.GetString((string)values[0], (Object[])values[1]);         
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
