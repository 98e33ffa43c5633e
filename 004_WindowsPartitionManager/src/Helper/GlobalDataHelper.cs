using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WindowsPartitionManager.Dialogs;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// State and services the pages share while the program runs.
    /// </summary>
    public static class GlobalDataHelper
    {
        private static DriveLetterInfo useLetterInfo;

        public static bool IsWinPE => CommonService.Instance.IsWinPEOs;

        /// <summary>
        /// The disk holding the running system's drive; -1 when it is not listed.
        /// </summary>
        public static int WinPEDiskIndex
        {
            get
            {
                string systemLetter = Path.GetPathRoot(Environment.SystemDirectory)?.TrimEnd('\\', ':');
                return App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Partitions.Any(p => p.Mount_point == systemLetter))?.Index ?? -1;
            }
        }

        /// <summary>
        /// The partition operation under way.
        /// </summary>
        public static TempInfoEntity TempInfoEntity { get; } = new TempInfoEntity();

        /// <summary>
        /// The drive letters in use and free, read once from the system's drives.
        /// </summary>
        public static DriveLetterInfo UseLetterInfo
        {
            get
            {
                if (useLetterInfo == null)
                {
                    var letters = new DriveLetterInfo();
                    letters.UsedLetter.AddRange(DriveInfo.GetDrives().Select(d => d.Name.Substring(0, 1)));
                    letters.CandidateLetter.AddRange(Enumerable.Range('C', 'Z' - 'C' + 1).Select(c => ((char)c).ToString()).Except(letters.UsedLetter));
                    useLetterInfo = letters;
                }
                return useLetterInfo;
            }
        }

        /// <summary>
        /// How often a new partition is looked for before giving up.
        /// </summary>
        public static int RetryTimes { get; set; } = 3;

        /// <summary>
        /// Seconds Windows is given to find a changed disk before it is read.
        /// </summary>
        public static int DeletePartSectorCount { get; set; } = 5;

        public static int PublicGuideClickNextCount { get; set; }

        /// <summary>
        /// Whether the files an operation kept its progress in may be deleted.
        /// </summary>
        public static bool IsCanDeleteProcessFile { get; set; } = true;

        /// <summary>
        /// The user has cancelled the operation by going back to the home view.
        /// </summary>
        public static bool IsCancelOperate()
        {
            return MainWindowVM.Instance != null && MainWindowVM.Instance.CurrentPage == null;
        }

        /// <summary>
        /// Opens the tutorial video of the operation in the browser.
        /// </summary>
        public static void ShowVideoByOperateType(OperateType operateType, bool isShow)
        {
            if (!isShow)
            {
                return;
            }
            Process.Start(new ProcessStartInfo(Carrier.Contact + $"?video={operateType.ToString().ToLowerInvariant()}") { UseShellExecute = true });
        }
    }
}
