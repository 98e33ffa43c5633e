namespace WindowsPartitionManager.LangResources
{
    /// <summary>
    /// The interface strings by name; with no string table shipped, each is its own name.
    /// </summary>
    public static class LangResource
    {
        public static string DeviceMain => nameof(DeviceMain);

        public static string DlgTitleMigrateSystem => nameof(DlgTitleMigrateSystem);
    }
}
