using System.Windows;
using System.Windows.Input;

namespace WindowsPartitionManager.Common
{
    /// <summary>
    /// Helpers for the program's windows.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// The window moves when it is dragged by its body with the left mouse button.
        /// </summary>
        public static void EnableDragEvents(Window window)
        {
            window.MouseLeftButtonDown += (sender, e) =>
            {
                if (e.ButtonState == MouseButtonState.Pressed)
                    window.DragMove();
            };
        }
    }
}
