namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// A tip a dialog sends to be shown to the user: its text and whether it offers only one
    /// button.
    /// </summary>
    public class TipDialogView
    {
        public bool IsOneButton { get; set; }

        public string Content { get; set; }
    }
}
