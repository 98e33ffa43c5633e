using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using TS.Downloader;
using DownloadProgressChangedEventArgs = TS.Downloader.DownloadProgressChangedEventArgs;
using WindowsPartitionManager.Installation;
using Xunit;

namespace Tests.Installation
{
    /// <summary>
    /// Downloads through the program's download helper from a server on 127.0.0.1 that this test
    /// runs; the download-host setting points the helper's addresses at it.
    /// </summary>
    public class InstallationHelperDownloadTests : IDisposable
    {
        private static readonly byte[] Content = Enumerable.Range(0, 300000).Select(e => (byte)e).ToArray();
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder = Directory.CreateTempSubdirectory("download").FullName;
        private readonly CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromSeconds(30));

        public InstallationHelperDownloadTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            MultiDownloadClient.DownloadHost = new Uri($"http://127.0.0.1:{port}/");
            Task.Run(Serve);
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Close();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// /file.bin comes in pieces; /stall.bin sends one piece and then nothing until the test ends.
        /// </summary>
        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(async () =>
                {
                    try
                    {
                        context.Response.ContentLength64 = Content.Length;
                        Stream output = context.Response.OutputStream;
                        for (int offset = 0; offset < Content.Length; offset += 30000)
                        {
                            await output.WriteAsync(Content, offset, 30000);
                            await output.FlushAsync();
                            if (context.Request.Url.AbsolutePath == "/pe/stall.bin")
                            {
                                await Task.Delay(Timeout.Infinite, stop.Token);
                            }
                        }
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        context.Response.Abort();
                    }
                });
            }
        }

        private sealed class Reports : IProgress<DownloadProgressChangedEventArgs>
        {
            public readonly List<DownloadProgressChangedEventArgs> Items = new List<DownloadProgressChangedEventArgs>();
            public readonly TaskCompletionSource<bool> First = new TaskCompletionSource<bool>();

            public void Report(DownloadProgressChangedEventArgs value)
            {
                lock (Items)
                {
                    Items.Add(value);
                }
                First.TrySetResult(true);
            }
        }

        [Fact]
        public async Task AFileIsDownloadedWithProgressUpToItsLength()
        {
            Reports progress = new Reports();

            string path = await InstallationHelper.DownloadAsync("file.bin", folder, "http://downloads.example/pe/file.bin", Content.Length, progress, CancellationToken.None);

            Assert.Equal(Path.Combine(folder, "file.bin"), path);
            Assert.Equal(Content, File.ReadAllBytes(path));
            Assert.True(InstallationHelper.IsDownloadComplete(path, Content.Length));
            Assert.True(progress.Items.Count > 1);
            Assert.Equal(100, progress.Items.Last().ProgressPercentage);
            Assert.Equal(Content.Length, progress.Items.Last().BytesReceived);
            Assert.True(progress.Items.Zip(progress.Items.Skip(1)).All(e => e.First.BytesReceived < e.Second.BytesReceived));
        }

        [Fact]
        public async Task ACancelledDownloadEndsCancelledAndAStalledOneTimesOut()
        {
            Reports progress = new Reports();
            CancellationTokenSource cancel = new CancellationTokenSource();

            Task<string> download = InstallationHelper.DownloadAsync("stall.bin", folder, "http://downloads.example/pe/stall.bin", Content.Length, progress, cancel.Token);
            await progress.First.Task.WaitAsync(TimeSpan.FromSeconds(10));
            cancel.Cancel();

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => download);
            Assert.All(progress.Items, e => Assert.True(e.ProgressPercentage < 100));

            await Assert.ThrowsAsync<System.TimeoutException>(() => InstallationHelper.DownloadAsync("stall.bin", folder, "http://downloads.example/pe/stall.bin", Content.Length, null, CancellationToken.None, TimeSpan.FromMilliseconds(300), 0));
        }
    }
}
