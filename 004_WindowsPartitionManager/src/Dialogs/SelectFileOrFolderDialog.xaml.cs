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

        /// <summary>
        /// Shows the picker's view model, which closes this window when an entry is imported.
        /// </summary>
        public SelectFileOrFolderDialog(SelectFileOrFolderVM vm) : this()
        {
            vm.TSMessageBox = this;
            DataContext = vm;
        }

        /// <summary>
        /// Opens on the folder root (a drive such as "c:"), owned by owner; isImport says whether
        /// an entry can be imported from it.
        /// </summary>
        public SelectFileOrFolderDialog(string root, bool isSelectFolder, bool isImport, Window owner, string filter)
            : this(new SelectFileOrFolderVM(filter, isSelectFolder) { IsImport = isImport })
        {
            Owner = owner;
            ((SelectFileOrFolderVM)DataContext).ExcuteDataGridRowClickCommand.Execute(new FileOrFolderInfo { FullPath = Helper.PEConfigHelper.DriveRoot(root), IsDirectory = true });
        }
    }
}
