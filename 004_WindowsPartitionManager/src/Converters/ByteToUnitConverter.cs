/*
 * WPF value converter that carries two settable properties, Digits and Unit, yet returns null in
 * both directions. Neither property affects any result, whatever value arrives from the binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Converters
{
    /// <summary>
    /// 将该转换器的用法为 {b:ByteToUnitConverter Digits=“Number”, Unit=“SizeUnit“}
    /// 这种写法是固定的，这样就可以将一个直接的的int或者SizeUnit的值转换成Binding的值
    /// 请不要将该类型作为单独的类型来进行使用，主要是你不知道他参数的来源
    /// </summary>
    public class ByteToUnitConverter:IValueConverter
    {
        /// <summary>
        /// A byte, so only 0 to 255 can be assigned. Convert does not read it.
        /// </summary>
        public byte Digits { get; set; }

        /// <summary>
        /// Stored but not read by either conversion, so any SizeUnit gives the same null result.
        /// </summary>
        public SizeUnit Unit { get; set; }

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => default(object);

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => default(object);
    }
}
