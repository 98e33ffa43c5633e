namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The page a jump to another page starts from.
    /// </summary>
    public enum PagejumpPathType
    {
        MainPage,
        SinglePartTask
    }
}
