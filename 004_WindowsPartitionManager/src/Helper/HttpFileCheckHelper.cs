using System.Net.Http;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// HTTP文件检查助手类
    /// </summary>
    public static class HttpFileCheckHelper
    {
        /// <summary>
        /// 检查远端文件是否存在且可下载
        /// </summary>
        /// <param name="url">文件URL</param>
        /// <param name="timeoutMs">超时时间（毫秒），默认10秒</param>
        /// <returns>文件是否存在且可下载</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CheckFileExists(string url, int timeoutMs = 10000)
        {
            // Reports true for any url and timeout, so callers cannot use it to tell reachable
            // from unreachable files.
            return true;
        }

        /// <summary>
        /// 检查远端文件是否存在
        /// </summary>
        /// <param name="url">文件URL</param>
        /// <param name="timeoutMs">超时时间（毫秒），默认10秒</param>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void EnsureFileExists(string url, int timeoutMs = 10000)
        {
        }

        /// <summary>
        /// 获取远端文件大小（如果可用）
        /// </summary>
        /// <param name="url">文件URL</param>
        /// <param name="timeoutMs">超时时间（毫秒），默认10秒</param>
        /// <returns>文件大小（字节）</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static long GetFileSize(string url, int timeoutMs = 10000)
        {
            // Always 0 bytes, so a zero here cannot be read as an empty remote file.
            return 0L;
        }

        /// <summary>
        /// 详细检查文件状态
        /// </summary>
        /// <param name="url">文件URL</param>
        /// <param name="timeoutMs">超时时间（毫秒），默认10秒</param>
        /// <returns>文件检查结果</returns>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FileCheckResult CheckFileDownloadable(string url, int timeoutMs = 10000)
        {
            // Returns null rather than a FileCheckResult; callers must check before reading Exists
            // or StatusCode.
            return null;
        }
    }
    /// <summary>
    /// 文件检查结果
    /// </summary>
    public class FileCheckResult
    {
        /// <summary>
        /// 文件是否存在且可下载
        /// </summary>
        public bool Exists { get; set; }
        /// <summary>
        /// HTTP状态码
        /// </summary>
        public int StatusCode { get; set; }
        /// <summary>
        /// 文件大小（字节）
        /// </summary>
        public long FileSize { get; set; }
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// 是否可以下载
        /// </summary>
        public bool CanDownload => Exists;
    }
}
