namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// Whether the confirmation of the pending tasks is being shown again, and what it is told.
    /// </summary>
    public class RequestRedisplayDialogInfo
    {
        /// <summary>
        /// Null while nothing asked for it, false while it is held back.
        /// </summary>
        public bool? RedisplayingDialog { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// Set when the confirmation must stop at the notice it is given.
        /// </summary>
        public bool ArgsHandleNeedBreak { get; set; }

        public void OffRedisplayDialog()
        {
            this.RedisplayingDialog = false;
        }

        public void RestoreRedisplayDialog()
        {
            this.RedisplayingDialog = null;
            this.ArgsHandleNeedBreak = false;
        }
    }
}
