using System;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The clone pages' message box: the program's message dialog, shown on the interface thread
    /// whichever thread asks.
    /// </summary>
    public class AppMessageBox
    {
        public static AppMessageBox Instance { get; } = new AppMessageBox();

        /// <summary>
        /// Shows the message ("&lt;br&gt;" breaks a line); a warning or error offers OK, the other
        /// kinds OK and Cancel. True when OK was chosen.
        /// </summary>
        public bool ShowMsgBox(string title, string message, MsgType msgType)
        {
            string text = (message ?? string.Empty).Replace("<br>", Environment.NewLine);
            bool okOnly = msgType == MsgType.MT_WARN_OK || msgType == MsgType.Warn || msgType == MsgType.Error;
            Func<bool> show = () => Common.MessageBox.Show(text, title, okOnly ? MessageBoxButton.OK : MessageBoxButton.OKCancel, msgType);
            var dispatcher = Application.Current?.Dispatcher;
            return dispatcher == null || dispatcher.CheckAccess() ? show() : dispatcher.Invoke(show);
        }
    }
}
