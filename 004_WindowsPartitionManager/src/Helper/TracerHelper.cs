using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    public static class TracerHelper
    {
        /// <summary>
        /// The program's memory use now, for the log.
        /// </summary>
        public static string TraceMemoryStr()
        {
            using (Process process = Process.GetCurrentProcess())
            {
                return $"WorkingSet:{SizeStringHelper.ByteToString(process.WorkingSet64, showUnit: true)} Private:{SizeStringHelper.ByteToString(process.PrivateMemorySize64, showUnit: true)}";
            }
        }
    }
}
