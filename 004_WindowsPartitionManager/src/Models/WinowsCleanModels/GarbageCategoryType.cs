namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    /// <summary>
    /// System is value 0 and is the default category.
    /// </summary>
    public enum GarbageCategoryType
    {
        System,
        Downloads_RecycleBin,
        Browser,
        ApplicationCache,
        WindowsCarbage = System,
        /// <summary>
        /// The current user's junk (temporary files, history); counted with the system junk.
        /// </summary>
        CurrentUser,
        Windows = System,
        DownloadsRecycleBin = Downloads_RecycleBin,
        Application = ApplicationCache,
    }
}
