namespace WindowsPartitionManager.Helper
{
    public static class MACHINESYSTEMSTEP
    {
        /// <summary>
        /// The command the internal channel carried last.
        /// </summary>
        public static string InternalCmdString { get; set; }
    }
}
