namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How receiving a base-library reply ended when it did not succeed.
    /// </summary>
    public enum ProtocolState
    {
        Success,
        RetryMaxError,
        TimeoutRetryMaxError,
        ReceiveFileOpenFileFailed
    }
}
