/*
 * Kinds of data a filesystem conversion returns, numbered from 1 for NoData to 6 for
 * ConvertProgress.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum TSFilesystemConvertDataType
    {
        NoData = 1,
        ThrowFilePath,
        MoveLargeFileFailed,
        MovedSize,
        ConvertStatus,
        ConvertProgress,
    }
}
