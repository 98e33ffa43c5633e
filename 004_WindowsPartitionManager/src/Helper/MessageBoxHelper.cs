using System.Windows;

namespace WindowsPartitionManager.Helper
{
    public static class MessageBoxHelper
    {
        /// <summary>
        /// Puts the text on the system clipboard.
        /// </summary>
        public static void SetSysClipboardText(string text)
        {
            Clipboard.SetText(text);
        }

        /// <summary>
        /// Shows an error with a retry (or OK) and a cancel button; the titles name the page the
        /// error happened on. The choice comes back as RE_TRY_MSG or CANCEL_MSG.
        /// </summary>
        public static MsgBoxReturnInfo ShowErrorRetryCancelMsgTip(string message, string cancelText = null, string okText = null, string title = null, string subTitle = null, string exitTitile = null, string goHomeTitle = null)
        {
            string heading = LanguageHelper.GetString(title ?? exitTitile ?? goHomeTitle);
            string text = subTitle == null ? LanguageHelper.GetString(message) : LanguageHelper.GetString(message) + System.Environment.NewLine + subTitle;
            bool retry = DialogHelper.ShowDialog(heading, text, okText ?? LanguageHelper.GetString("central_retry"), cancelText ?? LanguageHelper.GetString("central_cancel"));
            return new MsgBoxReturnInfo { MsgType = retry ? Models.MsgType.RE_TRY_MSG : Models.MsgType.CANCEL_MSG };
        }
    }
}
