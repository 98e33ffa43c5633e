namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The drive letter a partition gets; NULL for none.
    /// </summary>
    public enum LetterEnum
    {
        NULL
    }
}
