namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// A PE screen that other PE screens tell about their work.
    /// </summary>
    public interface IPEPageVM
    {
        /// <summary>
        /// The list of local PE images changed.
        /// </summary>
        void NoticeLocalPETableChanged();

        /// <summary>
        /// Another screen starts work that this one's must not run beside.
        /// </summary>
        void StopCurrOperation();
    }
}
