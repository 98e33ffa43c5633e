using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// PartitionRecoveryDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PartitionRecoveryDialog : Window
    {
        /// <summary>
        /// Raised when the user has chosen to recover the found partitions.
        /// </summary>
        public event EventHandler Recoveried;

        public PartitionRecoveryDialog()
        {
            InitializeComponent();

            this.Loaded += PartitionRecoveryDialog_Loaded;
        }

        /// <summary>
        /// Tells the listeners the partitions are to be recovered and closes with a yes; the button's
        /// command then builds the recovery of the picked partitions.
        /// </summary>
        private void OnRecoveryClick(object sender, RoutedEventArgs e)
        {
            Recoveried?.Invoke(this, EventArgs.Empty);
            DialogResult = true;
        }

        /// <summary>
        /// The button grid takes its background from the skin resources only under the dark skin;
        /// other skins keep the brush set in XAML.
        /// </summary>
        void PartitionRecoveryDialog_Loaded(object sender, RoutedEventArgs e)
        {
            if (SkinHelper.Instance.CurrentSkin == SkinHelper.SKIN_DARK_COLOR)
            {
                this.grid_btn.Background = SkinHelper.Instance.GetResource<SolidColorBrush>("Library.Background");
            }
        }
    }
}
