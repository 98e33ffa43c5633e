/*
 * Shows a modal message window with formatted text, a subtitle, an OK button and an optional
 * Cancel button, and returns true only when OK was pressed. The call blocks in ShowDialog until a
 * button closes the window. A local flag set by either button decides whether the Closing handler
 * lets the close through. A null subtitle returns false before the window is ever shown.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using TS.MvvmLight;
using WindowsPartitionManager.Helper;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// MessageHasSubtitleDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MessageHasSubtitleDialog : Window
    {
        /// <summary>
        /// Returned to the caller: true after OK, false after Cancel; stays false if no button was
        /// pressed.
        /// </summary>
        private bool result;

        private bool isConfirmed;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MessageHasSubtitleDialog()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowDialog(string text, string subtitleText, string okText, string canceText, ImageSource icon)
        {
            // dialog
            var dialog = new MessageHasSubtitleDialog();
            bool flag = false;
            // line
            TextBlock stack = DialogHelper.FormatStringText(text);
            dialog.text.Inlines.Add(stack);
            dialog.ok.Content = okText;
            dialog.icon.Source = icon;
            if (canceText == null)
            {
                dialog.cancel.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                dialog.cancel.Content = canceText;
                dialog.cancel.Visibility = System.Windows.Visibility.Visible;
            }
            // A null subtitle returns false before the window is shown, the same value Cancel
            // gives.
            if ((subtitleText == null))
            {
                return false;
            }
            // The subtitle goes into its own TextBlock, nested as an inline inside subtitle_text,
            // and is skipped when subtitle_text is null.
            TextBlock textBlock = new TextBlock();
            textBlock.Text = subtitleText;
            object subtitleBlock = (dialog.subtitle_text as object);
            if ((subtitleBlock != null))
            {
                (subtitleBlock as TextBlock).Inlines.Add(textBlock);
            }
            dialog.Closing += delegate (object e, CancelEventArgs o)
            {
                // Only OK and Cancel set flag, so OnWindowCloseClick and OnCloseClick, which call
                // Close directly, have their closes cancelled here.
                if ((!flag))
                {
                    o.Cancel = true;
                }
            };
            dialog.ok.Click += delegate (object e, RoutedEventArgs o)
            {
                flag = true;
                dialog.result = true;
                dialog.Close();
            };

            dialog.cancel.Click += delegate (object e, RoutedEventArgs o)
            {
                flag = true;
                dialog.result = false;
                dialog.Close();
            };
            // Blocks until a button closes the window; result then holds the answer.
            dialog.ShowDialog();
            return dialog.result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CloseWindow(Window e)
        {
            e.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWindowCloseClick(object e, RoutedEventArgs o)
        {
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCloseClick(object e, RoutedEventArgs o)
        {
            CloseWindow(this);
        }
    }
}
