/*
 * Names a disk's partition style: MBR, GPT or None.
 */
namespace WindowsPartitionManager.Models
{
    public enum DiskType
    {
        /// <summary>
        /// Value 0, so an unset DiskType reads as None.
        /// </summary>
        None,
        MBR,
        GPT
    }
}
