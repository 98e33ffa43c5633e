using System.Linq;
using System.Windows;

namespace WindowsPartitionManager.Windows
{
    /// <summary>
    /// Finds the program's windows: the main window, and the others by the name they carry in
    /// their Uid (WindowIDDefines).
    /// </summary>
    public static class WindowManager
    {
        public static MainWindow GetMainWindow()
        {
            return MainWindow.Instance;
        }

        public static WindowInstance GetInstance(string windowId)
        {
            return new WindowInstance(Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.Uid == windowId));
        }
    }

    /// <summary>
    /// A named window of the program; Window is null when none is open under that name.
    /// </summary>
    public class WindowInstance
    {
        public WindowInstance(Window window)
        {
            Window = window;
        }

        public Window Window { get; }

        public bool IsInitialized => Window?.IsInitialized == true;

        public bool IsShowWindow => Window?.IsVisible == true;
    }
}
