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
    }
}
