namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One confirmation or notice of the partition manager: the condition it is for and its text.
    /// </summary>
    public class TranslatedMsgInfo
    {
        public GlobalTranslatedMsg Conditions { get; set; }

        /// <summary>
        /// The text; it may hold a {0} for the value the notice is about.
        /// </summary>
        public string Describe { get; set; }

        /// <summary>
        /// True while another protection (a locked disk, a failed check) stands behind the notice,
        /// so it is not passed on to the pending-task confirmation.
        /// </summary>
        public bool hasOtherProtificationInfo { get; set; }

        public void ResetAllState()
        {
            this.hasOtherProtificationInfo = false;
        }
    }
}
