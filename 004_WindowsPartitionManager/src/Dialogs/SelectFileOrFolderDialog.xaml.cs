using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// SelectFileOrFolderDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SelectFileOrFolderDialog : Window
    {
        /// <summary>
        /// The window has no code-behind logic beyond loading its XAML.
        /// </summary>
        public SelectFileOrFolderDialog()
        {
            InitializeComponent();
        }
    }
}
