// Stand-in for the outside localisation library TS.Language: no translation table ships here, so a
// text is its own translation.
namespace TS.Language
{
    public static class LanguageExtensions
    {
        /// <summary>
        /// Returns the text for the current language; with no table loaded that is the key itself.
        /// </summary>
        public static string Translate(this string key)
        {
            return key;
        }
    }
}
