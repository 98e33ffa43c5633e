/*
 * Conversion stages: Unknown is 0, and the stages run from 301 for ScanFile to 306 for
 * WriteBootSectorAndFat.
 */
namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum TSFilesystemConvertStatus
    {
        Unknown = 0,
        ScanFile = 301,
        CheckSize,
        MoveFile,
        CreateRootDirectory,
        CreateDirectory,
        WriteBootSectorAndFat,
    }
}
