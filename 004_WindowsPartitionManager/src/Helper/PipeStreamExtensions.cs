using System;
using System.IO.Pipes;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Closing a pipe whose other end is gone can throw; these never do.
    /// </summary>
    public static class PipeStreamExtensions
    {
        public static void SafePipeClose(this PipeStream pipe)
        {
            try
            {
                pipe.Close();
            }
            catch (Exception)
            {
            }
        }

        public static void SafeDispose(this PipeStream pipe)
        {
            try
            {
                pipe.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
