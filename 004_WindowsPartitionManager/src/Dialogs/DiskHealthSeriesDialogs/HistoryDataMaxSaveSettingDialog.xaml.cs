/*
 * Shows a draggable window whose text box starts with the given maximum history count, loading the
 * language dictionary before the XAML is built.
 */
using System.Windows;
using WindowsPartitionManager.Models.DiskHealthTestHistoryDatas;

namespace WindowsPartitionManager.Dialogs.DiskHealthSeriesDialogs
{
    /// <summary>
    /// HistoryDataMaxSaveSettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class HistoryDataMaxSaveSettingDialog : Window
    {
        private bool isNotDone;

        public HistoryDataMaxSaveSettingDialog(int maxCount, HealthDataType dataType)
        {
            this.SetLanguageDictionary();
            InitializeComponent();

            // This runs after InitializeComponent because MaxCountTextBox is only assigned there.
            MaxCountTextBox.Text = maxCount.ToString();

            MouseDown += new System.Windows.Input.MouseButtonEventHandler((e, mbe) => DragMove());
        }

        /// <summary>
        /// Clears isNotDone whatever value the bool argument carries.
        /// </summary>
        private void OnValidationError(object e, bool o) => isNotDone = false;
    }
}
