using TS.MvvmLight.Messaging;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// A tip a dialog sends to be shown to the user: its text and whether it offers only one
    /// button. Each tip sent is shown as a message dialog.
    /// </summary>
    public class TipDialogView
    {
        static TipDialogView()
        {
            Messenger.Default.Register<TipDialogView>(typeof(TipDialogView),
                tip => DialogHelper.ShowDialog(tip.Content, LanguageHelper.GetString("OK"), tip.IsOneButton ? null : LanguageHelper.GetString("Cancel")));
        }

        public bool IsOneButton { get; set; }

        public string Content { get; set; }
    }
}
