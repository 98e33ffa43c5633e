using System.Globalization;
using TS.Language;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The language the interface is shown in, from the user's interface culture.
    /// </summary>
    public static class LangSettingHelper
    {
        public static LangType CurrentLangType
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName != "zh")
                    return LangType.English;
                return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO")
                    ? LangType.TraditionalChinese : LangType.SimpleChinese;
            }
        }
    }
}
