using System.Windows;
using System.Windows.Threading;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// While an operation runs, an error nobody handled ends it: it is logged, the message is shown
    /// and the program goes back to the home view.
    /// </summary>
    public class AppCatchExceptionHelper
    {
        private static object page;
        private static MsgType message;

        public void CatchExceptionToSendMsgToHome(object operationPage, MsgType msgType)
        {
            page = operationPage;
            message = msgType;
            Application application = Application.Current;
            if (application != null)
            {
                application.DispatcherUnhandledException -= OnUnhandledException;
                application.DispatcherUnhandledException += OnUnhandledException;
            }
        }

        private static void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            if (page == null || MainWindowVM.Instance?.CurrentPage != page)
            {
                return;
            }
            Log.LogInstance.Error(e.Exception, "Operation of {0} ended by an error", page.GetType().Name);
            e.Handled = true;
            page = null;
            AppMessageBox.Instance.ShowMsgBox(string.Empty, TS.Language.LanguageManager.Instance.GetString(message.ToString()), MsgType.Error);
            MainWindowVM.Instance.GoHome();
        }
    }
}
