using System.Windows;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The program's message boxes, as the screens fetch them through IoC; each text is a language
    /// key or a text already in the current language.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// A tip with one button.
        /// </summary>
        void Show(string text);

        /// <summary>
        /// A tip with a title and one button.
        /// </summary>
        void Show(string text, string title);

        /// <summary>
        /// An error with one button.
        /// </summary>
        void ShowError(string text);

        /// <summary>
        /// A question: Yes when the user confirms, No otherwise.
        /// </summary>
        MessageBoxResult ShowMsgBox(string text);
    }
}
