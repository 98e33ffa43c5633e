namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The link to the elevated partition helper: the pipe the program writes its requests to, the
    /// pipe it reads the replies from, and the arguments that name both to the helper.
    /// </summary>
    public static class AppConstants
    {
        public const string PIPE_PARTITION_WRITE_NAME = "WindowsPartitionManager_partition_method";

        public const string PIPE_PARTITION_READ_NAME = "WindowsPartitionManager_rdpartition_method";

        public const string PARTITION_ELEVATED_ARGUMENTS = PIPE_PARTITION_WRITE_NAME + " " + PIPE_PARTITION_READ_NAME;
    }
}
