namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Executing is value 0, so an unset result reads as still in progress.
    /// </summary>
    public enum WindowsInstallExecuteType
    {
        Executing,
        ExecuteSuccess,
        ExecuteFailed,
        /// <summary>
        /// The install runs from an image file the user chose.
        /// </summary>
        CommonExecute,
        /// <summary>
        /// The image is downloaded first, then installed.
        /// </summary>
        OnlineExecute
    }
}
