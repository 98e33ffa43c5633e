/*
 * Shows a modal message window with formatted text, a subtitle, an OK button and an optional
 * Cancel button, and returns a nullable answer. A null subtitle makes it return null without
 * showing anything. With isoffest false, OK gives true and Cancel gives false. With isoffest true,
 * both buttons store false in offsetResult, which becomes DialogResult, and the method returns
 * null. Any close not started by a button is cancelled.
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
	/// MessageHasNullDialog.xaml 的交互逻辑
	/// </summary>
	public partial class MessageHasNullDialog : Window
	{
		/// <summary>
		/// Returned to the caller: true after OK and false after Cancel when isoffest is false;
		/// stays null otherwise.
		/// </summary>
		private bool? result;

		/// <summary>
		/// Used only when isoffest is true; both buttons set it to false, and the Closing handler
		/// copies it into DialogResult.
		/// </summary>
		private bool offsetResult;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MessageHasNullDialog()
		{
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool? ShowDialog(string text, string subtitleText, string okText, string canceText, bool isoffest, ImageSource icon)
		{
			// dialog
			var dialog = new MessageHasNullDialog();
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
            // A null subtitle ends the call with null before the window is shown or any handler is
            // attached.
            if ((subtitleText == null)) {
                return null;
            }
            // The subtitle goes into its own TextBlock, nested as an inline inside subtitle_text,
            // and is skipped when subtitle_text is null.
            TextBlock textBlock = new TextBlock();
			textBlock.Text = subtitleText;
			object subtitleBlock = (dialog.subtitle_text as object);
            if ((subtitleBlock != null)) {
                (subtitleBlock as TextBlock).Inlines.Add(textBlock);
            }
            // The close is cancelled unless a button set flag. When isoffest is true, offsetResult
            // becomes the DialogResult; otherwise result is reset to null when no button set it.
            dialog.Closing += delegate (object e, CancelEventArgs o)
			{
                // The window's own close handlers call Close without setting flag, so their closes
                // are cancelled here as well.
                if ((!flag)) {
                    o.Cancel = true;
                }
                if ((!isoffest)) {
                    if ((!flag)) {
                        dialog.result = null;
                    }
                } else {
                    bool dialogResult = dialog.offsetResult;
                    dialog.DialogResult = dialogResult;
                }
            };
			dialog.ok.Click += delegate (object e, RoutedEventArgs o)
			{
				flag = true;
				if (isoffest)
				{
					dialog.offsetResult = false;
				}
				else
				{
                    dialog.result = true;
                }
				dialog.Close();
			};

			dialog.cancel.Click += delegate (object e, RoutedEventArgs o)
			{
				flag = true;
				if (isoffest)
				{
					dialog.offsetResult = false;
				}
				else
				{
                    dialog.result = false;
                }
				dialog.Close();
			};
			dialog.ShowDialog();
			// With isoffest true this is always null, because only offsetResult is ever set in
			// that mode.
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
		private void OnCloseRequested(object e, RoutedEventArgs o)
		{
			CloseWindow(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCloseClick(object e, RoutedEventArgs o)
		{
			CloseWindow(this);
		}
	}
}
