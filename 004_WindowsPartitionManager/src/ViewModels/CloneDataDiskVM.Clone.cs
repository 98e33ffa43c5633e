using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.ViewModels
{
    public partial class CloneDataDiskVM
    {
        private const double MB = 1024 * 1024;

        private CloneWindowHost parent;
        private readonly NoticePageQueue _pageQueue = new NoticePageQueue();
        private readonly NoticeSettings noticeSettings = new NoticeSettings();

        private CloneWindowHost _parent => parent ??= new CloneWindowHost(this);

        /// <summary>
        /// The disk Windows runs from; -1 when it is not listed.
        /// </summary>
        private int SystemDiskIndex => GlobalDataHelper.WinPEDiskIndex;

        public bool BackBtnIsEnable { get; set; } = true;

        /// <summary>
        /// Whether a clone or boot repair that was cut short can be taken up again.
        /// </summary>
        public bool IsExceptionRecoveryEnable { get; set; }

        /// <summary>
        /// The step of the user guide shown, and the step its back button leads to.
        /// </summary>
        public UserGuideEnum UserGuideStep { get; set; }

        public UserGuideEnum UserGuideBackStep { get; set; }

        /// <summary>
        /// Starts the clone of the chosen source onto the chosen target; its progress comes to
        /// UpdateprogressInfo.
        /// </summary>
        private void OnGoTo()
        {
            CloneTargetDisk = TargetDiskInfo;
            Migrate_TotalSize = SourceDiskInfo == null ? 0 : (int)(SourceDiskInfo.Total_Used_Size / MB);
            DiskDataService.Instance.CloneOperateType = CloneOperateType;
            CallLib.CloneProgressChanged -= UpdateprogressInfo;
            CallLib.CloneProgressChanged += UpdateprogressInfo;
            StartCloneDisk();
        }

        private void OnTargetSelected(SelectionChangedEventArgs e)
        {
            if (e?.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[e.AddedItems.Count - 1] is DiskInfo disk)
            {
                OnTargetDiskSelected(disk);
            }
        }

        /// <summary>
        /// The target is being extended when it has shrunk or extended partitions.
        /// </summary>
        private void CheckPartitionExtenedState()
        {
            IsPartitionExing = TargetDiskInfo != null && TargetDiskInfo.Partitions.Any(p => p.Origin_partition_type == OriginPartitionType.SHRINK || p.Partition_type.HasFlag(PartitionType.Extended));
        }

        private void UserGuideFuncRefresh(UserGuideEnum step, UserGuideEnum backStep)
        {
            UserGuideStep = step;
            UserGuideBackStep = backStep;
        }

        private void OnUpdateExceptionRecoveryBtnState()
        {
            IsExceptionRecoveryEnable = CloneStatus == CloneStep.Cloning || CloneStatus == CloneStep.RepairBootIng;
        }

        private static bool IsCloneEnded(int resultCode)
        {
            return resultCode != CallLib.Running;
        }

        private static void SetPartitionLetter(PartitionInfo partition, string letter)
        {
            partition.Mount_point = letter;
        }

        private void OnSuggestedMessage(MsgType msgType)
        {
            if (msgType == MsgType.CLONE_VIDEO)
            {
                GlobalDataHelper.ShowVideoByOperateType(OperateType.Clone, true);
                return;
            }
            AppMessageBox.Instance.ShowMsgBox(TS.Language.LanguageInfo.tid_top_tip, LanguageLoader.Instance.GetUiLangValue("Message", msgType.ToString()), MsgType.MT_WARN_OK);
        }

        private void NoticeDisplay(System.Action<NoticeSettings> configure, NoticeFormat format)
        {
            noticeSettings.Format = format;
            configure(noticeSettings);
        }

        /// <summary>
        /// A disk with a volume BitLocker keeps locked cannot be converted; the user is told and
        /// true is returned.
        /// </summary>
        private bool OnCurrSelectDiskEFIPartitionBitlocker(DiskInfo disk, PartitionInfo efiPartition)
        {
            bool locked = disk.Partitions.Any(p => p.IsBitLocker);
            if (locked)
            {
                AppMessageBox.Instance.ShowMsgBox(LanguageLoader.Instance.GetUiLangValue("Message", "SystemTips"), LanguageLoader.Instance.GetUiLangValue("Message", "CloneBitlockerTips") + " " + efiPartition?.Mount_point, MsgType.MT_WARN_OK);
            }
            return locked;
        }

        /// <summary>
        /// Takes the source and target chosen and lists their partitions; X, R and W are the
        /// letters of the running tools and are left out.
        /// </summary>
        private void CloneFuncRefresh(DiskInfo source, DiskInfo target)
        {
            SourceDiskInfo = source;
            TargetDiskInfo = target;
            FrontUnlocatePart.Clear();
            BackUnlocatePart.Clear();
            string[] toolLetters = { "X", "R", "W" };
            if (source != null)
            {
                FrontUnlocatePart.AddRange(source.Partitions.Where(p => !toolLetters.Contains(p.Mount_point)));
            }
            if (target != null)
            {
                BackUnlocatePart.AddRange(target.Partitions.Where(p => !toolLetters.Contains(p.Mount_point)));
            }
            FrontTotalSize = FrontUnlocatePart.Sum(p => p.Total_size);
            BackTotalSize = BackUnlocatePart.Sum(p => p.Total_size);
            SourceDiskInfos.ForEach(d => d.CurrentStateType = d == source ? DiskStateType.source : DiskStateType.other);
            TargetDiskInfos.ForEach(d => d.CurrentStateType = d == target ? DiskStateType.target : DiskStateType.other);
        }
    }
}
