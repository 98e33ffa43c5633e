/*
 * Reports to a WPF binding whether a list of partition operations holds an operation of the type
 * named by the converter parameter. It yields false for a null, non-list or empty value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
	public class OperationTypeToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			List<PartitionOperation> list = value as List<PartitionOperation>;
			bool result = false;
			if (list == null || value == null || list.Count == 0)
			{
				return result;
			}
			string text = parameter.ToString();
			// The parameter must spell a PartitionOperationType member name, because Enum.Parse
			// throws on any other text.
			PartitionOperationType operationType = (PartitionOperationType)Enum.Parse(typeof(PartitionOperationType), text);
			return list.Any(p => p.Type == operationType);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
