using System.Collections.Generic;
using System.Globalization;
using TS.Language;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The texts of the partition manager in the interface language, looked up by key.
    /// </summary>
    public static class TsLocalization
    {
        public static string FindStringByLocal(string key)
        {
            return LanguageManager.Instance.GetString(key);
        }

        public static bool CurrentLanguageIsChinese => LanguageHelper.Instance.IsChinese;

        /// <summary>
        /// The interface language's culture name.
        /// </summary>
        public static string CurrentLanguageType => CultureInfo.CurrentUICulture.Name;

        public static Dictionary<string, LanguageInfo> LanguageInfoDic => new Dictionary<string, LanguageInfo>
        {
            [CurrentLanguageType] = new LanguageInfo(CultureInfo.CurrentUICulture)
        };

        public class LanguageInfo
        {
            private readonly CultureInfo culture;

            public LanguageInfo(CultureInfo culture)
            {
                this.culture = culture;
            }

            /// <summary>
            /// The language's name, for the log.
            /// </summary>
            public string EnglishName => this.culture.EnglishName;
        }
    }
}
