using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace DiskManagement
{
    /// <summary>
    /// An extended partition as a list item, holding the logical partitions inside it.
    /// </summary>
    public class PartitionContainer
    {
        public List<PartitionInfo> ResizeMovePartitionListBoxItemsSource { get; } = new List<PartitionInfo>();
    }
}
