/*
 * Shows an element when the bound value, as trimmed text, matches one of the '|'-separated entries
 * in the converter parameter, or, when there is no parameter, whenever that text is non-empty; any
 * exception during the check yields Collapsed.
 */
using TS.Language;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace App.Styling
{
    internal sealed class StringInListVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value is treated as empty text, so it matches an empty entry such as the
            // middle of "a||b".
            string text = string.Empty;
            if (value != null)
            {
                text = value.ToString().Trim();
            }
            object result;
            try
            {
                if (parameter == null)
                {
                    result = ((!string.IsNullOrEmpty(text)) ? Visibility.Visible : Visibility.Collapsed);
                    return result;
                }
                // Entries are not trimmed and matching ignores case under the current culture, so
                // value " user " with parameter "Admin|User" is Visible, while "Admin| User" would
                // not match.
                string[] accepted = parameter.ToString().Split(new char[]
                {
                    '|'
                });
                bool found = false;
                foreach (string item in accepted)
                {
                    if (text.Equals(item, StringComparison.CurrentCultureIgnoreCase))
                    {
                        found = true;
                        break;
                    }
                }
                result = ((!found) ? Visibility.Collapsed : Visibility.Visible);
            }
            catch
            {
                result = Visibility.Collapsed;
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
