using System.Windows.Forms;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// A message with a second line under it, shown as a dialog with its buttons; IsCancel tells
    /// whether the user declined.
    /// </summary>
    public class InformationPopUpsVM : VMBase
    {
        public string ButtonContent { get; set; }

        public MessageBoxButtons MessageBoxButtons { get; set; }

        public string Message { get; set; }

        public string Message2 { get; set; }

        public bool IsCancel { get; private set; }

        public void ShowDialog()
        {
            string cancelText = MessageBoxButtons == MessageBoxButtons.OK ? null : IoC.Get<ILanguageManager>().GetString("Common_39");
            IsCancel = !DialogHelper.ShowHasSubtitleDialog(Message, Message2, ButtonContent, cancelText, MessageIcon.Warn);
        }
    }
}
