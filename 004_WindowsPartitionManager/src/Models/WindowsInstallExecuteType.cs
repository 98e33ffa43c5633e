namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Executing is value 0, so an unset result reads as still in progress.
    /// </summary>
    public enum WindowsInstallExecuteType
    {
        Executing,
        ExecuteSuccess,
        ExecuteFailed
    }
}
