using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Helper;
using Xunit;

namespace Tests.Helper
{
    /// <summary>
    /// A peer in the test that stands in for the partition helper: a process under the helper's
    /// name, and the two pipes served here.
    /// </summary>
    public abstract class PartitionHelperPeer : IDisposable
    {
        private readonly Process _helper;
        protected readonly NamedPipeServerStream _requests;
        protected readonly NamedPipeServerStream _replies;

        protected PartitionHelperPeer()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string exe = Path.Combine(dir, Resource.PartitionMgrAdmin + (OperatingSystem.IsWindows() ? ".exe" : ""));
            File.Copy(OperatingSystem.IsWindows() ? Path.Combine(Environment.SystemDirectory, "PING.EXE") : "/bin/sleep", exe);
            _helper = Process.Start(new ProcessStartInfo(exe, OperatingSystem.IsWindows() ? "-n 120 127.0.0.1" : "120") { CreateNoWindow = true });
            var mode = OperatingSystem.IsWindows() ? PipeTransmissionMode.Message : PipeTransmissionMode.Byte;
            _requests = new NamedPipeServerStream(AppConstants.PIPE_PARTITION_WRITE_NAME, PipeDirection.In, 1, mode);
            _replies = new NamedPipeServerStream(AppConstants.PIPE_PARTITION_READ_NAME, PipeDirection.Out, 1, mode);
        }

        public void Dispose()
        {
            // Dispose ends the helper process it found, as it would the real one.
            NamedPipeClient.Instance.Dispose();
            NamedPipeClientQuery.Instance.Dispose();
            if (!_helper.HasExited)
            {
                _helper.Kill();
            }
            _helper.Dispose();
            _requests.Dispose();
            _replies.Dispose();
        }

        protected void Connect(NamedPipeBase client)
        {
            Task accepted = Task.WhenAll(_requests.WaitForConnectionAsync(), _replies.WaitForConnectionAsync());
            try
            {
                Assert.True(client.CheckExistProcess());
            }
            catch (PlatformNotSupportedException)
            {
                // Pipes outside Windows have no message mode; both pipes are connected before it is set.
            }
            Assert.True(accepted.Wait(5000));
        }

        protected JObject ReadRequest()
        {
            byte[] length = new byte[4];
            _requests.ReadExactly(length, 0, 4);
            byte[] body = new byte[BitConverter.ToInt32(length, 0)];
            _requests.ReadExactly(body, 0, body.Length);
            return JObject.Parse(Encoding.UTF8.GetString(body));
        }

        protected void Reply(string json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            _replies.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            _replies.Write(bytes, 0, bytes.Length);
            _replies.Flush();
        }
    }
}
