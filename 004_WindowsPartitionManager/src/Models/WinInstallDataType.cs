/*
 * Kinds of Windows install data: finish is 0 and progress is 1.
 */
namespace WindowsPartitionManager.Models
{
    public enum WinInstallDataType
    {
        WinInstallFinish,
        WinInstallProgress,
    }   
}
