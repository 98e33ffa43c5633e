using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using NLog;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager
{
    /// <summary>
    /// The program; App.xaml starts it with MainWindow and holds the shared resources.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The enumeration kind of the last disk request (DiskEnumMethod.Enum_type).
        /// </summary>
        public static sbyte Type { get; set; }

        /// <summary>
        /// The data kind of the last disk request (DiskEnumMethod.Serial_type).
        /// </summary>
        public static sbyte Request_type { get; set; }

        /// <summary>
        /// Turns on the extra disk-request logging.
        /// </summary>
        public static bool testLog;

        /// <summary>
        /// The disks and volumes of the last enumeration, shared by the disk helpers.
        /// </summary>
        public static DiskInfoCollection DiskInfoCollection { get; set; } = new DiskInfoCollection
        {
            Disks = new ObservableCollection<DiskInfo>(),
            Volumes = new ObservableCollection<Volume>()
        };

        public static AppSettings Settings { get; } = new AppSettings();

        /// <summary>
        /// The text of a numbered interface string; with no string table shipped, the number itself.
        /// </summary>
        public static string GetLanguage(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The numbered text with its placeholder replaced by the value.
        /// </summary>
        public static string GetLanguage(int id, string placeholder, object value)
        {
            return GetLanguage(id).Replace(placeholder, value?.ToString());
        }

        [DllImport("powrprof.dll")]
        private static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Closes the program after a partition task and does to the computer what
        /// Settings.PartitionManageAfterProcessing asks: shut down, restart (in Windows PE through
        /// wpeutil), sleep, hibernate or turn the monitor off.
        /// </summary>
        public static void ProcessWindowCloseEvent(object sender)
        {
            switch (WindowsPartitionManager.Settings.Default.PartitionManageAfterProcessing)
            {
                case PartitionManagerAfterProcess.CloseProgramCloseComputer:
                    Process.Start("shutdown", "/s /t 0");
                    break;
                case PartitionManagerAfterProcess.CloseProgramRebootComputer:
                    Process.Start("shutdown", "/r /t 0");
                    break;
                case PartitionManagerAfterProcess.CloseProgramRebootComputerPE:
                    Process.Start("wpeutil", "reboot");
                    break;
                case PartitionManagerAfterProcess.CloseProgramDormant:
                    SetSuspendState(false, false, false);
                    break;
                case PartitionManagerAfterProcess.CloseProgramHibernationComputer:
                    SetSuspendState(true, false, false);
                    break;
                case PartitionManagerAfterProcess.CloseProgramCloseMonitor:
                    // WM_SYSCOMMAND SC_MONITORPOWER 2 to every window: the monitor goes off.
                    SendMessage(new IntPtr(0xFFFF), 0x0112, new IntPtr(0xF170), new IntPtr(2));
                    break;
            }
            Current?.Shutdown();
        }

        /// <summary>
        /// Writes the log to Log/log.txt and registers the services the screens fetch through IoC
        /// before the main window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            LogManager.Setup().LoadConfiguration(c => c.ForLogger().WriteToFile(System.IO.Path.Combine(Global.Global.LogFolder, "log.txt")));
            IoC.Register<ILoggerService>(new LoggerService());
            IoC.Register<ILanguageManager>(new LanguageService());
            IoC.Register<IMessageBoxService>(new MessageBoxService());
            base.OnStartup(e);
        }

        /// <summary>
        /// The user's settings while the program runs.
        /// </summary>
        public class AppSettings
        {
            public AppTheme Theme { get; set; }

            /// <summary>
            /// True while the program has not yet kept any file of its own on this computer.
            /// </summary>
            public bool IsFirstLaunch { get; } = !System.IO.Directory.Exists(Common.AppStoreInfo.Instance.GetFileSavePath("", TS.CommonRegister.Model.SystemType.WindowsPARTS));

            /// <summary>
            /// The product the program identifies as when it registers.
            /// </summary>
            public TS.CommonRegister.Model.SystemType SoftWareIdentifyMode { get; set; } = TS.CommonRegister.Model.SystemType.WindowsPARTS;

            /// <summary>
            /// The program's version.
            /// </summary>
            public string AppVersion => typeof(App).Assembly.GetName().Version?.ToString();

            /// <summary>
            /// Where the pictures of the guides are fetched from: this machine unless the
            /// WPM_IMAGE_HOST environment variable names another address.
            /// </summary>
            public Uri ImageHost { get; set; } = new Uri(Environment.GetEnvironmentVariable("WPM_IMAGE_HOST") ?? "http://127.0.0.1/");
        }

        /// <summary>
        /// Opens the windows the backup screens ask for.
        /// </summary>
        public static BackupWindows DriverForm { get; } = new BackupWindows();

        public class BackupWindows
        {
            /// <summary>
            /// The log of the backups kept in the folder.
            /// </summary>
            public void BackupLog(string path)
            {
                Managers.AutomateManager.Current.RestoreOperateArgsModel.BackupPath = path;
                DialogHelper.ShowBackupLogManagerDialog();
            }

            /// <summary>
            /// The guide's pictures, large, one step after the other.
            /// </summary>
            public void OpenImageWindow(BitmapImage first, BitmapImage second, BitmapImage third, BitmapImage fourth)
            {
                BitmapImage[] images = { first, second, third, fourth };
                for (int i = 0; i < images.Length; i++)
                {
                    if (images[i] != null)
                    {
                        DialogHelper.ShowBackupGuideBigImageDialog(images[i], (i + 1).ToString(CultureInfo.InvariantCulture), null, false);
                    }
                }
            }
        }
    }
}
