using System.Windows;

namespace WindowsPartitionManager.Helper
{
    public static class WindowHelper
    {
        /// <summary>
        /// Keeps the window from being maximized: a maximized state goes back to normal.
        /// </summary>
        public static void ForbidMaxSize(Window window)
        {
            window.StateChanged += (s, e) => { if (window.WindowState == WindowState.Maximized) window.WindowState = WindowState.Normal; };
        }

        /// <summary>
        /// The window moves when it is dragged by its body with the left mouse button.
        /// </summary>
        public static void EnableDragEvents(Window window)
        {
            window.MouseLeftButtonDown += (sender, e) =>
            {
                if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
                    window.DragMove();
            };
        }
    }
}
