using System.Windows.Shell;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The main window's parts the screens use: its message boxes and its loading bar.
    /// </summary>
    public class AppMainWindow
    {
        public OperatePreviewMessageBox OperatePreviewMessageBox { get; } = new OperatePreviewMessageBox();

        public CustomMessageBox CustomMessageBox { get; } = new CustomMessageBox();

        public CommonOperateLoading CommonOperateLoading { get; } = new CommonOperateLoading();
    }

    /// <summary>
    /// The box that previews an operation: its tips under a title.
    /// </summary>
    public class OperatePreviewMessageBox
    {
        public void Show(string tips, string title)
        {
            IoC.Get<IMessageBoxService>().Show(tips, title);
        }
    }

    /// <summary>
    /// The box that tells the user one text.
    /// </summary>
    public class CustomMessageBox
    {
        public void Show(string text)
        {
            IoC.Get<IMessageBoxService>().Show(text);
        }
    }

    /// <summary>
    /// The main window's loading state: while an operation runs, the window's title shows its text
    /// and the taskbar button shows it busy.
    /// </summary>
    public class CommonOperateLoading
    {
        private string _title;

        /// <summary>
        /// The stage the loading is in.
        /// </summary>
        public LoadingModelType LoadingModel { get; set; }

        public void CommonOperateLoadingShowHandle(string text)
        {
            MainWindow window = MainWindow.Instance;
            _title ??= window.VersionString;
            window.VersionString = text;
            window.taskBar.ProgressState = TaskbarItemProgressState.Indeterminate;
        }

        public void CommonOperateLoadingHideHandle()
        {
            MainWindow window = MainWindow.Instance;
            if (_title != null)
            {
                window.VersionString = _title;
                _title = null;
            }
            window.taskBar.ProgressState = TaskbarItemProgressState.None;
        }
    }
}
