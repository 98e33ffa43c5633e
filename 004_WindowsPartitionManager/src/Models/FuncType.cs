namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The function a failure belongs to.
    /// </summary>
    public enum FuncType
    {
        BurnISOType
    }
}
