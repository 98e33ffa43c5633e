using System.Windows;
using System.Windows.Shell;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The progress shown on the main window's taskbar button.
    /// </summary>
    public class BarDisplayInfo
    {
        /// <summary>
        /// The percent shown.
        /// </summary>
        public double BarPercentStr { get; set; }

        public void Update(double percent)
        {
            Application.Current?.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                MainWindow.Instance.taskBar.ProgressState = TaskbarItemProgressState.Normal;
                MainWindow.Instance.taskBar.ProgressValue = percent / 100;
            }));
        }
    }
}
