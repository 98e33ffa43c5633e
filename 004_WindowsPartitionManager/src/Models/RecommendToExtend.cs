namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether a found volume is recommended to be extended over the space around it; NONE when nothing is recommended.
    /// </summary>
    public enum RecommendToExtend
    {
        NONE,
        CAN_EXTEND,
        CANNOT_EXTEND
    }
}
