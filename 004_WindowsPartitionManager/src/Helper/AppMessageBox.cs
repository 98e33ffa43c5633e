using System;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The program's message box, shown on the interface thread whichever thread asks.
    /// </summary>
    public class AppMessageBox
    {
        public static AppMessageBox Instance { get; } = new AppMessageBox();

        /// <summary>
        /// Shows the message ("&lt;br&gt;" breaks a line); a warning kind offers OK, the others OK and
        /// Cancel. True when OK was chosen.
        /// </summary>
        public bool ShowMsgBox(string title, string message, MsgType msgType)
        {
            string text = (message ?? string.Empty).Replace("<br>", Environment.NewLine);
            bool okOnly = msgType == MsgType.MT_WARN_OK || msgType == MsgType.Warn || msgType == MsgType.Error;
            Func<bool> show = () => MessageBox.Show(text, title, okOnly ? MessageBoxButton.OK : MessageBoxButton.OKCancel,
                msgType == MsgType.Error ? MessageBoxImage.Error : MessageBoxImage.Warning) == MessageBoxResult.OK;
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? show() : dispatcher.Invoke(show);
        }
    }
}
