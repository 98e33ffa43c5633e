namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Whether a downloadable PE image is also kept on this computer.
    /// </summary>
    public enum AddLocalType
    {
        IsNot,
        Is
    }
}
