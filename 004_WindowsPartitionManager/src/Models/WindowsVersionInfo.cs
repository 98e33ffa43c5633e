/*
 * Plain holder grouping a Windows version type, display version, build and Ubr, all set after the
 * empty constructor.
 */
using System;

namespace WindowsPartitionManager.Models
{
    public class WindowsVersionInfo
    {
        public WindowsVersionType VersionType { get; set; }

        public String DisplayVersion { get; set; }

        public int Build { get; set; }

        public int Ubr { get; set; }

        public WindowsVersionInfo()
        {

        }
    }
}
