namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The page a location configuration applies to.
    /// </summary>
    public enum LocationPageType
    {
        MainPageReco
    }
}
