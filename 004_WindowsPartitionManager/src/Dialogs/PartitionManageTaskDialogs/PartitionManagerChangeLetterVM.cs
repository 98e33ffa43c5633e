/*
 * Lets the user pick a new drive letter for one partition and sends that change to the base
 * library as a partition-manager request. The constructor fills the letter list and preselects its
 * first entry. Confirming the operate view builds the request from the source disk, the partition
 * and the selected letter. A successful reply writes the new letter into the partition object, and
 * a failure goes to the failed view. Confirming the result or choosing retry sets the command to
 * Destroy, which notifies the base library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NLog;
using TS.MvvmLight;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using PartitionManagerBaseModel = WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public class PartitionManagerChangeLetterVM : PartitionManagerTaskVMBase
    {
        private List<string> _unallocatedLetters;
        private int _selectedIndex;
        private string _selectedDriveLetter;
        private DiskInfo _sourceDisk;
        private PartitionInfo _sourcePart;
        /// <summary>
        /// Sent as Control_cmd with each request. Code writes the field directly where no Destroy
        /// message should go out, and goes through CmdType where one should.
        /// </summary>
        private ControlCmdType _cmdType = ControlCmdType.Operate;

        public PartitionManagerChangeLetterVM(DiskInfo sourceDisk, PartitionInfo sourcePart)
        {
            SourceDisk = sourceDisk;
            SourcePart = sourcePart;
            var letters = DiskHelper.GetLogicalDrives();

            var removeList = new List<string>();
            // The source partition's own letter is skipped, so it stays selectable. Letters
            // mounted by other partitions on the same disk, compared without case, are collected
            // for removal, but letters used only on other disks are not removed here.
            foreach (var e in letters.Where(e => !StringComparer.OrdinalIgnoreCase.Equals(e, SourcePart.Mount_point)))
            {
                if (sourceDisk.Partitions.Any(x => StringComparer.OrdinalIgnoreCase.Equals(x.Mount_point, e)))
                {
                    removeList.Add(e);
                }
            }

            // Keeps the drive list's order; e.g. drives C:, D:, E:, with the source on D: and
            // another partition of this disk on E:, gives C:, D:.
            UnallocatedLetters = letters.Where(e => removeList.All(x => x != e)).ToList();
            SelectedIndex = 0;

            if (UnallocatedLetters.Count > 0)
            {
                SelectedDriveLetter = UnallocatedLetters[0];
            }
            else
            {
                // With no letter left, the selection shows the localized Select prompt.
                SelectedDriveLetter = Language.GetStringFromResources("SelectCommandText", "Select");
            }
        }

        /// <summary>
        /// 一个未使用的盘符列表,用于更改盘符
        /// <para>A list of unused drive letters to change the drive letter to</para>
        /// </summary>
        public List<string> UnallocatedLetters
        {
            get => _unallocatedLetters;
            set => _unallocatedLetters = value;
        }
        /// <summary>
        /// 选中盘符后的截取的盘符的Value
        /// <para>Selected value intercepted by drive letter</para>
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set => _selectedIndex = value;
        }
        /// <summary>
        /// 选中的目标盘符
        /// <para>Select target drive letter</para>
        /// </summary>
        public string SelectedDriveLetter
        {
            get => _selectedDriveLetter;
            set => _selectedDriveLetter = value;
        }

        public DiskInfo SourceDisk
        {
            get => _sourceDisk;
            set => _sourceDisk = value;
        }

        public PartitionInfo SourcePart
        {
            get => _sourcePart;
            set => _sourcePart = value;
        }

        protected override void OnOperateViewConfirm()
        {
            base.OnOperateViewConfirm();
            _logger.Info(Language.GetStringFromResources("ParamsMessageChangeLetterText", "Src: {0}"), _sourceDisk);
            // Request_cmd 101 is cast to PartitionManagerRequestCmdType in SendChange. The disk is
            // named by index, device id and partition-table type, and the volume by device id and
            // disk offset.
            var senData = new BaseLibCommunicationSendInfo<PartitionManagerBaseModel.PartitionManagerChangeLetterData>()
            {
                Request_cmd = 101,
                Module_id = ModuleIdType.PartitionManagerChangeLetter,
                Data = new PartitionManagerBaseModel.PartitionManagerChangeLetterData()
                {
                    Disk_index = _sourceDisk.Index,
                    Disk_path = _sourceDisk.Device_id,
                    Dpt_type = _sourceDisk.Dpt_type,
                    Other_op_info = new PartitionManagerChangeLetterOperationInfo { Target_letter = SelectedDriveLetter,
                    Volume_path = _sourcePart.Device_id, Disk_offset = _sourcePart.Disk_offset }
                }
            };
            _logger.Info(Language.GetStringFromResources("CommunicationContentMessageText", "Content: {0}"),
                senData.Json);
            SendChange(senData);
        }

        protected override void OnConfirmViewConfirm()
        {
            // Set through the property, not the field, so the setter sends the Destroy message.
            CmdType = ControlCmdType.Destroy;
        }

        protected override void StartExecuteCurrentOperate()
        {
            StartChange();
        }

        protected override void OnFailedViewRetry()
        {
            // Retry also ends the module with Destroy rather than sending the change again.
            CmdType = ControlCmdType.Destroy;
        }

        /// <summary>
        /// 需要修改的分区位置的不定可变盘符
        /// <para>Variable drive letters for partition locations that need to be modified</para>
        /// </summary>
        private void UpdateUnallocatedLetters()
        {
            // The source partition always counts as occupied, so unlike the constructor this
            // removes its current letter too. A null partition list leaves logicalDrives null, and
            // every drive stays listed.
            var logicalDrives = _sourceDisk.Partitions?.Where(IsOccupiedPartition)
                .Select(e => e.Mount_point).ToList();
            UnallocatedLetters = DiskHelper.GetLogicalDrives();
            if (logicalDrives is { Count: > 0 })
            {
                UnallocatedLetters = UnallocatedLetters.Where(e => logicalDrives.All(x => x != e)).ToList();
            }

            SelectedIndex = 0;
            SelectedDriveLetter = UnallocatedLetters.Count > 0
                ? UnallocatedLetters[0]
                : Language.GetStringFromResources("SelectCommandText", "Select");
        }

        private bool IsSourceDisk(DiskInfo e)
        {
            // Trims both device ids and compares them without case; two null ids compare equal.
            return StringComparer.OrdinalIgnoreCase.Equals(e.Device_id?.Trim(), SourceDisk.Device_id?.Trim());
        }

        /// <summary>
        /// The control command of the change: Operate while it runs; Destroy, once the result is
        /// confirmed or a retry is asked for, ends the change-letter module's work in the base
        /// library.
        /// </summary>
        public ControlCmdType CmdType
        {
            get => _cmdType;
            set
            {
                _cmdType = value;
                if (value == ControlCmdType.Destroy)
                {
                    // Runs on the thread pool so the setter does not wait on the pipe; the send
                    // result is discarded.
                    Task.Run(() => NamePipeBaseLibrary.Instance.SendMsg(new BaseLibCommunicationSendInfo<string> { Control_cmd = value, Module_id = ModuleIdType.PartitionManagerChangeLetter }.Json, out _));
                }
            }
        }

        /// <summary>
        /// Starts the change: the close button is off and the time runs.
        /// </summary>
        private void StartChange()
        {
            base.StartExecuteCurrentOperate();
            // Sets the field, not the property, so returning to Operate sends no control message.
            _cmdType = ControlCmdType.Operate;
            StartCostTimer();
        }

        /// <summary>
        /// Sends the change to the base library; on success the partition has the new letter.
        /// </summary>
        private void SendChange(BaseLibCommunicationSendInfo<PartitionManagerBaseModel.PartitionManagerChangeLetterData> sendInfo)
        {
            sendInfo.Control_cmd = _cmdType;
            CommunicateBaseLib.SendPartitionManagerRequest((PartitionManagerRequestCmdType)sendInfo.Request_cmd, sendInfo, reply =>
            {
                if (CommunicateBaseLib.IsSuccess(reply))
                {
                    // The in-memory partition is updated only on success, so after a failure the
                    // model keeps the old letter.
                    _sourcePart.Mount_point = sendInfo.Data.Other_op_info.Target_letter;
                    ExecuteCompletedToLastOperation();
                }
                else
                {
                    // The error text falls back from the exception message to status and error
                    // code; with a null reply both parts are empty.
                    ExecuteWhenOperateFailed(false, false, reply?.ExceptionMessage ?? $"{reply?.Status} {reply?.Error_code}");
                }
            });
        }

        private bool IsOccupiedPartition(PartitionInfo e)
        {
            // Any partition not typed Unallocated, Condition or Extended counts as occupied. The
            // source partition, matched by Uuid without case, counts whatever its type.
            return e.Partition_type is not (PartitionType.Unallocated or PartitionType.Condition or PartitionType.Extended) ||
                   StringComparer.OrdinalIgnoreCase.Equals(e.Uuid, SourcePart.Uuid);
        }
    }
}
