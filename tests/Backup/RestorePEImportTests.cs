using System.Collections.ObjectModel;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.Backup
{
    /// <summary>
    /// The import of the PE restore page against an agent played here: the agent names the folder
    /// first, and the import goes to that folder's documents.
    /// </summary>
    [Collection("BackupProxy")]
    public class RestorePEImportTests
    {
        [Fact]
        public void TheImportAsksForTheFolderAndSendsItsDocumentsFolder()
        {
            using var requests = new NamedPipeServerStream(BackupProxySendingHelper.PIPE_BACKUP_WRITE_NAME, PipeDirection.In);
            using var replies = new NamedPipeServerStream(BackupProxySendingHelper.PIPE_BACKUP_READ_NAME, PipeDirection.Out);
            Task accepted = Task.WhenAll(requests.WaitForConnectionAsync(), replies.WaitForConnectionAsync());
            string folder = Directory.CreateTempSubdirectory("restoreimport").FullName;
            var page = new BackupRestorePEPageVM { DiskPartManagerItemCollection = new ObservableCollection<DiskPartitionManagerItem>() };

            page.ExecuteBackupImpart.Execute();

            Assert.True(accepted.Wait(5000));
            Assert.Equal((int)EventType.EventType_BackupProxy_GetWindowsInfo, (int)BackupProxySendingHelperTests.ReadRequest(requests)["Request_cmd"]);
            BackupProxySendingHelperTests.Reply(replies, new BaseLibCommunicationInfo<string> { Request_cmd = (int)EventType.EventType_BackupProxy_GetWindowsInfo, Status = StatusType.Finish, Data = folder });
            Task<JObject> import = Task.Run(() => BackupProxySendingHelperTests.ReadRequest(requests));
            Assert.True(import.Wait(5000));
            Assert.Equal((int)EventType.EventType_BackupProxy_BackupImpart, (int)import.Result["Request_cmd"]);
            Assert.Equal(Path.Combine(folder, nameof(BackupSuccessDocument)), (string)import.Result["Data"]);
            Assert.True(Directory.Exists(Path.Combine(folder, nameof(BackupSuccessDocument))));
            BackupProxySendingHelper.Instance.Dispose();
        }
    }
}
