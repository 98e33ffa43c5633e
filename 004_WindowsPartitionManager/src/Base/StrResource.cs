namespace WindowsPartitionManager.Base
{
    /// <summary>
    /// The program's text resources by key; no string table ships, so a key stands for its text.
    /// </summary>
    public static class StrResource
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}
