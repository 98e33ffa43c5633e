namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Trace output for the developer; nothing reaches the user.
    /// </summary>
    public static class Output
    {
        public static void DebugWriteLine(string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}
