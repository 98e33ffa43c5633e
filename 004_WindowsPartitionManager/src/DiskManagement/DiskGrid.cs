using System.Windows.Controls;
using WindowsPartitionManager.Models;

namespace DiskManagement
{
    /// <summary>
    /// One disk's row in a partition list: the disk's image panel and one panel per partition.
    /// </summary>
    public class DiskGrid : Grid
    {
        public DiskInfo Disk { get; set; }

        public StackPanel ImageStackPanel { get; set; }
    }
}
