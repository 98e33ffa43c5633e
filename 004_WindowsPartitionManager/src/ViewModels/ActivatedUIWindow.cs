using System.Linq;
using System.Windows;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The program's window the user works in.
    /// </summary>
    public class ActivatedUIWindow
    {
        /// <summary>
        /// Brings the active window (else the main window) to the front on the interface thread, so a
        /// prompt that follows is seen.
        /// </summary>
        public void JumpToTheMonitorThread()
        {
            Application.Current?.Dispatcher.Invoke(() => (Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow)?.Activate());
        }
    }
}
