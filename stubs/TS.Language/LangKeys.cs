// Stand-in for the outside localisation library TS.Language: its text keys and message box.
using System.Windows;

namespace TS.Language
{
    public enum LangKeys
    {
        WindowsAppNotExist
    }

    public static class LangKeysExtensions
    {
        /// <summary>
        /// The text of a key in the current language.
        /// </summary>
        public static string ToLangKeyValue(this LangKeys key)
        {
            return key.ToString().Translate();
        }
    }

    public static class MyMessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }
}
