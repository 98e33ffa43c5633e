namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// State of a partition in a clone layout; numeric on the wire (part_state).
    /// </summary>
    public enum PartState
    {
        UNKOWN,
        NEW,
        SPACE,
        SYS,
        TEMP,
        EXTENDED,
        GIFT_SPACE,
        GIFT_SYS,
        SHRINK,
        REMOVE
    }
}
