namespace WindowsPartitionManager.Windows
{
    /// <summary>
    /// The names the program's own windows are known by (their Uid).
    /// </summary>
    public static class WindowIDDefines
    {
        public const string DiskHealthTestWindow = nameof(DiskHealthTestWindow);
    }
}
