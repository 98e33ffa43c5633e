using System.Collections.Generic;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The partition operation under way: its target, the file system it works with and who runs it.
    /// </summary>
    public class TempInfoEntity
    {
        public PartitionInfo PartitionInfo { get; set; }

        public string FileSystemName { get; set; }

        public DiskInfo TargetDisk { get; set; }

        public string UserID { get; set; }
    }

    /// <summary>
    /// The drive letters in use and those still free.
    /// </summary>
    public class DriveLetterInfo
    {
        public List<string> UsedLetter { get; } = new List<string>();

        public List<string> CandidateLetter { get; } = new List<string>();
    }

    /// <summary>
    /// The guide of the page: whether it lets the user go back, and the channel its progress hints
    /// are written under.
    /// </summary>
    public static class GuideHiddenInfo
    {
        public static bool IsCanBack { get; set; }

        public const string Progress = "Progress";
    }

    public enum UpdatePartInfoMode
    {
        MainPage,
        DiskSelect
    }

    public enum BootModeType
    {
        LEGACY,
        UEFI
    }

    public enum UsedTotalModuleType
    {
        MigrateData,
        FailInfo
    }

    public enum UserOperateMsgType
    {
        Migrate
    }

    public enum HomeButtonToRegisterDialog
    {
        激活按钮
    }
}
