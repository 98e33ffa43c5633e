namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// A command answered to the PE writing work.
    /// </summary>
    public enum InternalCmdType
    {
        Stop
    }
}
