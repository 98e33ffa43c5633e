using System.Windows;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The main window as the PE screens switch it, from any thread: a main window view model
    /// becomes the window's own, any other screen the page it shows.
    /// </summary>
    public class MainFrame
    {
        public object DataContext
        {
            get { return Application.Current.Dispatcher.Invoke(() => Application.Current.MainWindow.DataContext); }
            set
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (value is MainWindowVM)
                    {
                        Application.Current.MainWindow.DataContext = value;
                    }
                    else
                    {
                        ((MainWindowVM)Application.Current.MainWindow.DataContext).CurrentPage = value;
                    }
                });
            }
        }
    }
}
