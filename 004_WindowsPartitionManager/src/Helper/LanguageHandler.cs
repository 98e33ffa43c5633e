using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The interface texts by group and key.
    /// </summary>
    public static class LanguageHandler
    {
        /// <summary>
        /// The keys are unique across the groups, so the group only tells where the text belongs.
        /// </summary>
        public static string GetString(LanguageResType resType, string key)
        {
            return IoC.Get<ILanguageManager>().GetString(key);
        }
    }
}
