/*
 * Extends one partition into the unallocated space directly beside it on the same disk. The
 * constructor finds that neighbour and builds a grown copy of the source partition. Confirming
 * then runs the resize in one of two ways: in-process on a background task, or by sending a
 * request to the base library and waiting for its reply. Both paths validate, build one resize
 * entry from SourcePart and TargetPart, call BeginRunOperate, and end in FinishedRunOperate.
 * FinishedRunOperate reads ExecuteTaskProgress to decide between success at 100 and failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using GalaSoft.MvvmLight.Command;

using TaskCompleteAction = System.Action<bool, string>;

using WindowsPartitionManager.Models;
using WindowsPartitionManager.Tools; 
using Visibility = System.Windows.Visibility;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using WindowsPartitionManager.Helpers;
using WindowsPartitionManager.Helper;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public class PartitionManagerUnllocatedExtendVM : PartitionManagerTaskVMBase
    {


        private bool _IsExtendToBehindOperate;
        //指示是否执行把分区扩展到其前的部分
        public bool IsExtendToBehindOperate { get => _IsExtendToBehindOperate; set => _IsExtendToBehindOperate = value; }

        private DiskInfo? _SourceDisk;
        public DiskInfo? SourceDisk { get => _SourceDisk; set => _SourceDisk = value; }

        private PartitionInfo? _SourcePart;
        public PartitionInfo? SourcePart { get => _SourcePart; set => _SourcePart = value; }

        /// <summary>
        /// Null when the neighbour on the chosen side is missing or not unallocated. TargetPart
        /// then stays unset, so both start methods stop at their null check.
        /// </summary>
        private PartitionInfo? _ExtendPart;
        public PartitionInfo? ExtendPart { get => _ExtendPart; set => _ExtendPart = value; }

        private DiskInfo? _TargetDisk;
        public DiskInfo? TargetDisk { get => _TargetDisk; set => _TargetDisk = value; }

        /// <summary>
        /// Grown copy of SourcePart; its offset and size become the target values of the resize
        /// entry.
        /// </summary>
        private PartitionInfo? _TargetPart;
        public PartitionInfo? TargetPart { get => _TargetPart; set => _TargetPart = value; }


        /// <summary>
        /// Defaults to true, so StartExecuteCurrentOperate takes the in-process path unless this is
        /// set to false before confirming.
        /// </summary>
        private bool _IsNativeTask = true;
        /// <summary>
        /// 指示是否使用本地对象直接执行任务
        /// </summary>
        public bool IsNativeTask { get => _IsNativeTask; set => _IsNativeTask = value; }

        public PartitionManagerUnllocatedExtendVM(DiskInfo source_disk, PartitionInfo source_part,bool isextendBehindpart =false)
        {
            SourceDisk = source_disk;
            SourcePart = source_part;
            IsExtendToBehindOperate = isextendBehindpart;
            // Must run after the three assignments above, since it reads them; a null source_disk
            // throws there, because SourceDisk.Partitions is read without a check.
            FindExtendParts();

        }
      
        

        protected override void OnConfirmViewConfirm()
        {

            // Step 1 is only read back by the log line in BeginRunOperate.
            this.CompelSetOperateBreakinepoint(1);

            StartExecuteCurrentOperate();

            return;
        }


        protected override void StartExecuteCurrentOperate()
        {




            if (IsNativeTask)
            {
                StartNativeResizeAndMove();
            }
            else
            {
                StartResizeAndMove();
            }
        }


        protected override void OnFailedViewRetry()
        {


            // Returning to the confirm view means the next confirm runs the whole task again from
            // its validation step.
            this.FocusOnOperateConfirmViewLoad();


            return;
        }


        /// <summary>
        /// 进度汇报回调函数
        /// </summary>
        /// <param name="disk_a"></param>
        /// <param name="part_a"></param>
        private void OnProgressCallback(DiskInfo disk_a, PartitionInfo part_a)
        {
            if (disk_a == null || part_a == null) return;

            return;
        }

        /// <summary>
        /// pm桥协议执行进度汇报回调
        /// </summary>
        private void OnWaitProgressReportCallback()
        {
            return;
        }


        /// <summary>
        /// 检查指定分区之后是否存在可向后扩充的已分配分区
        /// </summary>
        /// <param name="disk_a"></param>
        /// <returns></returns>
        private bool CheckDownSystemOrBootPartition(DiskInfo disk_a, PartitionInfo target_part_a)
        {
            if (disk_a == null)
            {
                OperateMessage = "在 往后 方向扩大 目标分区时 需要传入目标磁盘";
                return false;
            }


            if (target_part_a == null)
            {
                OperateMessage = "在 往后 方向扩大 需要传入下一个分区或者是虚拟的未分配分区";
                return false;
            }

            //检查是否有下一个分区
            bool _has_nextpart = target_part_a.Index != disk_a.Partition_count - 1;
            // With Partition_count 4, a partition with Index 3 is refused as the last one, while
            // Index 2 passes.
            if (!_has_nextpart)
            {
                OperateMessage = "指定分区在是最后一个分区，无法向后方扩充";
                return false;
            }

            // Compares against UnLocated alone, by equality, whereas IsUnallocated accepts any of
            // three flags.
            bool _next_part_is_virtual = target_part_a.Partition_type == PartitionType.UnLocated;
            if (_next_part_is_virtual)
            {
                OperateMessage = "当前分区的下一个（往后方向）是虚拟分区（未被分区的磁盘空间），不存在已分配的分区，无法向后扩充";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 为桥协议发送数据调整文件系统的数据
        /// 注意：本方法调用前应调用检查方法<see cref="CheckDownSystemOrBootPartition(DiskInfo, PartitionInfo)"/>
        /// </summary>
        /// <returns></returns>
        private PartitionManagerResizeMovePartitionData? TryGetUnllocatedBackwardExtendData()
        {

            if (SourceDisk == null || SourcePart == null)
            {

                this.OperateMessage = "尝试获取一个数据用于桥协议，源磁盘、分区都为传入";
                return default;
            }

            // TargetPart is read here without a check, so callers must test it first, as both
            // start methods do.
            return new PartitionManagerResizeMovePartitionData
            {
                Disk_path = SourceDisk.Device_id,
                Disk_index = SourceDisk.Index,
                Dpt_type = SourceDisk.Dpt_type,
                Other_op_info = new PartitionManagerResizeMoveOperationInfo
                {
                    Resize_parts = new List<PartitionManagerResizePartInfo>
                    {
                        new PartitionManagerResizePartInfo
                        {
                            Volume_path = SourcePart.Device_id,
                            Filesys_type = SourcePart.System_type,
                            Source_start_offset = SourcePart.Disk_offset,
                            Source_part_size = SourcePart.Total_size,
                            Target_start_offset = TargetPart.Disk_offset,
                            Target_part_size = TargetPart.Total_size
                        }
                    }
                }
            };

        }



        //处理响应对象的数据
        //如果使用桥协议则发送bridge操作信息
        //否则则执行对本地对象的操作

        /// <summary>
        /// 开始执行调整大小和移动操作（使用桥协议与<see cref="AgentSupport"/> 通讯）
        /// </summary>
        /// <returns></returns>
        public bool StartResizeAndMove()
        {
            // Also catches the case where the constructor found no unallocated neighbour and left
            // TargetPart null.
            if (TargetPart == null || SourcePart == null || SourceDisk == null) return false;


            //检查指定分区之后是否存在可向后扩充的分区
            var _canext_test = CheckDownSystemOrBootPartition(SourceDisk, TargetPart);


            // Without an allocated partition behind the source there is nothing to extend into;
            // OperateMessage already holds the reason.
            if (!_canext_test)
            {
                return false;
            }


            var _bridge_info = this.TryGetUnllocatedBackwardExtendData();

            if (_bridge_info == null)
            {
                return false;
            }

            var _bcsi = this.BeforeSendAgentBridgeInfo(_bridge_info);




            // Runs before the connection test so that a failed connection still ends in
            // FinishedRunOperate, with progress 0, and reaches the failure view.
            BeginRunOperate();

            if (!this.CheckAndConnectedBridgeProtocol())
            {
                OperateMessage = "调度大小和移动任务启动失败，无法连接到桥协议";

                FinishedRunOperate();

                return false;

            }

            // The reply callback stops the timer, sets progress to 100 or an error message, and
            // finishes the operation.
            SendAgentOperateTask(_bcsi);




            var _report_progress_callback = new Action(OnWaitProgressReportCallback);

            // The event is raised by the once-a-second timer; the subscribed handler returns at
            // once.
            BridgeProtocolProgressReportRecdEvent += _report_progress_callback;



            // Stopping first drops any timer left from an earlier run before a new one is made.
            StopDoProgressBridgeProtocolProgressReportRecd();
            StartDoProgressBridgeProtocolProgressReportRecd();





            // True only means the request was sent; the outcome arrives later through the reply
            // callback.
            return true;
        }





        /// <summary>
        /// 本机直接执行Resize和移动任务
        /// </summary>
        /// <returns></returns>
        public bool StartNativeResizeAndMove()
        {

            if (TargetPart == null || SourcePart == null || SourceDisk == null) return false;


            //检查指定分区之后是否存在可向后扩充的分区
            var _canext_test = CheckDownSystemOrBootPartition(SourceDisk, TargetPart);
            if (!_canext_test) return false;



            var _bridge_info = this.TryGetUnllocatedBackwardExtendData();

            if (_bridge_info == null) return false;

            BeginRunOperate();

            // The method returns true as soon as the task is scheduled, and the result is reported
            // from the background thread through FinishedRunOperate.
            var _task = Task.Factory.StartNew(()=> {


                // A failed run leaves ExecuteTaskProgress at the 0 set by BeginRunOperate, so
                // FinishedRunOperate reports failure with the current OperateMessage.
                var _vd_result = PEModuleInterface.VolumeDipartDispatcher(_bridge_info);

                //汇报清理数据
                if (_vd_result.IsRunSuccess)
                {
                    //等待微软汇报传输的进度结束
                    Task.Delay(600).Wait();

                    // Set only after the 600 ms pause; FinishedRunOperate treats this value as
                    // success.
                    ExecuteTaskProgress = 100;

                }




                // Runs on both outcomes, so the view always leaves the executing state.
                FinishedRunOperate();

            });



           


            return true;
        }







        #region Members of the extend task
        private int operateBreakpoint;
        private System.Timers.Timer progressReportTimer;

        /// <summary>
        /// Told while the base library runs the task, once a second.
        /// </summary>
        public event Action BridgeProtocolProgressReportRecdEvent;

        /// <summary>
        /// The unallocated space beside the source partition (before it when extending to the
        /// front), and the source partition as it is once it takes that space.
        /// </summary>
        private void FindExtendParts()
        {
            // Sorting by offset makes list neighbours physical neighbours on the disk. If
            // SourcePart is not in the list, IndexOf gives -1 and no extend part is chosen.
            List<PartitionInfo> parts = SourceDisk.Partitions.OrderBy(p => p.Disk_offset).ToList();
            int index = parts.IndexOf(SourcePart);
            // Extending to the front takes the partition before the source, otherwise the one
            // after it.
            int neighbour = IsExtendToBehindOperate ? index - 1 : index + 1;
            // The bounds checks keep the first partition from looking before itself and the last
            // from looking past the end.
            ExtendPart = index >= 0 && neighbour >= 0 && neighbour < parts.Count && IsUnallocated(parts[neighbour]) ? parts[neighbour] : null;
            // Set even when no neighbour is found; the extension never crosses disks.
            TargetDisk = SourceDisk;
            if (ExtendPart == null)
                return;
            // A deep copy keeps SourcePart unchanged, so the resize entry can still report the
            // original offset and size.
            TargetPart = SourcePart.DeepCopy();
            // Example: a source at offset 1000 with size 500 and free 100, plus a 300-byte gap at
            // 1500, gives offset 1000, size 800 and free 400. A 400-byte gap at 600 instead gives
            // offset 600 and size 900.
            TargetPart.Disk_offset = Math.Min(SourcePart.Disk_offset, ExtendPart.Disk_offset);
            TargetPart.Total_size = SourcePart.Total_size + ExtendPart.Total_size;
            TargetPart.Free_size = SourcePart.Free_size + ExtendPart.Total_size;
        }

        private static bool IsUnallocated(PartitionInfo part)
        {
            // Flag test: a partition counts as unallocated if any of the three values is set in
            // its type.
            return (part.Partition_type & (PartitionType.Unallocated | PartitionType.UnLocated | PartitionType.UNALLOCATED_PARTITION)) != 0;
        }

        /// <summary>
        /// The step the task starts from.
        /// </summary>
        private void CompelSetOperateBreakinepoint(int step)
        {
            operateBreakpoint = step;
        }

        private void FocusOnOperateConfirmViewLoad()
        {
            ViewType = PartitionManagerViewType.Confirm;
        }

        private void BeginRunOperate()
        {
            // Logs the mount point and the breakpoint step set on confirm.
            _logger.Info("Extend {0} from step {1}", SourcePart.Mount_point, operateBreakpoint);
            ViewType = PartitionManagerViewType.Excuting;
            base.StartExecuteCurrentOperate();
            StartCostTimer();
            ExecuteTaskProgress = 0;
        }

        /// <summary>
        /// The task has ended: it succeeded when its progress reached 100.
        /// </summary>
        private void FinishedRunOperate()
        {
            // Progress below 100, including the 0 left by BeginRunOperate, means failure.
            if (ExecuteTaskProgress >= 100)
                ExecuteCompletedToLastOperation();
            else
                ExecuteWhenOperateFailed(false, false, OperateMessage);
        }

        private bool CheckAndConnectedBridgeProtocol()
        {
            return CheckServices.CheckBaseLibrary();
        }

        private BaseLibCommunicationSendInfo<PartitionManagerResizeMovePartitionData> BeforeSendAgentBridgeInfo(PartitionManagerResizeMovePartitionData data)
        {
            return new BaseLibCommunicationSendInfo<PartitionManagerResizeMovePartitionData>(data);
        }

        private void SendAgentOperateTask(BaseLibCommunicationSendInfo<PartitionManagerResizeMovePartitionData> sendInfo)
        {
            // When the reply carries no exception message, the failure text is built from its
            // status and error code.
            CommunicateBaseLib.SendPartitionManagerRequest(PartitionManagerRequestCmdType.ResizeOrMovePartition, sendInfo, reply =>
            {
                StopDoProgressBridgeProtocolProgressReportRecd();
                if (CommunicateBaseLib.IsSuccess(reply))
                    ExecuteTaskProgress = 100;
                else
                    OperateMessage = reply?.ExceptionMessage ?? $"{reply?.Status} {reply?.Error_code}";
                FinishedRunOperate();
            });
        }

        private void StartDoProgressBridgeProtocolProgressReportRecd()
        {
            // Elapsed is raised on a thread pool thread every second until the timer is stopped.
            progressReportTimer = new System.Timers.Timer(1000);
            progressReportTimer.Elapsed += (sender, e) => BridgeProtocolProgressReportRecdEvent?.Invoke();
            progressReportTimer.Start();
        }

        private void StopDoProgressBridgeProtocolProgressReportRecd()
        {
            // Clearing the field lets the next start create a fresh timer and makes a second stop
            // harmless.
            progressReportTimer?.Stop();
            progressReportTimer = null;
        }
        #endregion
    }





}
