using System.IO;

namespace WindowsPartitionManager.Helper
{
    public static class BurnDownloader
    {
        /// <summary>
        /// The PE download configuration fetched last; empty when there is none.
        /// </summary>
        public static string PEconfig
        {
            get { return File.Exists(ConstHelper.TempConfigPEInfo) ? File.ReadAllText(ConstHelper.TempConfigPEInfo) : string.Empty; }
        }
    }
}
