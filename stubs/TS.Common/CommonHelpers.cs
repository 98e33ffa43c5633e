// Stand-in for the outside library TS.Common: its small file, text and region helpers.
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TS.Common
{
    public enum LogLevel
    {
        Info,
        Error
    }

    public static class FileHelper
    {
        /// <summary>
        /// Moves the file, replacing one already there, and returns its new path.
        /// </summary>
        public static string MoveFile(string source, string target)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(target));
            Directory.CreateDirectory(folder);
            File.Move(source, target, true);
            return target;
        }
    }

    public static class DirectoryNoException
    {
        public static void DeleteDirectory(string path)
        {
            try
            {
                Directory.Delete(path, true);
            }
            catch (Exception)
            {
            }
        }
    }

    public static class AppDirectories
    {
        public static void ForceDeleteDirectory(string path)
        {
            DirectoryNoException.DeleteDirectory(path);
        }
    }

    public static class Encrypt
    {
        public static string GetMD5Code(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty))).ToLowerInvariant();
        }
    }

    public static class CountryHelper
    {
        public static string GetCountryCode()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }
    }
}

namespace TS.Common
{
    public static class FileException
    {
        /// <summary>
        /// Writes the text to the file; a failure is logged, not thrown.
        /// </summary>
        public static void SaveFileNoException(string path, string text)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, text);
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetLogger("TS.Common").Error(ex, path);
            }
        }
    }

    /// <summary>
    /// The notes gathered for a feedback report; they go to the log.
    /// </summary>
    public static class FeedBackInfo
    {
        public static void AddInfo(string info)
        {
            NLog.LogManager.GetLogger("FeedBack").Info(info);
        }
    }
}
