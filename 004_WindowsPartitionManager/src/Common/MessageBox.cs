using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// The program's message box: the message dialog with the caption and text, its icon after the
    /// kind of message.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// True when the message was confirmed; an OK box has the confirm button only.
        /// </summary>
        public static bool Show(string text, string caption, System.Windows.MessageBoxButton button, MsgType type)
        {
            string cancelText = button == System.Windows.MessageBoxButton.OK ? null : "Cancel";
            MessageIcon icon = type == MsgType.Error ? MessageIcon.Error : type == MsgType.MT_WARN_OK ? MessageIcon.Ok : MessageIcon.Warn;
            return DialogHelper.ShowDialog(caption, text, "OK", cancelText, icon);
        }
    }
}
