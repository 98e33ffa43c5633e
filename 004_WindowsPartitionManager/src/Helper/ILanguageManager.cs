namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The interface texts in the current language, as the screens fetch them through IoC.
    /// </summary>
    public interface ILanguageManager
    {
        string GetString(string key);
    }
}
