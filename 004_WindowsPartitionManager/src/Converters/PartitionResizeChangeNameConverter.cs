/*
 * Formats a partition as its name followed by its file system type in parentheses, such as
 * "Data(NTFS)". It returns null for anything that is not a PartitionInfo.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
	internal class PartitionResizeChangeNameConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			PartitionInfo partitionInfo = value as PartitionInfo;
			if (partitionInfo == null)
			{
				return null;
			}
			return $"{partitionInfo.Name}({partitionInfo.System_type.ToString()})";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
