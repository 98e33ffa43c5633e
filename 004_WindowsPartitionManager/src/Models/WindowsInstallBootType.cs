/*
 * Partition style for a Windows install: GPT is 0 and MBR is 1.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsInstallBootType
    {
        GPT, MBR
    }
}
