using System.Windows;

namespace WindowsPartitionManager.PE
{
    public static class PMHelpers
    {
        /// <summary>
        /// The program's front window, which dialogs place themselves against.
        /// </summary>
        public static Window Frontform => Application.Current.MainWindow;
    }
}
