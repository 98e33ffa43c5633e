using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// Short notices of the task dialogs: a notice of a step that runs, shown until it is hidden,
    /// and the tips of a result.
    /// </summary>
    public class NotifierHelper
    {
        public static NotifierHelper Instance { get; } = new NotifierHelper();

        public ProgressNotice ProgressNotifier { get; } = new ProgressNotice();

        public ResultNotice Notifier { get; } = new ResultNotice();

        public class ProgressNotice
        {
            private BubbleTipDialog bubble;

            /// <summary>
            /// Shows the text, with the percentage when there is one, until Hide.
            /// </summary>
            public void Show(string text, int percent, bool isCancelable)
            {
                bubble ??= new BubbleTipDialog();
                bubble.ShowTxt(percent > 0 ? $"{text} {percent}%" : text, int.MaxValue);
            }

            public void Hide()
            {
                bubble?.Hide();
            }
        }

        public class ResultNotice
        {
            public void ShowSuccess(string text)
            {
                DialogHelper.ShowBubbleDialog(text);
            }

            public void ShowError(string text)
            {
                DialogHelper.ShowDialog(text, "OK", null, MessageIcon.Error);
            }
        }
    }

    /// <summary>
    /// Texts of the conversion dialog.
    /// </summary>
    public static class Funcs
    {
        /// <summary>
        /// The lines that describe the conversion, for a disk that has a partition table; none for
        /// a raw disk.
        /// </summary>
        public static string GenScriptServerCode(bool hasPartitionTable, string script)
        {
            return hasPartitionTable ? script : string.Empty;
        }
    }
}
