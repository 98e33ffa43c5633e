using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Managers;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.WinowsCleanModels;
using WindowsPartitionManager.ViewModels;
using Xunit;

namespace Tests.Managers
{
    /// <summary>
    /// These make the window's view model anew, as the PE media tests do: one after the other.
    /// </summary>
    [Collection("MainWindow")]
    public class WindowsGarbageManagerTests
    {
        [Fact]
        public void EveryReadyDriveGetsOneCheckedRecycleBinEntry()
        {
            WindowsGarbageManager manager = new WindowsGarbageManager();

            int ready = DriveInfo.GetDrives().Count(e => e.IsReady);
            Assert.Equal(ready, manager.GCSystemCarbageCollection.Count);
            Assert.All(manager.GCSystemCarbageCollection, e =>
            {
                Assert.True(e.IsChecked);
                Assert.Equal(GarbageSubType.Recycle_Bin, e.Trash_type);
                Assert.EndsWith("$RECYCLE.BIN\\", e.Path);
            });
        }

        [Fact]
        public void ARecycleBinLeftUncheckedIsNeitherEmptiedNorCounted()
        {
            // Only where shell32 is absent: on Windows a fault here would empty the machine's bins.
            if (OperatingSystem.IsWindows())
            {
                return;
            }
            WindowsGarbageManager manager = new WindowsGarbageManager();
            Assert.NotEmpty(manager.GCSystemCarbageCollection);
            foreach (GCSystemCarbageInfo bin in manager.GCSystemCarbageCollection)
            {
                bin.IsChecked = false;
            }

            // Emptying a bin goes to shell32, which would throw here.
            Assert.Equal(0, manager.CleanerAllCarbageDatas());
            Assert.Equal(0, manager.CleanerAllCarbageDatas());
        }

        [Fact]
        public void EntriesOfAFolderGoToTheirGroupAndTheGroupsAddUpInTheStatistics()
        {
            string folder = Directory.CreateTempSubdirectory("junk").FullName;
            File.WriteAllBytes(Path.Combine(folder, "a.tmp"), new byte[100]);
            File.WriteAllBytes(Path.Combine(folder, "b.tmp"), new byte[250]);
            long size = new DirectoryInfo(folder).EnumerateFiles().Sum(e => e.Length);
            WindowsGarbageManager manager = new WindowsGarbageManager();
            long bins = manager.GCSystemCarbageCollection.Sum(e => e.Size);

            manager.ConvertBaseInfoToShowInfo(new WindowsGarbageInfo { Trash_type = GarbageSubType.WindowsTemporaryFiles, Path = folder, Size = size, IsChecked = true });
            manager.ConvertBaseInfoToShowInfo(new WindowsGarbageInfo { Trash_type = GarbageSubType.RecycleBinAndDowloadFiles, Path = folder, Size = 10 });
            manager.ConvertBaseInfoToShowInfo(new WindowsGarbageInfo { Trash_type = GarbageSubType.BrowserCookies, Path = folder, Size = 20 });
            manager.ConvertBaseInfoToShowInfo(new WindowsGarbageInfo { Trash_type = GarbageSubType.WindowsApplicationException, Path = folder, Size = 30 });
            manager.ConvertBaseInfoToShowInfo(new WindowsGarbageInfo { Trash_type = GarbageSubType.Deskto, Path = folder, Size = 40 });
            manager.ConvertBaseInfoToShowInfo(null);

            GCSystemCarbageInfo temp = manager.GCSystemCarbageCollection.Single(e => e.Trash_type == GarbageSubType.WindowsTemporaryFiles);
            Assert.Equal((folder, 350L, true), (temp.Path, temp.Size, temp.IsChecked));
            Assert.Equal(10, Assert.Single(manager.GCRecycleBinAndDowloadsInfoCollection).Size);
            Assert.Equal(20, Assert.Single(manager.GCBrowserCarbageInfoCollection).Size);
            Assert.Equal(30, Assert.Single(manager.GCAppLicationCacheInfoCollection).Size);

            MainWindowVM main = new MainWindowVM();
            main.DiskCollection.Add(new DiskInfo());
            List<GarbageStatisticsDataInfo> statistics = new List<GarbageStatisticsDataInfo>
            {
                new GarbageStatisticsDataInfo { Trash_Type = (int)GarbageSubType.WindowsSystemCarbage, TotalSize = 1 },
                new GarbageStatisticsDataInfo { Trash_Type = (int)GarbageSubType.WindowRecycleBinAndDowload },
                new GarbageStatisticsDataInfo { Trash_Type = (int)GarbageSubType.Win10ApplicationCache },
            };
            manager.UpdateStatisticsDataInfo(statistics);

            Assert.Equal(new[] { 1 + bins + 350, 10L, 30L }, statistics.Select(e => e.TotalSize));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheCleanupsHeadLineGoesWhenTheWindowLeavesTheCleanup()
        {
            MainWindowVM main = new MainWindowVM { CurrentPage = new object(), CurrentMainHead = new MainHead { HeadStr = "cleanup" } };

            main.ExecuteGoHome.Execute();

            Assert.Null(main.CurrentMainHead);
        }
    }
}
