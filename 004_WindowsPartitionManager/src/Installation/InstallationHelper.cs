using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using TS.Downloader;

namespace WindowsPartitionManager.Installation
{
    internal sealed partial class InstallationHelper
    {
        private static readonly string[] KnownNames;

        private readonly Func<string, TimeSpan, bool> checkPending;
        private readonly Action<string, TimeSpan> stopItem;
        private readonly Func<IEnumerable<string>> itemsProvider;
        private readonly Action<string> log;
        private readonly Action onRetry;
        private static readonly TimeSpan DefaultIdleTimeout = TimeSpan.FromSeconds(120);
        private static readonly TimeSpan ServiceStopTimeout = TimeSpan.FromSeconds(120);
        private static readonly IntPtr InvalidHandleValue = new IntPtr(-1);
        private int attempts;

        static InstallationHelper()
        {
            dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.vaCA2wgO51j();
            KnownNames = new[]
            {
                dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177704),
                dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177716),
                dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177736),
                dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177756),
            };
        }

        [DllImport("kernel32.dll", EntryPoint = "FindFirstFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr FindFirstFile(string fileName, out Win32FindData findData);

        [DllImport("kernel32.dll", EntryPoint = "FindNextFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool FindNextFile(IntPtr findHandle, out Win32FindData findData);

        [DllImport("kernel32.dll", EntryPoint = "FindClose", SetLastError = true)]
        private static extern bool FindClose(IntPtr findHandle);

        [DllImport("kernel32.dll", EntryPoint = "GetFileAttributesW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetFileAttributes(string fileName);

        [DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool DeleteFile(string fileName);

        public int Attempts
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return attempts; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set { attempts = value; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static async Task<string> DownloadAsync(
            string fileName,
            string folder,
            string url,
            long expectedLength,
            IProgress<DownloadProgressChangedEventArgs> progress,
            CancellationToken token,
            TimeSpan? idleTimeout = null,
            int maxIdleRetries = 2)
        {
            if (string.IsNullOrWhiteSpace(url))
                throw new ArgumentException("url is required");

            if (string.IsNullOrWhiteSpace(folder))
                throw new ArgumentException("folder is required");

            if (string.IsNullOrWhiteSpace(fileName))
                throw new ArgumentException("fileName is required");

            // A negative retry count is treated as zero, meaning a single attempt with no retry.
            if (maxIdleRetries < 0)
                maxIdleRetries = 0;

            TimeSpan timeout = idleTimeout ?? DefaultIdleTimeout;
            // A zero or negative idle timeout would fire at once, so it falls back to the
            // 120-second default.
            if (timeout <= TimeSpan.Zero)
                timeout = DefaultIdleTimeout;

            int retries = 0;

            // Counts timeouts that were retried; the first attempt is not counted, so up to
            // maxIdleRetries + 1 attempts run in total.
            while (true)
            {
                try
                {
                    return await DownloadOnceAsync(fileName, folder, url, expectedLength, progress, token, timeout);
                }
                catch (System.TimeoutException) when (retries < maxIdleRetries && !token.IsCancellationRequested)
                {
                }

                retries++;
                // Passing the token lets cancellation end the one-second pause at once instead of
                // starting another attempt.
                await Task.Delay(TimeSpan.FromSeconds(1), token);
            }
        }

        /// <summary>
        /// Runs one download of url into folder\fileName and returns the full path. An idle timer
        /// cancels the transfer if no progress arrives within idleTimeout; that cancel is then
        /// turned into a TimeoutException so the caller can tell it apart from user cancellation.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static async Task<string> DownloadOnceAsync(
            string fileName,
            string folder,
            string url,
            long expectedLength,
            IProgress<DownloadProgressChangedEventArgs> progress,
            CancellationToken token,
            TimeSpan idleTimeout)
        {
            token.ThrowIfCancellationRequested();

            MultiDownloadClient client = new MultiDownloadClient();
            string path = Path.Combine(folder, fileName);
            TaskCompletionSource<string> completion = new TaskCompletionSource<string>();
            Timer idleTimer = null;

            AsyncCompletedEventHandler completed = null;
            completed = (sender, args) =>
            {
                try
                {
                    // Unhooking first stops a second completion event from acting on the same
                    // TaskCompletionSource.
                    client.DownloadCompleted -= completed;
                    if (args.Error != null)
                    {
                        completion.TrySetException(args.Error);
                        return;
                    }

                    if (args.Cancelled)
                    {
                        // Both the token and the idle timer end in the same Cancelled flag, so the
                        // token state is the only way to tell which of them cancelled.
                        if (token.IsCancellationRequested)
                            completion.TrySetCanceled();
                        else
                            completion.TrySetException(new System.TimeoutException("No data received within " + idleTimeout + " from " + url));
                        return;
                    }

                    completion.TrySetResult(path);
                }
                catch (Exception ex)
                {
                    completion.TrySetException(ex);
                }
            };

            DownloadProgressChangedEventHandler progressChanged = (sender, args) =>
            {
                try
                {
                    // Each progress event pushes the idle deadline forward by another full
                    // idleTimeout, so only a stall, not a slow download, trips the timer.
                    if (idleTimer != null)
                        idleTimer.Change(idleTimeout, Timeout.InfiniteTimeSpan);

                    if (progress == null)
                        return;

                    // The client's accumulated count is added to the event's count to get the
                    // total received so far.
                    long received = client.AccumulatedReceivedBytes + args.BytesReceived;
                    if (expectedLength > 0)
                    {
                        // Capped at 100 because the received count can pass the expected length;
                        // for example 60 of 50 bytes gives 120, reported as 100.
                        int percentage = (int)Math.Min(100L, received * 100 / expectedLength);
                        DownloadProgressChangedEventArgs adjusted = new DownloadProgressChangedEventArgs(percentage, received, expectedLength)
                        {
                            Speed = args.Speed,
                            Recently = args.Recently,
                            RecentlySpeed = args.RecentlySpeed,
                        };

                        progress.Report(adjusted);
                    }
                    else
                    {
                        progress.Report(args);
                    }
                }
                catch (Exception ex)
                {
                    // Errors in progress handling fail the download task instead of escaping on
                    // the event thread.
                    completion.TrySetException(ex);
                }
            };

            client.DownloadCompleted += completed;
            client.DownloadProgressChanged += progressChanged;

            using (token.Register(delegate
            {
                if (client.IsBusy)
                    client.CancelAsync();
            }))
            using (idleTimer = new Timer(delegate
            {
                try
                {
                    if (client.IsBusy)
                        client.CancelAsync();
                }
                catch
                {
                }
            }, null, idleTimeout, Timeout.InfiniteTimeSpan))
            {
                client.DownloadFileAsync(url, path);
                // Awaiting inside both using blocks keeps the token registration and timer alive
                // until the download ends, then disposes them.
                return await completion.Task;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InstallationHelper()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Null checkPending is replaced by one that always reports pending, and a null item list
        /// by an empty one. stopItem, log and onRetry may stay null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal InstallationHelper(
            Func<string, TimeSpan, bool> checkPending,
            Action<string, TimeSpan> stopItem,
            Func<IEnumerable<string>> itemsProvider,
            Action<string> log,
            Action onRetry = null)
        {
            this.checkPending = checkPending;
            this.stopItem = stopItem;
            this.itemsProvider = itemsProvider;
            this.log = log;
            this.onRetry = onRetry;

            if (this.checkPending == null)
            {
                this.checkPending = delegate(string _, TimeSpan __)
                {
                    return true;
                };
            }

            if (this.itemsProvider == null)
            {
                this.itemsProvider = delegate
                {
                    return new string[0];
                };
            }
        }

        /// <summary>
        /// Checks every listed name each round. If any is still pending after a second round, it
        /// throws a TimeoutException naming them all. An empty list returns on the first round.
        /// Cancellation ends the loop without an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void StopServices(CancellationToken token)
        {
            Attempts = Attempts + 1;

            List<string> names = new List<string>(itemsProvider());
            // Blank names are dropped before checking, so they never count as pending.
            names.RemoveAll(name => string.IsNullOrWhiteSpace(name));
            int rounds = 0;
            while (!token.IsCancellationRequested)
            {
                bool pending = false;
                foreach (string name in names)
                {
                    // Every name is checked, even after one is found pending, so each check gets
                    // its own wait.
                    pending |= checkPending(name, ServiceStopTimeout);
                }

                if (!pending)
                    return;

                rounds++;
                if (rounds >= 2)
                    throw new System.TimeoutException("Still running: " + string.Join(", ", names));

                if (log != null)
                    log("Waiting for: " + string.Join(", ", names));
                onRetry?.Invoke();
            }
        }

        /// <summary>
        /// Walks both roots depth-first through an explicit stack and yields files lazily.
        /// Directories are compared case-insensitively, so each is read at most once even if
        /// reached twice. Blank roots are skipped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static IEnumerable<string> EnumerateFiles(string commonDataRoot, string windowsRoot)
        {
            HashSet<string> visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Stack<string> pending = new Stack<string>();
            foreach (string root in new[] { commonDataRoot, windowsRoot })
            {
                if (!string.IsNullOrWhiteSpace(root))
                    pending.Push(NormalizeDirectory(root));
            }

            while (pending.Count > 0)
            {
                string directory = pending.Pop();
                if (!visited.Add(directory))
                    continue;

                foreach (string subdirectory in EnumerateEntries(directory, true))
                    pending.Push(subdirectory);

                foreach (string file in EnumerateEntries(directory, false))
                    yield return file;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsFileAccessError(Exception e)
        {
            return e is IOException || e is UnauthorizedAccessException || e is Win32Exception;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string NormalizeDirectory(string e)
        {
            if (string.IsNullOrWhiteSpace(e))
                throw new ArgumentException(dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177281));

            // Trailing backslashes are removed so that "C:\Data\" and "C:\Data" count as the same
            // visited entry.
            return e.Trim().TrimEnd('\\');
        }

        /// <summary>
        /// Lists the direct children of a directory, either subdirectories or files only. A
        /// directory that cannot be opened yields nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static IEnumerable<string> EnumerateEntries(string directory, bool directories)
        {
            if (string.IsNullOrWhiteSpace(directory))
                yield break;

            Win32FindData data;
            IntPtr handle = FindFirstFile(Path.Combine(directory, "*"), out data);
            if (handle == InvalidHandleValue)
                yield break;

            try
            {
                do
                {
                    // The "." and ".." entries are skipped; following them would loop back up the
                    // tree.
                    if (data.FileName == "." || data.FileName == "..")
                        continue;

                    bool isDirectory = (data.Attributes & FileAttributes.Directory) != 0;
                    if (isDirectory == directories)
                        yield return Path.Combine(directory, data.FileName);
                }
                while (FindNextFile(handle, out data));
            }
            finally
            {
                // The finally block also runs when the caller stops enumerating early, so the find
                // handle is always closed.
                FindClose(handle);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string TrimOrNull(string e)
        {
            if (string.IsNullOrWhiteSpace(e))
                return null;

            return e.Trim();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool ContainsIgnoreCase(string e, string o)
        {
            // Null arguments count as empty, so a null needle always matches.
            return (e ?? "").IndexOf(o ?? "", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsLocalRootedPath(string e)
        {
            // Paths starting with two backslashes are treated as network paths and are not counted
            // as local.
            return Path.IsPathRooted(e) && !e.StartsWith("\\\\", StringComparison.Ordinal);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetCommonDataPath(string e)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177560), dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177572), dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177584), e ?? "");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetWindowsPath(string e)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), e ?? "");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FileAttributes GetAttributes(string e)
        {
            return File.GetAttributes(e);
        }

        /// <summary>
        /// Returns true once the service is stopped. It also returns true when the service cannot
        /// be queried, for example when it is not installed. It returns false only if the wait runs
        /// out first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsServiceStopped(string e, TimeSpan o)
        {
            using (ServiceController serviceController = new ServiceController(e))
            {
                try
                {
                    if (serviceController.Status != ServiceControllerStatus.Stopped)
                        serviceController.WaitForStatus(ServiceControllerStatus.Stopped, o);
                    return true;
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    return false;
                }
                catch (InvalidOperationException)
                {
                    return true;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void StopService(string e, TimeSpan o)
        {
            using (ServiceController serviceController = new ServiceController(e))
            {
                try
                {
                    // Stop is not sent when the service is already stopping, since sending it
                    // again would throw.
                    if (serviceController.Status != ServiceControllerStatus.Stopped && serviceController.Status != ServiceControllerStatus.StopPending)
                        serviceController.Stop();
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, o);
                }
                catch (InvalidOperationException)
                {
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                }
            }

            TraceService(e, dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177690), dpKtsf3QqxSLOrWbE6F.DOX5qQ3fk2JiG3Glklb.zRAA20sMSxS(177694));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void TraceService(string e, string o, string s)
        {
            if (!string.IsNullOrEmpty(e))
                LogManager.GetCurrentClassLogger().Trace("{0} {1} {2}", e, o, s);
        }

        /// <summary>
        /// Returns true when the file exists and its size matches. When no size is known (zero or
        /// less), the file only has to exist.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDownloadComplete(string path, long expectedLength)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return false;

            return expectedLength <= 0 || new FileInfo(path).Length == expectedLength;
        }

        /// <summary>
        /// Prefers the size of the file on disk. Otherwise it uses the first candidate whose file
        /// is larger than its recorded size, or whose recorded size is positive. For example, a
        /// missing file with candidate 500 gives 500.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long ResolveLength(string path, IEnumerable<KeyValuePair<string, long>> candidates)
        {
            long num = File.Exists(path) ? new FileInfo(path).Length : 0L;
            if (num > 0)
                return num;

            foreach (KeyValuePair<string, long> kvp in candidates)
            {
                long fileLength = File.Exists(kvp.Key) ? new FileInfo(kvp.Key).Length : 0L;
                if (fileLength > kvp.Value)
                    return fileLength;

                if (kvp.Value > 0)
                    return kvp.Value;
            }

            return 0L;
        }

        /// <summary>
        /// Runs reset once, then tries each path in order until isSuccess accepts an exit code. A
        /// failing reset is reported and does not stop the install. Candidates that throw are
        /// skipped. On failure, Index equals paths.Count, and ExitCode is the last code returned,
        /// or -1 if none returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal async Task<InstallationResult> InstallFirstSuccessfulAsync(
            IReadOnlyList<string> paths,
            Func<CancellationToken, Task> reset,
            Func<string, Task<int>> install,
            Func<int, bool> isSuccess,
            CancellationToken token,
            Action<Exception> onResetFailure = null)
        {
            if (paths == null || paths.Count == 0)
                throw new ArgumentException("At least one path is required.", nameof(paths));

            if (reset == null)
                throw new ArgumentNullException(nameof(reset));

            if (install == null)
                throw new ArgumentNullException(nameof(install));

            if (isSuccess == null)
                throw new ArgumentNullException(nameof(isSuccess));

            try
            {
                await reset(token);
            }
            catch (Exception item)
            {
                onResetFailure?.Invoke(item);
            }

            int exitCode = -1;
            for (int index = 0; index < paths.Count; index++)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    exitCode = await install(paths[index]);
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    throw;
                }
                catch (Exception)
                {
                    continue;
                }

                if (isSuccess(exitCode))
                {
                    return new InstallationResult
                    {
                        Success = true,
                        ExitCode = exitCode,
                        Index = index,
                    };
                }
            }

            return new InstallationResult
            {
                Success = false,
                ExitCode = exitCode,
                Index = paths.Count,
            };
        }
    }
}
