using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The functions a page can ask of the program's base services.
    /// </summary>
    public enum CommonServiceFuntion
    {
        AddToReports,
        SetStmtPromote,
        ShowAlertMessageById,
        ReStartOs,
        SetStmp0FlagWhenReboot
    }

    /// <summary>
    /// What the clone pages ask of the system: the disks, the kind of system and its restart.
    /// </summary>
    public class CommonService
    {
        public static CommonService Instance { get; } = new CommonService();

        /// <summary>
        /// The disks of the last enumeration, the system disk first: the system clone copies from
        /// the first disk listed.
        /// </summary>
        public ObservableCollection<DiskInfo> CloneAllDiskInfo => new ObservableCollection<DiskInfo>(App.DiskInfoCollection.Disks.OrderByDescending(e => e.Is_system_disk));

        /// <summary>
        /// True on a Windows Server installation.
        /// </summary>
        public bool IsServerSystem => OperatingSystem.IsWindows()
            && Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", null) as string == "Server";

        public bool IsWinPEOs => SystemInformation.GetFirmwareEnvironment() == SystemInformation.FIRMWARE_ENVIRONMENT_PE;

        /// <summary>
        /// Set while a restart the user asked for is under way.
        /// </summary>
        public bool IsRebootOperationByUserClicking { get; set; }

        public CommonServiceCaller CallBaseCom { get; } = new CommonServiceCaller();
    }

    public class CommonServiceCaller
    {
        /// <summary>
        /// Restarts the system, shows an alert text by its number, or writes a report or statistic
        /// to the log (the maker's report service is not part of this program).
        /// </summary>
        public void InvokeCommonFunction(CommonServiceFuntion function, params object[] args)
        {
            switch (function)
            {
                case CommonServiceFuntion.ReStartOs:
                    Log.LogInstance.Info("Restart requested ({0})", args.FirstOrDefault());
                    Process.Start(new ProcessStartInfo("shutdown", "/r /t 0") { UseShellExecute = false, CreateNoWindow = true });
                    break;
                case CommonServiceFuntion.ShowAlertMessageById:
                    AppMessageBox.Instance.ShowMsgBox(string.Empty, App.GetLanguage(Convert.ToInt32(args[0])), MsgType.MT_WARN_OK);
                    break;
                default:
                    Log.LogInstance.Info("{0}: {1}", function, JsonConvert.SerializeObject(args));
                    break;
            }
        }
    }
}
