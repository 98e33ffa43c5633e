using System.Diagnostics;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// A started helper process, as the AI scan keeps it.
    /// </summary>
    public class ProcessEx : Process
    {
    }
}
