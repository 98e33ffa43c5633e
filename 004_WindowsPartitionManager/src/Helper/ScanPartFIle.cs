/*
 * Plain property classes with no logic, holding request data: a partition job with source and
 * target file system types, a file system conversion at a device offset, and a Win11Update with
 * file paths and two integer settings.
 */
using System.Windows;
using Newtonsoft.Json;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public class ScanPartFileMsg
    {
        public FileSystemType Source_type { get; set; }
        public FileSystemType Target_type { get; set; }
        public string Partition_id { get; set; }
        /// <summary>
        /// This size, like partition_offset, is a double, so whole numbers above 2^53 cannot be
        /// held exactly.
        /// </summary>
        public double Target_total_size { get; set; }
        public string letter { get; set; }
    }

    public class ConvertFileSystemMsg
    {
        public FileSystemType Target_type { get; set; }
        public string device_id { get; set; }
        public double partition_offset { get; set; }
    }

    public class Win11Update
    {
        public string isoPath { get; set; }
        public string unZipPath { get; set; }
        public string path7z { get; set; }

        public int needUnzip { get; set; }
        public int flags { get; set; }
    }


}
