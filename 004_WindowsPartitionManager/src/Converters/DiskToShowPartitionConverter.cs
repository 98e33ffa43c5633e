/*
 * Filters a bound disk's partitions for display, leaving out every partition whose usage is EFI or
 * whose type is SpecialPartition.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    public class DiskToShowPartitionConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null disk or a null partition list yields null, while a value of another type
            // throws on the cast; the filter runs lazily, each time the result is enumerated.
            return ((BackDiskInfo)value)?.Part_infos?.Where(e => e.Usage != BackPartitionUsage.EFI && e.Type != BackPartitionType.SpecialPartition);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
