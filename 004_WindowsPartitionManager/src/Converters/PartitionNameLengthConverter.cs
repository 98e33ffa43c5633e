/*
 * Sizes a partition-name column from the available width in values[1] and the name's measured
 * width in 12-point Microsoft YaHei at the main window's DPI. It returns 0 when the width is NaN,
 * the name is null or a cast fails.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
	public class PartitionNameLengthConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			string text = null;
			try
			{
				if (double.IsNaN((double)values[1]) || ((double)values[1] == 0.0 && values[1].ToString() != "0"))
				{
					return 0;
				}
				text = ((PartitionInfo)values[0]).Name;
				if (text == null)
				{
					return 0;
				}
			}
			catch
			{
				return 0;
			}
			// The thresholds are 10% and 40% of the width, and the name needs its measured width
			// plus 10. For width 200, a 50-wide name returns 60 and a 100-wide name returns 80.
			double width = (double)values[1];
			double value = width * 0.1;
			double num = width * 0.4;
			FormattedText formattedText = new FormattedText(text, culture, FlowDirection.LeftToRight, new Typeface("Microsoft YaHei"), 12.0, new SolidColorBrush(Colors.Black), VisualTreeHelper.GetDpi(Window.GetWindow(Application.Current.MainWindow)).PixelsPerDip);
			double num2 = formattedText.Width + 10.0;
			formattedText.Trimming = TextTrimming.CharacterEllipsis;
			if (width <= formattedText.Width + 2.0)
			{
				return width - 2.0;
			}
			if (num2 <= num)
			{
				return num2;
			}
			if (num2 <= width)
			{
				return num;
			}
			// Here the name fits but its padding does not, so the padded width is returned even
			// above the available width: width 100 with a 95-wide name gives 105.
			num = width;
			if (num2 - 10.0 <= num)
			{
				return num2;
			}
			if (num2 <= width - value)
			{
				return width - value;
			}
			return num;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
