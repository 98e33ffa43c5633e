namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Fixed names of the program's resources.
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// The process name of the elevated partition helper.
        /// </summary>
        public const string PartitionMgrAdmin = "PartitionMgrAdmin";
    }
}
