using System;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One place a PE image can be had from: a file, or an address to download.
    /// </summary>
    public class PEURLConfig
    {
        public PEURLConfig()
        {
        }

        public PEURLConfig(string fileName, ulong size, DateTime dateTime)
        {
            FileName = fileName;
            Size = size;
            DateTime = dateTime;
        }

        public string FileName { get; set; }

        public ulong Size { get; set; }

        public DateTime DateTime { get; set; }
    }
}
