/*
 * A dialog window and its view model that ask the disk back end to show (enable) or hide (disable)
 * one partition. The window sizes itself from the view model's WindowSize whenever it gets a new
 * DataContext. The view model picks EnablePartition or DisablePartition from
 * IsShowPartitionOperate, sends it through CommunicateBaseLib.SendPartitionManagerRequest, and
 * hands the reply to OnReply, which moves to the success or failed view. A retry after failure
 * only brings back the Operate view. The properties raise PropertyChanged only when their value
 * changes.
 */
using WindowsPartitionManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using PartitionManagerChangeLetterData = WindowsPartitionManager.Models.PartitionManagerBaseModel.PartitionManagerChangeLetterData;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
	public partial class PartitionManagerShowHidePartDialog : Window
	{
		public PartitionManagerShowHidePartDialog()
		{
			this.InitializeComponent();
			// Size follows whichever view model is bound; a null DataContext leaves the current
			// width and height unchanged.
			base.DataContextChanged += delegate(object o, DependencyPropertyChangedEventArgs e)
			{
				bool flag = e.NewValue != null;
				if (flag)
				{
					// The DataContext must be a PartitionManagerShowHidePartVM, since WindowSize
					// is read from this cast result.
					PartitionManagerShowHidePartVM partitionManagerShowHidePartVM = e.NewValue as PartitionManagerShowHidePartVM;
					base.Width = partitionManagerShowHidePartVM.WindowSize.Width;
					base.Height = partitionManagerShowHidePartVM.WindowSize.Height;
				}
			};
		}
	}
	public class PartitionManagerShowHidePartVM : PartitionManagerTaskVMBase
	{
		private bool isShowPartitionOperate;
		private DiskInfo sourceDisk;
		private PartitionInfo sourcePart;
		private PartitionInfo targetPart;

		/// <summary>
		/// is_showpart defaults to true, so leaving it out builds a show (enable) operation; false
		/// builds a hide (disable) one.
		/// </summary>
		public PartitionManagerShowHidePartVM(DiskInfo source_disk, PartitionInfo source_part, bool is_showpart = true)
{
    this.SourceDisk = source_disk;
    this.SourcePart = source_part;
    this.IsShowPartitionOperate = is_showpart;
}
		/// <summary>
		/// Sends one request to the disk back end; its reply leads to the success or the failed
		/// view.
		/// </summary>
		protected override void OnConfirmViewConfirm()
		{
			bool isShowPartitionOperate = this.IsShowPartitionOperate;
			if (isShowPartitionOperate)
			{
				PartitionManagerChangeLetterData changeLetterData;

				BaseLibCommunicationSendInfo<PartitionManagerChangeLetterData> baseLibCommunicationSendInfo = new BaseLibCommunicationSendInfo<PartitionManagerChangeLetterData>();
				// Data is assigned before IdentifyPartition fills it, so the fields end up on the
				// very object the request carries.
				baseLibCommunicationSendInfo.Data = (changeLetterData = new PartitionManagerChangeLetterData());
				// The partition is named as change-letter names it: its disk, volume path and offset.
				IdentifyPartition(changeLetterData);
				
				// OnReply receives the back end's answer and moves the dialog to the success or
				// failed view.
				CommunicateBaseLib.SendPartitionManagerRequest<PartitionManagerChangeLetterData>(PartitionManagerRequestCmdType.EnablePartition, baseLibCommunicationSendInfo, OnReply);
			}
			else
			{
				PartitionManagerChangeLetterData changeLetterData2;

				BaseLibCommunicationSendInfo<PartitionManagerChangeLetterData> baseLibCommunicationSendInfo2 = new BaseLibCommunicationSendInfo<PartitionManagerChangeLetterData>();
				baseLibCommunicationSendInfo2.Data = (changeLetterData2 = new PartitionManagerChangeLetterData());
				IdentifyPartition(changeLetterData2);
				
// Only the hide request sets IsAllVolumes; the show request leaves it at its default.
changeLetterData2.IsAllVolumes = true;

				CommunicateBaseLib.SendPartitionManagerRequest<PartitionManagerChangeLetterData>(PartitionManagerRequestCmdType.DisablePartition, baseLibCommunicationSendInfo2, OnReply);
			}
		}
		/// <summary>
		/// Unlike confirm, this sends the whole PartitionInfo as the payload, not a
		/// PartitionManagerChangeLetterData naming it by volume path and offset.
		/// </summary>
		protected override void StartExecuteCurrentOperate()
		{
			bool isShowPartitionOperate = this.IsShowPartitionOperate;
if (isShowPartitionOperate)
    {
        BaseLibCommunicationSendInfo<PartitionInfo> enableSendInfo = new BaseLibCommunicationSendInfo<PartitionInfo>();
        enableSendInfo.Data = this.SourcePart;
        CommunicateBaseLib.SendPartitionManagerRequest<PartitionInfo>(PartitionManagerRequestCmdType.EnablePartition, enableSendInfo, OnReply);
    }
    else
    {
        BaseLibCommunicationSendInfo<PartitionInfo> disableSendInfo = new BaseLibCommunicationSendInfo<PartitionInfo>();
        disableSendInfo.Data = this.SourcePart;
        CommunicateBaseLib.SendPartitionManagerRequest<PartitionInfo>(PartitionManagerRequestCmdType.DisablePartition, disableSendInfo, OnReply);
    }
		}
		/// <summary>
		/// A retry sends nothing to the back end; it only clears the message and returns to the
		/// Operate view.
		/// </summary>
		protected override void OnFailedViewRetry()
		{
			this.RefreshWindowLayout();
		}
		/// <summary>
		/// The reply leads to the success view, or to the failed view with its reason.
		/// </summary>
		private void OnReply(BaseLibCommunicationReceiveInfo e)
		{
			// Without an ExceptionMessage the text is built from status and error code, e.g.
			// Status 2 and Error_code 5 give "2 5"; a null e gives a single space.
			if (CommunicateBaseLib.IsSuccess(e))
				ExecuteCompletedToLastOperation();
			else
				ExecuteWhenOperateFailed(false, false, e?.ExceptionMessage ?? $"{e?.Status} {e?.Error_code}");
		}

		/// <summary>
		/// The request names the partition by its disk, volume path and offset.
		/// </summary>
		private void IdentifyPartition(PartitionManagerChangeLetterData data)
		{
			data.Disk_index = SourceDisk.Index;
			data.Disk_path = SourceDisk.Device_id;
			data.Dpt_type = SourceDisk.Dpt_type;
			// A null SourcePart yields a null Volume_path and Disk_offset 0, but SourceDisk is
			// read directly and must be set.
			data.Other_op_info = new PartitionManagerChangeLetterOperationInfo { Volume_path = SourcePart?.Device_id, Disk_offset = SourcePart?.Disk_offset ?? 0 };
		}
		/// <summary>
		/// The type GUID of an EFI system partition.
		/// </summary>
		private const string EFI_FAT32_ID = "C12A7328-F81F-11D2-BA4B-00A0C93EC93B";

		/// <summary>
		/// The dialog goes back to its first view, the message cleared.
		/// </summary>
		private void RefreshWindowLayout()
		{
			// Clearing OperateMessage first means the Operate view opens without the previous
			// failure text.
			OperateMessage = null;
			ViewType = PartitionManagerViewType.Operate;
		}

		private void ShowConfirmView()
		{
			base.CurrentViewModel = base.ConfirmViewModel;
		}
		private List<string> GetOtherDriveLetters()
{
    // Gathers mount points of readable partitions other than SourcePart, skipping disks whose Guid
    // equals EFI_FAT32_ID, and adds a colon where missing: "D" becomes "D:", while "D:" stays as
    // is.
    var devices = App.DiskInfoCollection.Disks
        .Where(disk => disk.Guid != EFI_FAT32_ID)
        .SelectMany(disk => disk.Partitions)
        .Where(part => part.Id != SourcePart.Id && part.Can_read)
        .Select(part => part.Mount_point.Contains(":") 
            ? part.Mount_point 
            : part.Mount_point + ":");

    return devices.ToList();
}
		public bool IsShowPartitionOperate
{
    get
    {
        return isShowPartitionOperate;
    }
    set
    {
        // Each setter returns early on a value equal by ==, so a binding is notified only on a
        // real change.
        bool flag = isShowPartitionOperate == value;
        if (flag) return;
        isShowPartitionOperate = value;
        RaisePropertyChanged(nameof(IsShowPartitionOperate));
    }
}

public DiskInfo SourceDisk
{
    get
    {
        return sourceDisk;
    }
    set
    {
        bool flag = sourceDisk == value;
        if (flag) return;
        sourceDisk = value;
        RaisePropertyChanged(nameof(SourceDisk));
    }
}

public PartitionInfo SourcePart
{
    get
    {
        return sourcePart;
    }
    set
    {
        bool flag = sourcePart == value;
        if (flag) return;
        sourcePart = value;
        RaisePropertyChanged(nameof(SourcePart));
    }
}

public PartitionInfo TargetPart
{
    get
    {
        return targetPart;
    }
    set
    {
        bool flag = targetPart == value;
        if (flag) return;
        targetPart = value;
        RaisePropertyChanged(nameof(TargetPart));
    }
}
	}
}
