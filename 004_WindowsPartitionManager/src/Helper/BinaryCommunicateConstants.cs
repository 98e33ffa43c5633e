namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Names of the shared memory blocks the helper processes publish.
    /// </summary>
    public static class BinaryCommunicateConstants
    {
        /// <summary>
        /// The disk enumeration: its byte count (4 bytes), then the result.
        /// </summary>
        public const string IN_KEY_DISK = "WindowsPartitionManager_in_key_disk";
    }
}
