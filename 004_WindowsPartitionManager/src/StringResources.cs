using TS.Language;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The interface texts by group, in the interface language.
    /// </summary>
    public static class StringResources
    {
        public static ShareStrings Share { get; } = new ShareStrings();

        /// <summary>
        /// Texts the screens share.
        /// </summary>
        public class ShareStrings
        {
            public string StrOperateFail => LanguageManager.Instance.GetString(nameof(StrOperateFail));
        }
    }
}
