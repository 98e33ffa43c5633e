using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.PE
{
    /// <summary>
    /// The rules the PE media screen rests on: its list of images kept in the PE folder, the
    /// channel that waits for the writing helper, the writing's own checks and the PE description.
    /// They share the program's PE folder, and the screen goes home through the window's view model
    /// (MainWindowVM.Instance, which other classes make anew), so they run one after the other.
    /// </summary>
    [Collection("MainWindow")]
    public class PEMediaTests : IDisposable
    {
        private readonly string peFolder = Path.Combine(AppContext.BaseDirectory, "PE");

        public PEMediaTests()
        {
            Directory.CreateDirectory(peFolder);
        }

        public void Dispose()
        {
            Directory.Delete(peFolder, true);
        }

        [Fact]
        public void LocalImagesAreTheSavedListAndTheImagesInThePEFolderAndADeletedOneStaysOff()
        {
            string kept = Path.Combine(peFolder, "kept.iso");
            string deleted = Path.Combine(peFolder, "deleted.iso");
            File.WriteAllText(kept, "iso");
            File.WriteAllText(deleted, "iso!");

            LocalISOInfo.Instance.ISOCollection = LocalISOInfo.Instance.LocalIsoInfoCollection;
            Assert.Equal(new[] { "deleted", "kept" }, LocalISOInfo.Instance.ISOCollection.Select(e => e.Name).OrderBy(e => e));
            ISOInfo image = LocalISOInfo.Instance.ISOCollection.Single(e => e.Name == "deleted");
            Assert.Equal((ISOType.LocalISO, 4.0, PELockType.UnLock), (image.ISOType, image.ISOSize, image.DbInfo.IsLock));

            // Deleting the image chosen on the screen: the file goes, the list is saved without it;
            // Back then goes home.
            MainWindowVM main = new MainWindowVM();
            PEBurnISOVM screen = new PEBurnISOVM();
            main.CurrentPage = screen;
            screen.ExecuteDelete.Execute(image);
            Assert.False(File.Exists(deleted));
            Assert.Equal(kept, LocalISOInfo.Instance.LocalIsoInfoCollection.Single().ISOPath);
            Assert.Equal(kept, Assert.Single(screen.ISOInfoCollection).ISOPath);
            screen.ExecuteBack.Execute();
            Assert.Null(main.CurrentPage);
        }

        [Fact]
        public void AWatcherGetsTheNextCommandOnceAndTimesOutWithoutOne()
        {
            var channel = new Communicator().InternalCmd;
            string value = null;
            Communicator.CmdWatcher watcher = channel.Watch<BaseLibCommunicationInfo<string>>(e => value = e.Data);
            Assert.False(watcher.Wait(50));

            Task.Run(() => channel.Notify(ConstLabel.SetPEISOResult, "pe.iso"));
            Assert.True(watcher.Wait(5000));
            Assert.Equal(("pe.iso", ConstLabel.SetPEISOResult), (value, MACHINESYSTEMSTEP.InternalCmdString));

            channel.Notify(ConstLabel.DonotNeedDowmPE, "later");
            Assert.Equal("pe.iso", value);
        }

        [Fact]
        public void WritingAMissingImageFailsBeforeTheHelperIsAsked()
        {
            int result = PEDeviceManager.BurnUSB(new PEDeviceManager.DeviceInfo { DeviceIndex = 1 }, Path.Combine(peFolder, "none.iso"), out BurnErrorCode error);

            Assert.Equal((-1, BurnErrorCode.ISO_FILE_NOT_FOUND), (result, error));
        }

        [Fact]
        public void ABackupChosenOnThePERestorePageIsNamedInTheDescriptionReadAtStart()
        {
            File.WriteAllText(Path.Combine(peFolder, "PEConfig.json"), JsonConvert.SerializeObject(new PEConfigInfo { ID = "12345" }));
            string backup = Directory.CreateTempSubdirectory("pebackup").FullName;

            new BackupRestorePEPageVM().SelectBackup(backup);

            Assert.Equal(Path.Combine(peFolder, "PEConfig.json"), PEConfigHelper.ConfigPath);
            Assert.Equal(backup, JsonConvert.DeserializeObject<PEConfigInfo>(File.ReadAllText(PEConfigHelper.ConfigPath)).BackupFilePath);
            // The page's next load reads the backup just chosen.
            Assert.Equal(backup, PEConfigHelper.PEConfig.BackupFilePath);
        }
    }
}
