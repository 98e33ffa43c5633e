namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Task status from 1 to 3: executing, finished or fault; no member has 0.
    /// </summary>
    public enum StatusType
    {
        Excuting = 1,
        Finish,
        Fault,
    }
}
