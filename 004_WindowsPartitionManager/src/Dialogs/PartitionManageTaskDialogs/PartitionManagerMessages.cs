using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TS.MvvmLight.Messaging;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    /// <summary>
    /// The receivers of the messages the task dialogs send to the partition manager: the partitions
    /// are those of the last disk enumeration (App.DiskInfoCollection).
    /// </summary>
    public static class PartitionManagerMessages
    {
        /// <summary>
        /// The token of the messages the back end sends to the task dialog that is open.
        /// </summary>
        public const string PartitionManagerMessageToken = "partition_manager_message";

        public static void Register()
        {
            Messenger.Default.Register(typeof(PartitionManagerMessages), "set_main_task_selected_partition_info", m => ChangePartition(m, p => p.IsSelected = false));
            Messenger.Default.Register(typeof(PartitionManagerMessages), "set_tasklist_task_selected_partition_info", m => ChangePartition(m, p => p.IsSelected = false));
            Messenger.Default.Register(typeof(PartitionManagerMessages), "set_tasklist_task_highlighted_by_close_view", m => ChangePartition(m, p => p.IsChecked = true));
            Messenger.Default.Register(typeof(PartitionManagerMessages), "minisize_change", m => MinimizeTaskWindow());
            Messenger.Default.Register(typeof(PartitionManagerMessages), "check_disk_part_occupy_states", m => CheckPartOccupy((BaseLibCommunicationSendInfo<PartitionManagerCheckPartOccupyModels>)m));
        }

        private static object ChangePartition(object message, Action<PartitionInfo> change)
        {
            string uniqueId = (message as BaseLibCommunicationSendInfo<string>)?.Data;
            foreach (PartitionInfo part in App.DiskInfoCollection.Disks.SelectMany(d => d.Partitions).Where(p => p.Uuid == uniqueId))
            {
                change(part);
            }
            return null;
        }

        private static object MinimizeTaskWindow()
        {
            Window window = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w.DataContext is PartitionManagerTaskVMBase);
            if (window != null)
            {
                window.WindowState = WindowState.Minimized;
            }
            return null;
        }

        /// <summary>
        /// Asks the base library which volumes of the disk (or of the listed partitions) are in use.
        /// </summary>
        private static PartitionManagerCheckPartOccupyReceiveData CheckPartOccupy(BaseLibCommunicationSendInfo<PartitionManagerCheckPartOccupyModels> message)
        {
            PartitionManagerCheckPartOccupyModels ask = message.Data;
            string diskId = message.Paras.TryGetValue(BaseLibCommunicationInfoIdConst.DiskId, out object id) && !string.IsNullOrEmpty(id as string) ? (string)id : ask.DiskId;
            DiskInfo disk = App.DiskInfoCollection.Disks.FirstOrDefault(d => d.Device_id == diskId);
            if (disk == null)
            {
                return new PartitionManagerCheckPartOccupyReceiveData();
            }
            message.Paras.TryGetValue(BaseLibCommunicationInfoIdConst.CheckPartIds, out object listed);
            List<string> volumes = (listed as List<CheckPartOccupyVmemoryData>)?.Select(v => v.Part_Path).ToList();
            ask.Disk_path = disk.Device_id;
            ask.Disk_index = disk.Index;
            ask.Dpt_type = disk.Dpt_type;
            ask.Other_op_info = new CheckPartOccupyVolumePath
            {
                Volume_paths = volumes?.Count > 0 ? volumes : disk.Partitions.Where(p => string.IsNullOrEmpty(ask.DriveLetter) || p.Mount_point == ask.DriveLetter).Select(p => p.Device_id).ToList()
            };
            BaseLibCommunicationReceiveInfo reply = CommunicateBaseLib.SendPartitionManagerRequest(PartitionManagerRequestCmdType.CheckDiskPartOccupy, new BaseLibCommunicationSendInfo<PartitionManagerCheckPartOccupyModels>(ask));
            List<PartitionManagerCheckPartOccupyReceiveData> results = CommunicateBaseLib.IsSuccess(reply) ? CommunicateBaseLib.GetData<PartitionManagerCheckPartOccupyReceiveModels>(reply)?.Results : null;
            return new PartitionManagerCheckPartOccupyReceiveData
            {
                CheckStatus = results != null,
                OccupyExcdata = (results ?? new List<PartitionManagerCheckPartOccupyReceiveData>()).Where(r => r.Is_occupied).Select(r => new CheckPartOccupyVmemoryData
                {
                    Part_Path = r.Volume_path,
                    MountPoint = disk.Partitions.FirstOrDefault(p => p.Device_id == r.Volume_path)?.Mount_point,
                    IsUsedVmemoryBtn = r.Is_vmemory_partition
                }).ToList()
            };
        }
    }
}
