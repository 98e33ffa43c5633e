/*
 * Defines two enums: what a lookup found, and file-system kinds whose values are single bits, so
 * they can be OR-ed together.
 */
namespace WindowsPartitionManager.Helper
{
    public enum FsiItemType
    {
        FsiItemNotFound = 0,
        FsiItemDirectory = 1,
        FsiItemFile = 2
    }

    public enum FsiFileSystems
    {
        FsiFileSystemNone = 0x00,
        FsiFileSystemISO9660 = 0x1,
        FsiFileSystemJoliet = 0x2,
        FsiFileSystemUDF = 0x04,
        FsiFileSystemUnknown = 0x40000000
    }
}
