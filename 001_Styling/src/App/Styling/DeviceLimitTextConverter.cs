/*
 * Turns a LogonAuthData object into display text about device and point limits. Convert picks the
 * usage form when the binding parameter is "current" and the limit form otherwise. Each form then
 * chooses a localized format string by whether the device and point totals are positive.
 */
using CommonRegister.Models.HttpJsons;
using TS.Language;
using System;
using System.Globalization;
using System.Windows.Data;

namespace App.Styling
{
    internal sealed class DeviceLimitTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is LogonAuthData))
            {
                return null;
            }
            LogonAuthData authData = value as LogonAuthData;
            if (authData == null)
            {
                return null;
            }
            // The comparison lowercases the parameter first, so "Current" also selects the usage
            // text; any other or null parameter falls through to the limit text.
            if (parameter != null && parameter.ToString().ToLower() == "current")
            {
                return this.FormatUsage(authData);
            }
            return this.FormatLimit(authData);
        }

        private string FormatUsage(LogonAuthData data)
        {
            int totalPcs = data.total_pcs;
            int totalDevices = data.total_devices;
            int usedPcs = data.used_pcs;
            int usedDevices = data.used_devices;
            // A non-positive device total means devices are not counted, so only the used point
            // count is shown.
            if (totalDevices <= 0)
            {
                return string.Format("使用{0}点".Translate(), usedPcs);
            }
            return string.Format("使用{0}端{1}点".Translate(), usedDevices, usedPcs);
        }

        private string FormatLimit(LogonAuthData data)
        {
            int totalPcs = data.total_pcs;
            int totalDevices = data.total_devices;
            string text = "无限制".Translate();
            "上限".Translate();
            // A total of zero or less counts as unlimited; for example totalDevices 3 and totalPcs
            // 0 produces the three-device text joined to the unlimited text.
            if (totalDevices <= 0 && totalPcs <= 0)
            {
                return text;
            }
            if (totalPcs <= 0)
            {
                return string.Format("{0}端".Translate(), totalDevices) + "且" + text;
            }
            if (totalDevices <= 0)
            {
                return string.Format("使用{0}点".Translate(), totalPcs);
            }
            return string.Format("使用{0}端{1}点".Translate(), totalDevices, totalPcs);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
