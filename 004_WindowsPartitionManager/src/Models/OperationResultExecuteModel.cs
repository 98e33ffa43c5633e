namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Where a data operation reports an error code it met.
    /// </summary>
    public static class OperationResultExecuteModel
    {
        private static readonly NLog.ILogger logger = NLog.LogManager.GetLogger(nameof(OperationResultExecuteModel));

        public static void Invoke(int errorCode)
        {
            logger.Error("data error " + (DataErrorCode)errorCode);
        }
    }

    public enum DataErrorCode
    {
        ERROR_PARTITIONINFO_NOT_FIND = 1
    }
}
