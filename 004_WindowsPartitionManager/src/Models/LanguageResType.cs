namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The group of interface texts a key belongs to.
    /// </summary>
    public enum LanguageResType
    {
        Main,
        ErrorTips
    }
}
