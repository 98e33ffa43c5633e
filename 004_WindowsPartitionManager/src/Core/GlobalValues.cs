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
        /// The smallest partition size, in MB, a size input accepts.
        /// </summary>
        public const double MiniPartitionSize = 1d;

        /// <summary>
        /// The translated text of the key, with its placeholders filled from the arguments.
        /// </summary>
        public static string GetString(string key, params Object[] args)
        {
            return string.Format(key.Translate(), args ?? new Object[0]);
        }
    }
}
