// Stand-in for the outside download library TS.Downloader: a single-stream HTTP download to a file.
// The maker's download servers are hosts, so every address is sent to DownloadHost, a setting that
// points at this machine; only the path and query of the address are kept.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace TS.Downloader
{
    public delegate void DownloadProgressChangedEventHandler(object sender, DownloadProgressChangedEventArgs e);

    public class DownloadProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The total to receive is not kept: nothing reads it.
        /// </summary>
        public DownloadProgressChangedEventArgs(int progressPercentage, long bytesReceived, long totalBytesToReceive)
        {
            ProgressPercentage = progressPercentage;
            BytesReceived = bytesReceived;
        }

        public int ProgressPercentage { get; }
        public long BytesReceived { get; }

        /// <summary>
        /// Bytes per second since the download started.
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// Bytes received since the previous report.
        /// </summary>
        public long Recently { get; set; }

        /// <summary>
        /// Bytes per second since the previous report.
        /// </summary>
        public double RecentlySpeed { get; set; }
    }

    public class MultiDownloadClient
    {
        /// <summary>
        /// Where every download goes: this machine unless the setting says another local address.
        /// </summary>
        public static Uri DownloadHost { get; set; } = new Uri(Environment.GetEnvironmentVariable("TS_DOWNLOAD_HOST") ?? "http://127.0.0.1/");

        private static readonly HttpClient http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private CancellationTokenSource cancel;

        public event AsyncCompletedEventHandler DownloadCompleted;
        public event DownloadProgressChangedEventHandler DownloadProgressChanged;

        public bool IsBusy { get; private set; }

        /// <summary>
        /// Bytes kept from an earlier attempt; this client starts every file anew.
        /// </summary>
        public long AccumulatedReceivedBytes { get; private set; }

        public void DownloadFileAsync(string url, string path)
        {
            cancel = new CancellationTokenSource();
            IsBusy = true;
            CancellationToken token = cancel.Token;
            Task.Run(() => Download(url, path, token));
        }

        public void CancelAsync()
        {
            cancel?.Cancel();
        }

        private async Task Download(string url, string path, CancellationToken token)
        {
            Exception error = null;
            try
            {
                Uri source = new Uri(url);
                Uri target = new Uri(DownloadHost, source.PathAndQuery);
                using (HttpResponseMessage response = await http.GetAsync(target, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    response.EnsureSuccessStatusCode();
                    long total = response.Content.Headers.ContentLength ?? -1;
                    using (Stream input = await response.Content.ReadAsStreamAsync(token))
                    using (FileStream output = File.Create(path))
                    {
                        byte[] buffer = new byte[81920];
                        Stopwatch watch = Stopwatch.StartNew();
                        TimeSpan last = TimeSpan.Zero;
                        long received = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, read, token);
                            received += read;
                            TimeSpan now = watch.Elapsed;
                            int percent = total > 0 ? (int)(received * 100 / total) : 0;
                            DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(percent, received, total)
                            {
                                Speed = received / Math.Max(now.TotalSeconds, 0.001),
                                Recently = read,
                                RecentlySpeed = read / Math.Max((now - last).TotalSeconds, 0.001),
                            });
                            last = now;
                        }
                    }
                }
            }
            catch (Exception ex) when (!token.IsCancellationRequested)
            {
                error = ex;
            }
            catch (Exception)
            {
            }

            IsBusy = false;
            DownloadCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, error == null && token.IsCancellationRequested, null));
        }
    }
}
