using Panuon.WPF.UI;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The main window: the home view with the list of screens, and the current screen beside it.
    /// </summary>
    public partial class MainWindow : CustomWindow
    {
        public static MainWindow Instance { get; private set; }

        /// <summary>
        /// The disk whose SMART data is read.
        /// </summary>
        public static Helper.SmartInfoHelper.DiskInfo DiskInfo { get; set; } = new Helper.SmartInfoHelper.DiskInfo();

        /// <summary>
        /// The view a click was made in, for the click log.
        /// </summary>
        public enum ViewType
        {
            nullview
        }

        public MainWindow()
        {
            InitializeComponent();
            Instance = this;
            DataContext = ((ViewModelLocator)System.Windows.Application.Current.Resources["Locator"]).Main;
        }

        private void OnThemeClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Helper.DialogHelper.ShowUseThemeChangeDialog();
        }

        private void OnLicenceClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Helper.DialogHelper.ShowAppLicenseDialog(true);
        }

        private void OnAboutClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Helper.DialogHelper.ShowAboutDialog();
        }

        public string VersionString
        {
            get => Title;
            set => Title = value;
        }

        /// <summary>
        /// Shows the home view again.
        /// </summary>
        public void LoadPageContent()
        {
            ((MainWindowVM)DataContext).GoHome();
        }

        /// <summary>
        /// Opens the screen named by contentType in the given area of the window.
        /// </summary>
        public void toPageCommon(string area, string contentType)
        {
            // The partition extension is done on the partition manager screen.
            ((MainWindowVM)DataContext).Navigate(contentType == "Content_Type_Partition_Ext" ? "PartitionManagerSingleTask" : contentType);
        }

        /// <summary>
        /// The window's content: the home view and the current screen.
        /// </summary>
        public System.Windows.UIElement ContentMain => Content as System.Windows.UIElement;
    }
}
