using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32;
using TS.Base;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The program-wide state the partition task dialogs read.
    /// </summary>
    public class Global
    {
        private static readonly Global instance = new Global();
        private readonly PartitionManageHandle partitionManageHandle = new PartitionManageHandle();

        /// <summary>
        /// The folder the program writes its logs to.
        /// </summary>
        public static string LogFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary>
        /// Whether this copy is registered.
        /// </summary>
        public static bool Register => RegisterHelper.IsRegisterSuccessed();

        /// <summary>
        /// The quick mode that skips the occupancy checks before a task.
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
                using RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\MiniNT");
                return key != null;
            }
        }

        /// <summary>
        /// The program version, marked "WinPE" in Windows PE.
        /// </summary>
        public static string Version => (IsPE ? "WinPE " : string.Empty) + MainAssemblyHelper.Version;

        public static Global GetInstance()
        {
            return instance;
        }

        public PartitionManageHandle GetPartitionManageHandle()
        {
            return partitionManageHandle;
        }
    }

    /// <summary>
    /// The disk data the partition manager holds; after a task it is read again.
    /// </summary>
    public class PartitionManageHandle
    {
        public void ClearData()
        {
            Task.Run(() => HardwareHelper.RefreshHardware());
        }

        /// <summary>
        /// Reads the disks again once the system has settled after the task.
        /// </summary>
        public void DelayClearData()
        {
            Task.Delay(TimeSpan.FromSeconds(5)).ContinueWith(t => HardwareHelper.RefreshHardware());
        }
    }
}
