using System;
using System.Linq;
using System.Management;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Global
{
    /// <summary>
    /// The program-wide state the screens read: the product, the computer's maker, whether the disk
    /// engine runs, and the menu a finished operation returns to. Screens name it Global; inside
    /// WindowsPartitionManager that name is this namespace, so their files alias it.
    /// </summary>
    public static class Global
    {
        private static readonly Lazy<string> localOem = new Lazy<string>(ReadComputerManufacturer);

        /// <summary>
        /// Taken while the engine's state is read.
        /// </summary>
        public static readonly object My_Lock_EC = new object();

        /// <summary>
        /// True while the base library, which carries out the disk operations, is running.
        /// </summary>
        public static bool EC_Server_Usable => CheckServices.CheckBaseLibrary();

        public static SupportRequest supportRequest { get; } = new SupportRequest();

        /// <summary>
        /// The maker of this computer; empty when it can't be read.
        /// </summary>
        public static string Local_Oem => localOem.Value;

        /// <summary>
        /// The menu a screen goes back to when its operation is over.
        /// </summary>
        public static WindowsOperateMenuPageVM.PageContentType BackToMain_PageContentType { get; set; }

        /// <summary>
        /// The product the program reports to the maker's support.
        /// </summary>
        public class SupportRequest
        {
            public string product { get; set; } = TS.Base.Global.analyticsSoftName;
        }

        private static string ReadComputerManufacturer()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Manufacturer FROM Win32_ComputerSystem"))
                {
                    return searcher.Get().Cast<ManagementBaseObject>().Select(e => e["Manufacturer"] as string).FirstOrDefault() ?? string.Empty;
                }
            }
            catch (Exception ex) when (ex is ManagementException || ex is PlatformNotSupportedException || ex is System.Runtime.InteropServices.COMException)
            {
                return string.Empty;
            }
        }
    }
}
