using System;
using TS.Language;

namespace WindowsPartitionManager.Core
{
    /// <summary>
    /// Values the whole program shares.
    /// </summary>
    public static class GlobalValues
    {
        /// <summary>
        /// The smallest partition size, in bytes, a size input accepts (8 MB).
        /// </summary>
        public const double MiniPartitionSize = 8d * 1024 * 1024;

        /// <summary>
        /// The translated text of the key, with its placeholders filled from the arguments.
        /// </summary>
        public static string GetString(string key, params Object[] args)
        {
            return string.Format(key.Translate(), args ?? new Object[0]);
        }
    }
}
