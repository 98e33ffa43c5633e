// Stand-in for the managed wrapper of the native partition engine: no engine ships here, so no
// command runs (each reports failure) and nothing is written; GetDirectorySize is plain file work.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace NativeEngine
{
    public static class NativeMethods
    {
        public static bool RunNative(string command, List<string> parameters)
        {
            Trace.WriteLine("Native engine absent, not run: " + command);
            return false;
        }

        public static bool RunNative(string command, bool noCheckResult)
        {
            Trace.WriteLine("Native engine absent, not run: " + command);
            return false;
        }

        /// <summary>
        /// The bytes of all files below the folder; with throwOnError false, unreadable folders count as empty.
        /// </summary>
        public static long GetDirectorySize(DirectoryInfo directory, bool throwOnError)
        {
            try
            {
                return directory.GetFiles().Sum(f => f.Length) + directory.GetDirectories().Sum(d => GetDirectorySize(d, throwOnError));
            }
            catch (IOException) when (!throwOnError)
            {
                return 0;
            }
            catch (System.UnauthorizedAccessException) when (!throwOnError)
            {
                return 0;
            }
        }
    }

    public static class ConvertInMemory
    {
        public static void WriteInMemory(string key, string path, object data)
        {
            Trace.WriteLine("Native engine absent, not written: " + path);
        }
    }
}
