using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// Settings every dialog window takes over from the program before its XAML is loaded.
    /// </summary>
    public static class DialogExtensions
    {
        /// <summary>
        /// Gives the window the interface language: its culture for formatting, and right-to-left
        /// layout for Arabic.
        /// </summary>
        public static void SetLanguageDictionary(this Window window)
        {
            window.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
            window.FlowDirection = LanguageHelper.Instance.IsArab ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
    }
}
