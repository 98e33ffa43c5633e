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

        private static readonly GlobalInstance instance = new GlobalInstance();

        /// <summary>
        /// The folder the program writes its logs to.
        /// </summary>
        public static string LogFolder => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary>
        /// Whether this copy is registered.
        /// </summary>
        public static bool Register => TS.Base.RegisterHelper.IsRegisterSuccessed();

        /// <summary>
        /// The quick mode that skips the occupancy checks before a partition task.
        /// </summary>
        public static bool FastPartitionMode { get; set; }

        /// <summary>
        /// Whether BitLocker must be removed from a partition before a task changes it.
        /// </summary>
        public static bool HandleBitlockerPartitionModeIsRequired { get; set; }

        /// <summary>
        /// How the space a page file leaves free is worked out for the occupancy check.
        /// </summary>
        public static int VMemoryLeftCalculationRuleType { get; set; }

        /// <summary>
        /// Whether the program runs in Windows PE (which has the MiniNT key).
        /// </summary>
        public static bool IsPE
        {
            get
            {
                using Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\MiniNT");
                return key != null;
            }
        }

        /// <summary>
        /// The program version, marked "WinPE" in Windows PE.
        /// </summary>
        public static string Version => (IsPE ? "WinPE " : string.Empty) + MainAssemblyHelper.Version;

        public static GlobalInstance GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The program's state object: it holds the partition manager's disk data.
        /// </summary>
        public sealed class GlobalInstance
        {
            private readonly PartitionManageHandle partitionManageHandle = new PartitionManageHandle();

            public PartitionManageHandle GetPartitionManageHandle()
            {
                return partitionManageHandle;
            }
        }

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
