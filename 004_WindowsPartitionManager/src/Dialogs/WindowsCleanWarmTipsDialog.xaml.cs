/*
 * Shows a modal prompt that lists processes which have to be closed before cleaning. The static
 * ShowDialog builds the window, binds the list, wires both buttons, shows it modally and returns
 * the user's choice. Choosing to close all calls CloseProcess on each entry and returns true.
 * Ignoring the prompt or using the close button returns false.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WindowsPartitionManager.Models.WinowsCleanModels;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// WindowsCleanWarmTipsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WindowsCleanWarmTipsDialog : Window
    {
        public WindowsCleanWarmTipsDialog()
        {
            InitializeComponent();
            this.close.Click += delegate
            {
                this.Close();
            };
        }

        public static bool ShowDialog(List<CleanNeedsClosedProcess> processes)
        {
            // The button handlers capture this local. It keeps false unless the close-all button
            // runs.
            bool result = false;
            var dialog = new WindowsCleanWarmTipsDialog();
            dialog.process_list.ItemsSource = processes;

            // Copies the icon from the first open application window, if any, reading the window
            // collection on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (App.Current.Windows.Count > 0)
                {
                    dialog.Icon = App.Current.Windows[0].Icon;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
            });

            dialog.overlook_btn.Click += delegate(object sender, RoutedEventArgs e)
            {
                result = false;
                CloseWindow(dialog);
            };

            dialog.closedall_btn.Click += delegate(object sender, RoutedEventArgs e)
            {
                result = true;
                foreach (var process in processes)
                {
                    process.CloseProcess();
                }
                CloseWindow(dialog);
            };
            // This resolves to Window.ShowDialog(), the parameterless instance method, not the
            // static one above. It blocks until the window closes, after which result holds the
            // choice.
            dialog.ShowDialog();
            return result;
        }

        private static void CloseWindow(Window self)
        {
            // Close is routed through the application dispatcher so it runs on the UI thread.
            App.Current.Dispatcher.Invoke(() =>
            {
                self.Close();
            });
        }
    }
}
