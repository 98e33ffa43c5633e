/*
 * Windows bitness: Unkonw by default (0), then 32-bit or 64-bit.
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsType
    {
        Unkonw, Windows32, Windows64
    }
}
