using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A pop-up with a title, a message and the kind of answer it asks for.
    /// </summary>
    public class PopupDialog
    {
        public static PopupDialog Instance { get; } = new PopupDialog();

        public bool Show(PopupDialogOptions options)
        {
            return AppMessageBox.Instance.ShowMsgBox(options.Title, options.Message, options.MsgType);
        }
    }

    public class PopupDialogOptions
    {
        public PopupDialogOptions(string title, string message, MsgType msgType)
        {
            Title = title;
            Message = message;
            MsgType = msgType;
        }

        public string Title { get; }

        public string Message { get; }

        public MsgType MsgType { get; }
    }
}
