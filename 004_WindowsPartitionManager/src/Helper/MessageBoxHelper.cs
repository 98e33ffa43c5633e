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
    }
}
