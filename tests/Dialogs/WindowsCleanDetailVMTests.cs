using System.Collections.Generic;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Models.WinowsCleanModels;
using Xunit;

namespace Tests.Dialogs
{
    /// <summary>
    /// The cleanup details: what is chosen there is what the clean takes.
    /// </summary>
    public class WindowsCleanDetailVMTests
    {
        [Fact]
        public void ACategoryLeftOutIsNotCleanedAndTheRestIsSummedForTheClean()
        {
            GCSystemCarbageInfo temp = new GCSystemCarbageInfo { Path = @"C:\Windows\Temp", Size = 2048, Files_TotalCount = 3, IsChecked = true };
            GCRecycleBinAndDowloadsInfo downloads = new GCRecycleBinAndDowloadsInfo { Path = @"C:\Users\a\Downloads", Size = 1024, Files_TotalCount = 2, IsChecked = true };
            WindowsCleanDetailVM vm = new WindowsCleanDetailVM("RecycleBinAndDowloads", true, true)
            {
                SystemCarbageInfos = new List<GCSystemCarbageInfo> { temp },
                RecycleBinAndDowloadsInfoCollection = new List<GCRecycleBinAndDowloadsInfo> { downloads },
                CleanDialogResult = new WindowsCleanDialogResult(),
            };
            bool closed = false;
            vm.CloseRequested += delegate { closed = true; };
            string shown = null;
            temp.PropertyChanged += (sender, e) => shown = e.PropertyName;
            Assert.Equal(1, vm.TabControlSelectIndex);

            // The tab's select-all box leaves the entry, and the entry's box follows.
            vm.IsSelectAllSystemCarbage = false;
            vm.ExecuteRootSelectAllChangeCommond.Execute("SystemGarbage");
            Assert.Equal((false, nameof(temp.IsSelected)), (temp.IsChecked, shown));
            Assert.Equal((2L, 1024L, true), (vm.Total_CleanCount, vm.Total_CleanSize, vm.CanCleanUp));

            vm.ExecuteCleanUpCommond.Execute();
            Assert.True(closed);
            Assert.True(vm.WindowResult);
            Assert.Equal(("1.00KB", "2"), (vm.CleanDialogResult.ReleaseCleanSizeDescription, vm.CleanDialogResult.ReleaseCleanFilesDescription));
        }

        [Fact]
        public void ChosenApplicationCachesCountForTheClean()
        {
            GCAppLicationCacheInfo cache = new GCAppLicationCacheInfo { Path = @"C:\Users\a\AppData\Local\App\Cache", Size = 4096, Files_TotalCount = 5, IsChecked = true };
            WindowsCleanDetailVM vm = new WindowsCleanDetailVM("ApplicationCache", true, true)
            {
                AppLicationCacheInfoCollection = new List<GCAppLicationCacheInfo> { cache },
                CleanDialogResult = new WindowsCleanDialogResult(),
            };
            vm.ExecuteRootNodeSelectChangeCommond.Execute(null);
            Assert.Equal((5L, 4096L, true), (vm.Total_CleanCount, vm.Total_CleanSize, vm.CanCleanUp));

            vm.ExecuteCleanUpCommond.Execute();
            Assert.Equal(("4.00KB", "5"), (vm.CleanDialogResult.ReleaseCleanSizeDescription, vm.CleanDialogResult.ReleaseCleanFilesDescription));
        }

        [Fact]
        public void NothingChosenGreysTheCleanAndClosingCleansNothing()
        {
            GCSystemCarbageInfo temp = new GCSystemCarbageInfo { Path = @"C:\Windows\Temp", Size = 2048, IsChecked = true };
            WindowsCleanDetailVM vm = new WindowsCleanDetailVM("SystemGarbage", true, true)
            {
                SystemCarbageInfos = new List<GCSystemCarbageInfo> { temp },
            };
            vm.IsSelectAllSystemCarbage = false;
            vm.ExecuteRootSelectAllChangeCommond.Execute("SystemGarbage");
            Assert.False(vm.CanCleanUp);
            Assert.False(vm.ExecuteCleanUpCommond.CanExecute());

            vm.ExcuteCloseWindowCommand.Execute();
            Assert.False(vm.WindowResult);
        }
    }
}
