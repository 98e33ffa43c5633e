using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Runs command lines.
    /// </summary>
    public static class CommandHelper
    {
        /// <summary>
        /// Runs the line in cmd.exe without a window and returns its exit code with what it wrote.
        /// </summary>
        public static int RunCMD(string command, out string output)
        {
            var startInfo = new ProcessStartInfo("cmd.exe", "/c " + command)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };
            using (var process = Process.Start(startInfo))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
