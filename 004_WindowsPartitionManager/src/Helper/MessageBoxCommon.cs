using System;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public static class MessageBoxCommon
    {
        /// <summary>
        /// Raised when the box shown last is closed: MT_WARN_OK for OK, CANCEL_MSG otherwise.
        /// </summary>
        public static event Action<MsgType> JustCurrentMsgBoxEventComplete;

        /// <summary>
        /// Shows the text on the window's thread; owner is the window the box belongs to.
        /// </summary>
        public static void Show(string text, object owner)
        {
            bool ok = Application.Current.Dispatcher.Invoke(() => DialogHelper.ShowDialog(text, "OK"));
            JustCurrentMsgBoxEventComplete?.Invoke(ok ? MsgType.MT_WARN_OK : MsgType.CANCEL_MSG);
        }
    }
}
