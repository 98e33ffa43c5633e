using System.Collections.Generic;
using System.Linq;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    public class InitializeService
    {
        public static InitializeService Instance { get; } = new InitializeService();

        /// <summary>
        /// The dynamic disks among the disks read.
        /// </summary>
        public List<DiskInfo> GetDynamicDisk()
        {
            return App.DiskInfoCollection.Disks.Where(d => d.Is_dynamic).ToList();
        }
    }
}
