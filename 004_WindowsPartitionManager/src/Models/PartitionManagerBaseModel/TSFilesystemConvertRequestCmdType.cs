/*
 * Filesystem conversion commands: scanning files, checking whether conversion can run, starting
 * it, querying moved size and status, and Destroy; None is 0.
 */
using Newtonsoft.Json;

namespace WindowsPartitionManager.Models.PartitionManagerBaseModel
{
    public enum TSFilesystemConvertRequestCmdType
    {
        None,
        ScanFile,
        DestroyScan,
        CheckCanConvert,
        StartConvert,
        GetThrowFilePath,
        MoveLargeFile,
        GetMovedSize,
        GetConvertStatus,
        Destroy,
    }
}
