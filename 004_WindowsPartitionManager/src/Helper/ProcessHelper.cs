using System;
using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    public static class ProcessHelper
    {
        /// <summary>
        /// Opens the program, file or address as Windows does on a double click.
        /// </summary>
        public static void RunProgram(string path)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true })?.Dispose();
            }
            catch (Exception e)
            {
                Common.LogManager.CommonLogger.Error(e, "RunProgram " + path);
            }
        }
    }
}
