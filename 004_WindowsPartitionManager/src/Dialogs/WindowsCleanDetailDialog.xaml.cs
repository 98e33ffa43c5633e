/*
 * Code-behind for a detail window with no behaviour of its own. It only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// WindowsCleanDetailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WindowsCleanDetailDialog : Window
    {
        public WindowsCleanDetailDialog()
        {
            InitializeComponent();
        }
    }
}
