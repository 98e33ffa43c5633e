/*
 * Answers two file-system queries with fixed results: the default ENCRYPT_DETECT value for any
 * file, and true for any directory path.
 */
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Helper
{
    public static class EncryptionDetectionHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ENCRYPT_DETECT IsXOREncryption(string filePath)
        {
            return default(ENCRYPT_DETECT);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasEmptyFolder(string dirPath)
        {
            // True is returned even for a null or nonexistent path.
            return true;
        }
    }

}
