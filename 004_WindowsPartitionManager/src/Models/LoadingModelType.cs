namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The stage the main window's loading bar shows.
    /// </summary>
    public enum LoadingModelType
    {
        准备operate
    }
}
