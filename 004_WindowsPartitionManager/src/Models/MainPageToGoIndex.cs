namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Why a screen goes back to the main page, for its log.
    /// </summary>
    public enum MainPageToGoIndex
    {
        OEM分区修复完成
    }
}
