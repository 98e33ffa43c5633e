/*
 * Turns a collection of partitions into their mount point strings for display. Blank ones are
 * dropped, as are placeholders containing "NO LETTER", its Chinese-text counterpart, or "<System
 * Partition>".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
	public class PartitionToMountStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			// The query is deferred, so it reads the collection when the binding enumerates it. A
			// null value makes Where throw ArgumentNullException.
			return from p in (IEnumerable<PartitionInfo>)value
				where !string.IsNullOrWhiteSpace(p.Mount_point) && !p.Mount_point.Contains("NO LETTER") && !p.Mount_point.Contains("没有盘符") && !p.Mount_point.Contains("<System Partition>")
				select p into m
				select m.Mount_point;
		}

		public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
}
