// Stand-in for the outside localisation library TS.Language: the types of its language settings.
using System;

namespace TS.Language
{
    /// <summary>
    /// One language the interface can show.
    /// </summary>
    public class LanguageItemInfo
    {
    }

    public class LanguageChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The font family a language is shown in.
    /// </summary>
    public enum FontFamilyType
    {
    }

    /// <summary>
    /// The languages the library has texts for.
    /// </summary>
    public enum LangType
    {
        English,
        SimpleChinese,
        TraditionalChinese
    }
}
