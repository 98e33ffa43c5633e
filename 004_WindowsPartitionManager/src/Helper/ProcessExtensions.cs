using System;
using System.Diagnostics;
using System.Management;

namespace WindowsPartitionManager.Helper
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// True when the process works without a window of its own, so its notices have to go to
        /// the process that shows the screens.
        /// </summary>
        public static bool GetProcessActive(this Process process)
        {
            process.Refresh();
            return process.MainWindowHandle == IntPtr.Zero;
        }

        /// <summary>
        /// The process that started this one; the current process when that one has ended.
        /// </summary>
        public static Process GetParentProcess(this Process process)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher($"SELECT ParentProcessId FROM Win32_Process WHERE ProcessId = {process.Id}"))
            {
                foreach (ManagementObject item in searcher.Get())
                {
                    try
                    {
                        return Process.GetProcessById(Convert.ToInt32(item["ParentProcessId"]));
                    }
                    catch (ArgumentException)
                    {
                        break;
                    }
                }
            }
            return Process.GetCurrentProcess();
        }

        /// <summary>
        /// True when the repair helper that takes the process's messages runs.
        /// </summary>
        public static bool RefreshMessagePipeClient(this Process process)
        {
            return CheckServices.CheckBaseLibrary();
        }
    }
}
