namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Looks the texts up in the language library's table.
    /// </summary>
    public class LanguageService : ILanguageManager
    {
        public string GetString(string key)
        {
            return TS.Language.LanguageManager.Instance.GetString(key);
        }
    }
}
