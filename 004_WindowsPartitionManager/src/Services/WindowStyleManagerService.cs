using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// The look of the program's windows as they open and close.
    /// </summary>
    public static class WindowStyleManagerService
    {
        /// <summary>
        /// Fades the active dialog out, then hands it to onClosed (null when no dialog is active).
        /// </summary>
        public static void SetWindowCloseEffect(Action<Window> onClosed)
        {
            var dialog = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != Application.Current.MainWindow);
            if (dialog == null)
            {
                onClosed(null);
                return;
            }
            var fade = new DoubleAnimation(0, TimeSpan.FromMilliseconds(200));
            fade.Completed += (s, e) => onClosed(dialog);
            dialog.BeginAnimation(UIElement.OpacityProperty, fade);
        }
    }
}
