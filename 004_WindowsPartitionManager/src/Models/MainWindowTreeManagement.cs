using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The file tree of the main window: every file and folder node by its id.
    /// </summary>
    public class MainWindowTreeManagement
    {
        public SafeDictionary<int, DiskBase> DiskDic { get; } = new SafeDictionary<int, DiskBase>();
    }
}
