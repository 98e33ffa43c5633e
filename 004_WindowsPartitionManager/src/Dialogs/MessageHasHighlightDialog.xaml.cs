/*
 * Shows a modal message window with formatted text at a caller-given font size, an OK button and
 * an optional Cancel button, and returns true only when OK was pressed. Each open dialog is
 * recorded in the static openDialogs dictionary under DialogRegistry.SyncRoot. CloseAllDialog
 * walks that record and closes each dialog through CloseDialog. A close is refused unless a button
 * set the local flag or CloseDialog had already removed the dialog's entry. CloseDialog also
 * forces the result to false and hands focus to the last window in DialogRegistry.OpenWindows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TS.MvvmLight;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs
{
	/// <summary>
	/// MessageHasHighlightDialog.xaml 的交互逻辑
	/// </summary>
	public partial class MessageHasHighlightDialog : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// Keyed by each dialog opened through ShowDialog, with the message text and OK label
		/// joined by a newline as the value; every access takes DialogRegistry.SyncRoot, and an
		/// entry still present makes the Closing handler refuse a close that no button made.
		/// </summary>
		private static readonly Dictionary<MessageHasHighlightDialog, string> openDialogs;

		private bool isHighlighted;

		/// <summary>
		/// Returned by ShowDialog: true after OK, false after Cancel or CloseDialog.
		/// </summary>
		private bool result;

		static MessageHasHighlightDialog()
		{
			openDialogs = new Dictionary<MessageHasHighlightDialog, string>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool ShowDialog(string text, double size, string okText, string canceText, ImageSource icon)
		{
			// dialog
			var dialog = new MessageHasHighlightDialog(size);
			// Set only by the OK and Cancel handlers. Until then the Closing handler cancels every
			// close attempt not made through CloseDialog.
			bool flag = false;
			// line
			TextBlock stack = DialogHelper.FormatStringText(text);
			dialog.text.Inlines.Add(stack);
			dialog.text.FontSize = size;
			dialog.ok.Content = okText;
			dialog.icon.Source = icon;
			// A null Cancel label hides the button; Hidden rather than Collapsed means it still
			// takes up its layout space.
			if (canceText == null)
			{
				dialog.cancel.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				dialog.cancel.Content = canceText;
				dialog.cancel.Visibility = System.Windows.Visibility.Visible;
			}
			// The close is cancelled unless a button set flag first or CloseDialog already dropped
			// the dialog from openDialogs. In every case the dialog is
			// dropped from DialogRegistry.OpenWindows (from openDialogs once a button closed it) and result
			// is copied into DialogResult.
			dialog.Closing += delegate (object e, CancelEventArgs o)
			{
				if (!flag)
					lock (DialogRegistry.SyncRoot)
						if (openDialogs.ContainsKey(dialog)) o.Cancel = true;
				lock (DialogRegistry.SyncRoot)
				{
					DialogRegistry.OpenWindows.Remove(dialog);
					if (flag) openDialogs.Remove(dialog);
				}
				bool dialogResult = dialog.result;
				dialog.DialogResult = dialogResult;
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
			// Registered before the blocking ShowDialog call, so CloseAllDialog can reach the
			// dialog while it is open.
			lock (DialogRegistry.SyncRoot)
				openDialogs.Add(dialog, text + Environment.NewLine + okText);
			// Blocks until the window closes; result then holds true for OK and false otherwise.
			dialog.ShowDialog();
			return dialog.result;
		}

		/// <summary>
		/// 关闭所有弹出窗口
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CloseAllDialog()
		{
			lock (DialogRegistry.SyncRoot)
			{
				// Iterates a copy of the keys because CloseDialog removes entries during the loop;
				// CloseDialog re-enters SyncRoot on the same thread, which a C# lock allows.
				foreach (var item in new List<MessageHasHighlightDialog>(openDialogs.Keys))
				{
					CloseDialog(item);
				}
				// Clear also drops dialogs that CloseDialog skipped, so a later title-bar close of
				// one of them is no longer cancelled.
				openDialogs.Clear();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			// Copying the handler first means an unsubscribe between the null check and the call
			// cannot leave a null delegate to invoke.
			var eventHandler = this.PropertyChanged;
            if ((eventHandler != null))
			{
				eventHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void CloseDialog(Window e)
		{
            // Only an active dialog whose DialogResult is still unset is closed; any other is left
            // open.
            if ((!e.IsActive) || (e.DialogResult != null)) {
                return;
            }
            // Setting result to false makes ShowDialog return false, and removing the entry lets
            // the Closing handler allow this close even though no button set flag.
            if (e is MessageHasHighlightDialog)
				(e as MessageHasHighlightDialog).result = false;
			lock (DialogRegistry.SyncRoot)
				if (e is MessageHasHighlightDialog)
					openDialogs.Remove((MessageHasHighlightDialog)e);
			// Before closing, focus moves to the last window in DialogRegistry.OpenWindows, if
			// there is one.
			lock (DialogRegistry.SyncRoot)
                if (DialogRegistry.OpenWindows.Count > 0)
					DialogRegistry.OpenWindows[DialogRegistry.OpenWindows.Count - 1].Activate();
			e.Close();
		}

		private double highlightSize;
		public double HighlightSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.highlightSize;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Only a real change raises PropertyChanged; setting 14 twice notifies once.
				if (this.highlightSize != value)
				{
					this.highlightSize = value;
					this.RaisePropertyChanged();
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MessageHasHighlightDialog(double size)
		{
			// Set before InitializeComponent, so the value is already in place when the XAML
			// content is created.
			this.HighlightSize = size;
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCloseClick(object e, RoutedEventArgs o)
		{
			// Going through CloseDialog rather than Close is what lets this close pass the Closing
			// handler, with a false result.
			CloseDialog(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnCloseRequested(object e, RoutedEventArgs o)
		{
			CloseDialog(this);
		}
	}
}
