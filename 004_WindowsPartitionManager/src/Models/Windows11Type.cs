/*
 * Windows versions. WIN10 is an alias of Windows10, so both have the value 4.
 */
namespace WindowsPartitionManager.Models
{
    public enum Windows11Type
    {
        None,
        Windows1124H2,
        Windows1125H2,
        Windows1126H2,
        Windows10,
        WIN7,
        WIN8P1,
        WIN11,
        WIN10 = Windows10
    }
}
