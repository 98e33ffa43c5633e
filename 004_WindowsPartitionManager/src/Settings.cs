namespace WindowsPartitionManager
{
    /// <summary>
    /// The program's user settings.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>
        /// What happens once a partition task has succeeded: one of PartitionManagerAfterProcess,
        /// or empty to stay in the program.
        /// </summary>
        public string PartitionManageAfterProcessing { get; set; }
    }
}
