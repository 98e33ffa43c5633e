using System;
using System.Diagnostics;
using System.IO;

namespace WindowsPartitionManager.Helper
{
    public static class ItsUtil
    {
        /// <summary>
        /// Shows the folder in Explorer; false when it doesn't exist or can't be shown.
        /// </summary>
        public static bool TryOpenFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                return false;
            }
            try
            {
                Process.Start("explorer.exe", "\"" + path + "\"")?.Dispose();
                return true;
            }
            catch (Exception e)
            {
                Common.LogManager.CommonLogger.Error(e, "TryOpenFolder " + path);
                return false;
            }
        }
    }
}
