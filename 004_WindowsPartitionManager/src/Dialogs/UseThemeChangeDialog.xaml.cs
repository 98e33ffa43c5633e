/*
 * Lets the user pick a light or dark theme and stores the choice in App.Settings.Theme when OK is
 * pressed. The constructor preselects the radio button that matches the current setting. On first
 * start it hides the close button, so that button is not offered.
 */
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// UseThemeChangeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UseThemeChangeDialog : Window
    {
        public bool _firstStart;
        public bool _ischecked;

        public UseThemeChangeDialog(bool firstStart = false)
        {
            InitializeComponent();
            
            Light_RadioBtn.IsChecked = true;
            _firstStart = firstStart;
            // Hidden rather than Collapsed keeps the button's layout space, so the dialog looks
            // the same either way.
            if (_firstStart == true)
            {
                close_btn.Visibility = Visibility.Hidden;
            }
            else
            {
                close_btn.Visibility = Visibility.Visible;
            }
            if (App.Settings.Theme == AppTheme.Dark)
            {
                this.Dark_RadioBtn.IsChecked = true;
            }
            else
            {
                this.Light_RadioBtn.IsChecked = true;
            }
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // _ischecked decides what a non-dark choice maps to: true stores AppTheme.Default and
            // false stores AppTheme.Light. A checked dark button stores AppTheme.Dark in both
            // branches.
            if (_ischecked)
            {
                if (Dark_RadioBtn.IsChecked == true)
                {
                    App.Settings.Theme = AppTheme.Dark;
                }
                else
                {
                    App.Settings.Theme = AppTheme.Default;
                }
            }
            else
            {
                if (Dark_RadioBtn.IsChecked == true)
                {
                    App.Settings.Theme = AppTheme.Dark;
                }
                else
                {
                    App.Settings.Theme = AppTheme.Light;
                }
            }
            this.Close();
        }
    }
}
