// Stand-in for the outside localisation library TS.Language: the current language's string table.
using System;

namespace TS.Language
{
    public class LanguageManager
    {
        public static LanguageManager Instance { get; } = new LanguageManager();

#pragma warning disable 67
        /// <summary>
        /// Raised when the interface language changes; only one language is shown here.
        /// </summary>
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;
#pragma warning restore 67

        /// <summary>
        /// The text of the key in the current language; with no table loaded, the key itself.
        /// </summary>
        public string GetString(string key)
        {
            return key.Translate();
        }

        /// <summary>
        /// The text of the key in the current language.
        /// </summary>
        public static string GetValueByKey(string key)
        {
            return Instance.GetString(key);
        }
    }
}
