namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// What the partition manager's pages share about their notices.
    /// </summary>
    public static class PartitionManageVM
    {
        /// <summary>
        /// Set while the pending-task confirmation shows a page's notice itself.
        /// </summary>
        public static bool CallHandle { get; set; }

        /// <summary>
        /// The parts of a page a notice can change.
        /// </summary>
        public enum UIElementType
        {
            Icon
        }
    }
}
