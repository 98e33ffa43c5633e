namespace WindowsPartitionManager.Configs
{
    /// <summary>
    /// How many backup tasks the task list may hold.
    /// </summary>
    public class BackupTaskLimit
    {
        private static readonly BackupTaskLimit instance = new BackupTaskLimit();

        /// <summary>
        /// The three default tasks plus the user's own.
        /// </summary>
        private const int MaxTaskCount = 10;

        public static BackupTaskLimit GetInstance()
        {
            return instance;
        }

        public int GetMaxTaskCount()
        {
            return MaxTaskCount;
        }
    }
}
