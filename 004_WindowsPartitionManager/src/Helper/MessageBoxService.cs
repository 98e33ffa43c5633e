using System.Windows;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Shows the message boxes through the program's message dialogs.
    /// </summary>
    public class MessageBoxService : IMessageBoxService
    {
        private static string Text(string key)
        {
            return IoC.Get<ILanguageManager>().GetString(key);
        }

        public void Show(string text)
        {
            DialogHelper.ShowDialog(Text(text), Text("Common_38"), null, MessageIcon.Warn);
        }

        public void Show(string text, string title)
        {
            DialogHelper.ShowHasSubtitleDialog(Text(title), Text(text), Text("Common_38"), null, MessageIcon.Warn);
        }

        public void ShowError(string text)
        {
            DialogHelper.ShowDialog(Text(text), Text("Common_38"), null, MessageIcon.Error);
        }

        public MessageBoxResult ShowMsgBox(string text)
        {
            return DialogHelper.ShowDialog(Text(text), Text("Common_38"), Text("Common_39"), MessageIcon.Warn) ? MessageBoxResult.Yes : MessageBoxResult.No;
        }
    }
}
