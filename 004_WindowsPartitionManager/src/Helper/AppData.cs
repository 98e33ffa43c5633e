using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// What the screens share while the program runs: the main window's common parts and the data
    /// an operation hands from one screen to the next.
    /// </summary>
    public static class AppData
    {
        public static AppMainWindow MainWindow { get; } = new AppMainWindow();

        public static BaseDataManager BaseDataMgr { get; } = new BaseDataManager();

        /// <summary>
        /// Shows the home view again.
        /// </summary>
        public static void ShowMainPage()
        {
            MainWindowVM.Instance.GoHome();
        }
    }
}
