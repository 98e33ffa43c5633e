using System;
using System.Collections.Generic;
using TS.Language;
using TS.MvvmLight;
using WindowsPartitionManager.Global;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Singleton holding the current language and font settings for the interface; only reachable
    /// through Instance because the constructor is private.
    /// </summary>
    public class LanguageHelper : BindBase
    {
        public readonly Dictionary<string, string> _languageDic;
        bool _isArab;
        bool _isChinese;
        FontFamilyType _familyType;
        public bool IsArab { get => _isArab; set => _isArab = value; }
        public bool IsChinese { get => _isChinese; set => _isChinese = value; }
        public FontFamilyType FamilyType { get => _familyType; set => _familyType = value; }
#pragma warning disable 67
        /// <summary>
        /// Declared for subscribers but never raised in this class, hence the suppressed
        /// unused-event warning.
        /// </summary>
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;
#pragma warning restore 67
        LanguageItemInfo _info;
        public LanguageItemInfo LanguageInfo { get => _info; private set => _info = value; }

        public static LanguageHelper Instance
        {
            get
            {
                // Same double-checked lock pattern as GAHelper.Instance; both checks are needed to
                // keep a single instance under concurrent first access.
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                            instance = new LanguageHelper();
                    }
                }
                return instance;
            }
        }

        static readonly object lockObject = new object();
        static LanguageHelper instance;

        LanguageHelper()
        {

        }

        public void Init()
        {
        }

        public void ChangeLanguage(LanguageItemInfo language)
        {
            // A null language is ignored, leaving the current settings unchanged.
            if (language == null)
                return;
        }

        void OnLanguageChanged(object sender, LanguageChangedEventArgs e)
        {
        }

        public static string GetString(string key)
        {
            return LanguageManager.Instance.GetString(key);
        }

        /// <summary>
        /// The text of the key; with no string table shipped, the fallback text filled with the
        /// values.
        /// </summary>
        public static string GetString(string key, string fallback, params object[] args)
        {
            return args.Length == 0 ? fallback : string.Format(fallback, args);
        }

        /// <summary>
        /// The text shown when an action failed.
        /// </summary>
        public static string FailedTip => GetString(nameof(FailedTip), "Failed");

        public string GetStringFromResources(string key, string fallback)
        {
            return GetString(key, fallback);
        }

        /// <summary>
        /// The translation of the key; the key itself, as no translation table ships.
        /// </summary>
        public string Translate(string key)
        {
            return key;
        }

        /// <summary>
        /// The text shown when a backup folder can't be made.
        /// </summary>
        public string CreateDirError => GetString(nameof(CreateDirError));

        /// <summary>
        /// The text shown when an old backup file can't be deleted.
        /// </summary>
        public string UnableToDeleteDir => GetString(nameof(UnableToDeleteDir));
    }
}
