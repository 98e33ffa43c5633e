using System;
using System.Threading.Tasks;

using GalaSoft.MvvmLight.Command;

using TaskCompleteAction = System.Action<bool, string>;

using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.Dialog; 
using WindowsPartitionManager.Tools; 
using Visibility = System.Windows.Visibility;
using WindowsPartitionManager.Models.RunTasksModel;
using WindowsPartitionManager.Models.PartitionManagerBaseModel;
using WindowsPartitionManager.Helpers;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{
    public class PartitionManagerUnllocatedExtendVM : PartitionManagerTaskVMBase
    {


        private bool _IsExtendToBehindOperate;
        //指示是否执行把分区扩展到其前的部分
        public bool IsExtendToBehindOperate { get => true; set {  } }

        private DiskInfo? _SourceDisk;
        public DiskInfo? SourceDisk { get => default;  set {} }

        private PartitionInfo? _SourcePart;
        public PartitionInfo? SourcePart { get => default;  set {} }

        private PartitionInfo? _ExtendPart;
        public PartitionInfo? ExtendPart { get => default;  set {} }

        private DiskInfo? _TargetDisk;
        public DiskInfo? TargetDisk { get => default; set {} }

        private PartitionInfo? _TargetPart;
        public PartitionInfo? TargetPart { get => default;  set {}  }


        private bool _IsNativeTask;
        /// <summary>
        /// 指示是否使用本地对象直接执行任务
        /// </summary>
        public bool IsNativeTask { get => true; set {  } }

        public PartitionManagerUnllocatedExtendVM(DiskInfo source_disk, PartitionInfo source_part,bool isextendBehindpart =false) : base(source_a: source_disk, partition_a: source_part)
        {


        }
      
        

        protected override void OnConfirmViewConfirm()
        {

            // The breakpoint is set to 1 before execution starts, so the operation begins from
            // that step.
            this.CompelSetOperateBreakinepoint(1);

            StartExecuteCurrentOperate();

            return;
        }


        protected override void StartExecuteCurrentOperate()
        {




            // Chooses between running the resize in this process and sending it to the agent over
            // the bridge protocol.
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


            // A retry goes back to the confirm view instead of running again, so the checks and
            // the confirmation are repeated.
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
            // Progress is ignored unless both the disk and the partition are given.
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
                ExceptionContent = "在 往后 方向扩大 目标分区时 需要传入目标磁盘";
                return false;
            }


            if (target_part_a == null)
            {
                ExceptionContent = "在 往后 方向扩大 需要传入下一个分区或者是虚拟的未分配分区";
                return false;
            }

            //检查是否有下一个分区
            bool _has_nextpart = target_part_a.Number != disk_a.PartitionCount - 1;
            // Partition numbers are treated as zero-based, so with four partitions the one
            // numbered 3 is the last and has no neighbour behind it to extend into.
            if (!_has_nextpart)
            {
                ExceptionContent = "指定分区在是最后一个分区，无法向后方扩充";
                return false;
            }

            // A next entry of type UnLocated is only free disk space, not an allocated partition,
            // so it is rejected here.
            bool _next_part_is_virtual = target_part_a.TryGetPartitionType() == PartitionType.UnLocated;
            if (_next_part_is_virtual)
            {
                ExceptionContent = "当前分区的下一个（往后方向）是虚拟分区（未被分区的磁盘空间），不存在已分配的分区，无法向后扩充";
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

                this.ExceptionContent = "尝试获取一个数据用于桥协议，源磁盘、分区都为传入";
                return default;
            }

            return default;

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
            if (TargetPart == null || SourcePart == null || SourceDisk == null) return false;


            //检查指定分区之后是否存在可向后扩充的分区
            var _canext_test = CheckDownSystemOrBootPartition(SourceDisk, TargetPart);


            // Without an allocated partition behind the source there is nothing to extend into;
            // ExceptionContent already holds the reason.
            if (!_canext_test)
            {
                return false;
            }


            var _bridge_info = this.TryGetUnllocatedBackwardExtendData();

            if (_bridge_info == null)
            {
                return false;
            }

            // The send payload is prepared before connecting, so a request that cannot be built
            // never opens the bridge connection.
            var _bcsi = this.BeforeSendAgentBridgeInfo(_bridge_info);




            BeginRunOperate();

            if (!this.CheckAndConnectedBridgeProtocol())
            {
                ExceptionContent = "调度大小和移动任务启动失败，无法连接到桥协议";

                // Every early exit after BeginRunOperate must call FinishedRunOperate, or the
                // dialog stays in its running state.
                FinishedRunOperate();

                return false;

            }

            SendAgentOperateTask(_bcsi);




            var _report_progress_callback = new Action(OnWaitProgressReportCallback);

            BridgeProtocolProgressReportRecdEvent += _report_progress_callback;



            // Stopping before starting keeps only one progress-report loop running if this method
            // is entered again.
            StopDoProgressBridgeProtocolProgressReportRecd();
            StartDoProgressBridgeProtocolProgressReportRecd();





            return true;
        }





        /// <summary>
        /// 本机直接执行Resize和移动任务
        /// </summary>
        /// <returns></returns>
        public bool StartNativeResizeAndMove()
        {

            // All three must be set before the neighbour check, which needs both the disk and the
            // target partition.
            if (TargetPart == null || SourcePart == null || SourceDisk == null) return false;


            //检查指定分区之后是否存在可向后扩充的分区
            var _canext_test = CheckDownSystemOrBootPartition(SourceDisk, TargetPart);
            if (!_canext_test) return false;



            var _bridge_info = this.TryGetUnllocatedBackwardExtendData();

            if (_bridge_info == null) return false;

            BeginRunOperate();

            var _task = Task.Factory.StartNew(()=> {


                var _vd_result = PEModuleInterface.VolumeDipartDispatcher(_bridge_info);

                //汇报清理数据
                if (_vd_result.IsRunSuccess)
                {
                    //等待微软汇报传输的进度结束
                    Task.Delay(600).Wait();

                    ProcessPercentage = 100;

                }




                // Runs whether or not the dispatch succeeded, so the dialog always leaves the
                // running state once the background work ends.
                FinishedRunOperate();

            });



           


            // Returns as soon as the background task is queued; the result reaches the view only
            // through the progress and finish calls inside the task.
            return true;
        }






    }





}
