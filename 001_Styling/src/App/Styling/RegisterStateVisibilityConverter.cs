/*
 * Maps a RegisterState value to a Visibility, showing the bound element only in the CanRegister
 * and RegisterSuccess states and collapsing it in every other state, including values outside the
 * listed ones.
 */
using TS.Language;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
namespace App.Styling
{
    internal sealed class RegisterStateVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly, so a null or a value of another type throws instead
            // of producing a visibility.
            switch ((RegisterState)value)
            {
                case RegisterState.None:
                    return Visibility.Collapsed;
                case RegisterState.CanRegister:
                    return Visibility.Visible;
                case RegisterState.IsRegisting:
                    return Visibility.Collapsed;
                case RegisterState.RegisterSuccess:
                    return Visibility.Visible;
                case RegisterState.RegisterOutOffNetWork:
                    return Visibility.Collapsed;
                case RegisterState.RegisterFailed:
                    return Visibility.Collapsed;
                case RegisterState.BlackOrWithOutAccount:
                    return Visibility.Collapsed;
                default:
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Conversion is one-way; binding back to the source throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
