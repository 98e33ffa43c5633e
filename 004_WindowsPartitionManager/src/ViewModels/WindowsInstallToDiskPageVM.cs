using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Newtonsoft.Json;
using TS.Common;
using TS.Downloader;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Installation;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Services;

namespace WindowsPartitionManager.ViewModels
{
  using Global = WindowsPartitionManager.Global.Global;

  public class WindowsInstallToDiskPageVM : PageVMBase
  {
    #region 安装windows参数

    public WindowsInstallProcessType InstallViewType
    {
	    get;
	    set;
    }//当前界面状态类型

    /// <summary>
    ///     windows版本类型
    /// </summary>
    public ObservableCollection<WindowEsd> WindowEsdInfos { get; set; }

    /// <summary>
    ///     当前选中的执行的windows版本
    /// </summary>
    public Windows11Type WindowsVersion
    {
	    get;
	    set;
    }

    /// <summary>
    ///     当前选中的执行的windows安装映像
    /// </summary>
    public WindowEsd SelectWindowInstallEsdItem
    {
	    get;
	    set;
    }

    /// <summary>
    ///     磁盘信息
    /// </summary>
    public ObservableCollection<DiskInfo> DiskInfoCollection { get; set; }

    /// <summary>
    ///     当前选中的目标盘
    /// </summary>
    public DiskInfo TargetDiskInfo
    {
	    get;
	    set;
    }

    /// <summary>
    ///     使用ISO版本的类型：0-指定版本 1-版本自适应（Automatic version adaptation）
    /// </summary>
    public int WinIsoVersionTypeVlaue
    {
      get;
      set;
    }

    /// <summary>
    /// win7启动类型
    /// </summary>
    public WindowsInstallBootType WinInstallBootType
    {
      get;
      set;
    }

    public bool IsShowMBRBootType
    {
      get;
      set;
    } = true;
    #endregion

    #region 执行安装参数

    /// <summary>
    ///     安装的总体进度
    /// </summary>
    public double InstallTotalProgressValue
    {
      get;
      set;
    }

    /// <summary>
    ///     是否安装出错
    /// </summary>
    public bool IsInstallFailed
    {
      get;
      set;
    }

    /// <summary>
    ///     安装总共花费的时间
    /// </summary>
    public TimeSpan TotalCostTime
    {
	    get;
	    set;
    }

    /// <summary>
    ///     安装流程界面数据
    /// </summary>
    public ObservableCollection<InstallProcessData> InstallProcessDatas { get; set; }

    /// <summary>
    ///     当前安装流程
    /// </summary>
    public InstallProcessData CurrentinstallProcess
    {
	    get;
	    set;
    }

    /// <summary>
    ///     当前显示的windows执行流程是在线下载执行还是常规执行
    /// </summary>
    public WindowsInstallExecuteType InstallExecuteProcess
    {
	    get;
	    set;
    }

    #endregion

    #region 元素操作命令

    /// <summary>
    ///     选择本地镜像文件
    /// </summary>
    public DelegateCommand ExecuteSelectIsoFile
    {
      get
      {
        return new DelegateCommand(() =>
        {
          UseIsoFilePath = DialogHelper.ShowSelectFileOrFolderDialog();
          IsSelectedUsedIso = UseIsoFilePath != null;
        });
      }
    }

    /// <summary>
    ///     点击选择指定的windows版本操作菜单返回
    /// </summary>
    public DelegateCommand ExecuteBackWinOperateMenu
    {
      get
      {
        return new DelegateCommand(BackWinOperateMenu);
      }
    }

    /// <summary>
    ///     开始安装windows命令
    /// </summary>
    public DelegateCommand ExecuteStartInstallWinToDisk
    {
      get
      {
        return new DelegateCommand(StartInstallWinToDisk);
      }
    }

    /// <summary>
    ///     点击安装原理按钮命令查看系统功能
    /// </summary>
    public DelegateCommand ExecuteLookFucIntroduction
    {
      get
      {
        return new DelegateCommand(LookFucIntroduction);
      }
    }

    /// <summary>
    ///     点击停止安装windos执行命令
    /// </summary>
    public DelegateCommand ExecuteStopInstallWindows
    {
      get
      {
        return new DelegateCommand(StopInstallWindows);
      }
    }

    /// <summary>
    ///     重试安装 windows执行命令
    /// </summary>
    public DelegateCommand ExecuteRetryInstallWindows
    {
      get
      {
        return new DelegateCommand(RetryInstallWindows);
      }
    }

    /// <summary>
    ///     点击windows安装操作返回正常安装流程
    /// </summary>
    public DelegateCommand ExecuteBackWinInstallFucMain
    {
      get
      {
        return new DelegateCommand(BackWinInstallFucMain);
      }
    }
    #endregion
    #region 公有方法

    /// <summary>
	/// 初始化WinForWork安装参数：下载的esd文件路径，下载状态，ISO版本选择等
	/// </summary>
    public void InitWinInstallOperate()
    {
	    InstallViewType = WindowsInstallProcessType.WindowsInstallToDisk;
    InstallExecuteProcess = WindowsInstallExecuteType.CommonExecute;
    #region 公共部分初始化

    TotalCostTime = TimeSpan.Zero;
      InstallTotalProgressValue = 0;
      IsInstallFailed = false;
      IsRetryInstallWinProcess = false;
      InstallProcessDatas = new ObservableCollection<InstallProcessData>();
      if (!IsWimSystem())
      {
        //更新安装流程
        IsRetryInstallWinProcess = false;
        IsExecuteDownLoadWindowsIso = false;
        InstallExecuteProcess = WindowsInstallExecuteType.CommonExecute;
      }

      #endregion

    #region ISO文件相关

    WindowsVersion = Windows11Type.WIN11;
    WindowEsdInfos = new ObservableCollection<WindowEsd>();
    WindowsIsoFilePathChange = "";
    UseIsoFilePath = "";
    OnlineDownLoadIsoFilePath = "";
    IsIsoFileUsed = false;
    IsSelectedUsedIso = false;
    CurrentInstallDownLoadPath = "";
    ChangeWindowsIsoVersionType = 0;

    #endregion

    //筛选符合安装条件（空余容量大于10G的盘片）的盘符设置
    DiskInfoCollection = new ObservableCollection<DiskInfo>(
	    App.DiskInfoCollection.Disks.Where(o => CheckHardDiskTargetThanSystem(o)).OrderBy(o => o.Index));
	    //选择默认经验的下载方式
	      WinInstallBootType = WindowsInstallBootType.MBR ;
	    WinIsoVersionTypeVlaue = WindowsHelper.IsWindowsEdition(Windows11EditionType.Professional) ? 1 : 0;
    }

    public void CheckDiskBootType(Windows11Type type)
    {
	    if (WinIsoVersionTypeVlaue == 1)
	    {
		    //版本自适应情况让用户选择启动模式：legacy重启动模式出问题的和UEFI快速启动模式会影响Win7到Win11系统稳定运行
            //Win7-11版本通过镜像签名包区分
            IsShowMBRBootType = ((type == Windows11Type.WIN7) || (type == Windows11Type.WIN8P1) || (type == Windows11Type.WIN10) || (type == Windows11Type.WIN11)) ?
                    true : false;
        }
	    else
	    {
            //指定版本默认选择UEFI启动模式更稳定，如果有特殊需求的再改成指定版本让用户选择启动模式
            IsShowMBRBootType = false;
	    }
    }

         /// <summary>
    /// 返回到选择windows操作的菜单
    /// </summary>
    public void BackWinOperateMenu()
    {
	    OnBackToMain(OperateType.WindowsInstallToDisk);
    }

    /// <summary>
    /// 返回到选择windows操作的菜单
    /// </summary>
    public void BackWinInstallFucMain()
    {
	    OnBackToMain(OperateType.WindowsInstallFucMain);
    }

    /// <summary>
    /// 跳转到系统安装功能介绍页面
    /// </summary>
    public void LookFucIntroduction()
    {
	    WinInstallExecuteSwitchControl(WindowsInstallProcessType.InstallFucIntroductionModel);
    }

    /// <summary>
    /// 停止安装操作系统
    /// </summary>
    public void StopInstallWindows()
    {
        //终止安装操作
        IsCancelDeployWin = true;
	    if (IsNeedResetBootConfigFile) {
		    WindowsHelper.ResetBootConfigFile(TargetDiskInfo);
            if (BaseHardInfo.MsrMachineSetting.SystemInstallIsBios != MachineBiosPartitionType.BIOS_Support_MBR)
            {
                var partition = App.DiskInfoCollection.Disks.Where(o => o.Is_external).FirstOrDefault();
                if (partition != null)
                {
                    var espPartition = partition.Partitions.Where(o => o.Partition_type.HasFlag(PartitionType.ESP)).FirstOrDefault();
                    if (espPartition != null)
                        WindowsHelper.ResetBootToDiskBootConfigFile(espPartition.Index, espPartition.Mount_point);
                }
            }
        }
	    WinInstallExecuteSwitchControl(WindowsInstallProcessType.WindowsInstallToDisk);
    }

    /// <summary>
    /// 重试Windows操作系统安装
    /// </summary>
    public void RetryInstallWindows()
    {
	    WinInstallExecuteSwitchControl(WindowsInstallProcessType.InstallProcess);
	    RetryInstallWinToDisk();
    }

    #endregion

    public bool CheckRegister()
    {
        if (!LicenseManage.UpgradeLicenseFile())
	    {
		    return false;
	    }
	    return true;
    }

    public void StartInstallWinToDisk()
    {
      IsCancelDeployWin = false;
      DeployProcessCancelToken = new CancellationTokenSource();
      //选择了本地镜像就直接安装，否则先下载选中的windows版本再安装
      IsIsoFileUsed = IsSelectedUsedIso && File.Exists(UseIsoFilePath);
      if (IsIsoFileUsed)
      {
        WindowsIsoFilePathChange = UseIsoFilePath;
      }
      else if (SelectWindowInstallEsdItem != null)
      {
        DownLoadWindowsIsoThenInstall(SelectWindowInstallEsdItem, DeployProcessCancelToken.Token);
        return;
      }
      GoNext();
    }

    private void GoNext()
    {
      WinInstallExecuteSwitchControl(WindowsInstallProcessType.InstallProcess);//上层进度条显示
      IsNeedResetBootConfigFile = false;
      StartWindowsInstallToDiskAsync(TargetDiskInfo, WindowsIsoFilePathChange);
    }

    /// <summary>
    ///     重试执行安装windows
    /// </summary>
    public void RetryInstallWinToDisk()
    {
	    IsRetryInstallWinProcess = true;
        StartInstallWinToDisk();
    }

    /// <summary>
    ///     进度常规模式：0-30-60-90-100进度采用平滑使用进度条
    /// </summary>
    private void AnimationToProgress100(int spreed = 1000)
    {
      RestoreComputerTimer.Stop();//关闭安装计算机的进度条计时器,重装计算机也会暂停在定时器进度条100的位置
            switch (InstallExecuteProcess)
      {
        case WindowsInstallExecuteType.CommonExecute:
          UpdateInstallProgress(CurrentinstallProcess.ProcessProgressValue, 100);//进度条设置为最新的进度数值--实时平滑更新进度条
          break;
        case WindowsInstallExecuteType.OnlineExecute:
          //准备正常执行安装流程的时候平滑进度条到30%
          if (!IsRetryInstallWinProcess)
          {
            UpdateInstallProgress(0, 5);
            Thread.Sleep(spreed);
          }
          //进度条设置为最新的进度数值--实时平滑更新进度条
          UpdateInstallProgress(CurrentinstallProcess.ProcessProgressValue, 30);
          break;
      }
    }


    /// <summary>
    ///     执行进度-指定进度50%时增加一个进度保护计时器
    /// </summary>
    private void NotifiyWinInstallProcess(WinInstallProcessType e)
    {
      switch (e) //进度超过50%就开启进度保护的定时器，否则进度超过50%的时候长时间没有刷新会进度倒退的问题
      {
        case WinInstallProcessType.WinInstallProcess1:
          InstallTotalProgressValue = 0;
          CurrentinstallProcess = InstallProcessDatas[0];
          IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess2:
          InstallTotalProgressValue = 10;
          CurrentinstallProcess = InstallProcessDatas[1];
          IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess3:
          InstallTotalProgressValue = 20;
          CurrentinstallProcess = InstallProcessDatas[2];
          IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess4:
          InstallTotalProgressValue = 30;
          CurrentinstallProcess = InstallProcessDatas[3];
	        IsShowInstallInitProgressValue = Visibility.Visible;
	        //显示重装计算机的进度条
	        if (!(IsWimSystem()))
		        {
			        V1TimerGoOnInstallComputer();
		        }
          break;
        case WinInstallProcessType.WinInstallProcess5:
          InstallTotalProgressValue = 45;
          CurrentinstallProcess = InstallProcessDatas[4];
		        IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess6:
          if (IsRetryInstallWinProcess && InstallTotalProgressValue < 55)//应对重试安装窗体进度回滚问题，修改进度条的值
            InstallTotalProgressValue = 55;
          else if (InstallTotalProgressValue < 55) InstallTotalProgressValue = 50;//应对重试安装窗体进度回滚问题，修改进度条的值
          CurrentinstallProcess = InstallProcessDatas[5];
		        IsShowInstallInitProgressValue = Visibility.Visible;
          if (!IsWimSystem())
          {
            V1SetTimePredictTotalTime();
            V1SetCurrentResetSystemCostTime();
          }

          break;
        case WinInstallProcessType.WinInstallProcess7:
          if (IsRetryInstallWinProcess && InstallTotalProgressValue < 80)//应对重试安装窗体进度回滚问题，修改进度条的值
            InstallTotalProgressValue = 80;
          else if (InstallTotalProgressValue < 80) InstallTotalProgressValue = 70;//应对重试安装窗体进度回滚问题，修改进度条的值
          CurrentinstallProcess = InstallProcessDatas[6];
		        IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess8:
          if (IsRetryInstallWinProcess && InstallTotalProgressValue < 85)//应对重试安装窗体进度回滚问题，修改进度条的值
            InstallTotalProgressValue = 85;
          else if (InstallTotalProgressValue < 85) InstallTotalProgressValue = 80;//应对重试安装窗体进度回滚问题，修改进度条的值
          CurrentinstallProcess = InstallProcessDatas[7];
		        IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess9:
          if (IsRetryInstallWinProcess && InstallTotalProgressValue < 95)//应对重试安装窗体进度回滚问题，修改进度条的值
            InstallTotalProgressValue = 95;
          else if (InstallTotalProgressValue < 95) InstallTotalProgressValue = 90;//应对重试安装窗体进度回滚问题，修改进度条的值
          CurrentinstallProcess = InstallProcessDatas[8];
		        IsShowInstallInitProgressValue = Visibility.Visible;
          break;
        case WinInstallProcessType.WinInstallProcess10:
          InstallTotalProgressValue = 100;
          CurrentinstallProcess = InstallProcessDatas[9];
		        IsShowInstallInitProgressValue = Visibility.Collapsed;
          SoundPlayer.WinInstallSuccessPlayToInfomation();
          break;
      }
    }

    private void UpdateInstallProgress(double from, double to)
    {
      new Thread(new ThreadStart(delegate
      {
        var progress = from;
        while (Math.Abs(progress - to) > 1) //当进度保护计时器开启的时候判断来更新进度条的值
        {
          Thread.Sleep(20);
          progress += (to - progress) > 0 ? 1 : -1;
          Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate { InstallTotalProgressValue = progress; }));
        }
      }))
      { IsBackground = true }.Start();
    }

    /// <summary>
    /// 计算故障码过程
    /// </summary>
    /// <returns>首页故障特征ID,特征ID</returns>
    private string GetInstallFaultInfomationErrorCode(int e)
    {
      return $"{CurrentinstallProcess.InstallProcessType.ToString()}-{ErrorCode.wpeWinRegisterError.ToString()}-{e}";
    }

    private void ShowErrorPage(ErrorCode e, bool isReTry = false, bool isBackHomePage = true)
    {
      if (ErrorCode.Success == e)
        return;
      Dispatcher.BeginInvoke(new Action(() =>
      {
        IsInstallFailed = ErrorCode.wpeWinUserCancelInstall == e ? false : true;
		if (ErrorCode.wpeWinNeedUpdatePeImage == e)
			IsInstallFailed = true;
	
        using (var md5Hash = BaseHardInfo.Md5Get())
        {
          if (IsRetryInstallWinProcess && IsQiYeVersion)
          {

            var errorDesc = @"未能成功安装电脑系统.......
#BUG FIX 在软件升级至最新版本（1)检查PE启动盘是否存在（2）目标磁盘是否仍旧被锁定（3）PE环境中安装GPT布局磁盘<可能部分驱动找不到>";
            //云平台返回的错误码和云平台页面错误码保持一致(提示界面报错和云控界面裸机故障原因)-已测试
            var errorCode = CurrentinstallProcess != null
                ? $"{((ushort)CurrentinstallProcess.InstallProcessType).ToString()}{e}"
                : "1211095";
            ReportsInstallWindowsSuccess((int)e, $"{errorCode} {errorDesc}");
            if (IsCancelDeployWin == false)
            {
              if (isBackHomePage) WinInstallExecuteSwitchControl(InstallViewType);
              if (!isReTry) InstallTotalProgressValue = 0;
            }
            return;
          }
        }

        if (IsCancelDeployWin == false)
        {
          if (isBackHomePage) //安装操作失败立刻返回到返回到windows操作选择菜单
            WinInstallExecuteSwitchControl(InstallViewType);
          if (!isReTry) InstallTotalProgressValue = 0;
        }
      }));
    }

    /// <summary>
    ///     开始安装windows到磁盘
    /// </summary>
    public Task StartWindowsInstallToDiskAsync(DiskInfo burnDiskInfo, string file_path)
    {
      return Task.Run(async () =>
      {

        //请求WPE环境执行安装进度条--windows安装状态窗体部分
        if (IsRetryInstallWinProcess) AnimationToProgress100(0);
        else
          AnimationToProgress100(1000);

                //安装windows系统（安装导入原理解释：1第一步wimgapi创建PE服务器--- 2导入WIM镜像---3导入本机硬盘信息--4反射调用wpeshell项目）
                var pWPEMachineHandle = new PipeServerProcessCommunication { ImageFile = file_path };
                var cts = CancellationTokenSource.CreateLinkedTokenSource(DeployProcessCancelToken.Token);
                pWPEMachineHandle.NotifyMessageReceived += e =>
                {
                    switch (e.RequestMsgType)
                    {
                        case MsgType.MsgPipeRequestHeartBeatStatus:
                            {
                                if (DeployProcessCancelToken.IsCancellationRequested)
                                {
                                    pWPEMachineHandle.BackReplyCurrstatus(ref e, 1);
                                    Thread.Sleep(1000);
                                    pWPEMachineHandle.PipeExit();
                                }
                                else
                                {
                                    pWPEMachineHandle.BackReplyCurrstatus(ref e, 0);
                                }
                            }
                            break;
                        case MsgType.MsgWPEStartRequestReportWpeVolumeInfo:
                            {
                                // From here the computer starts into the install environment until that is taken back.
                                IsNeedResetBootConfigFile = true;
                                pWPEMachineHandle.BackReplyCurrstatus(ref e, 0);
                            }
                            break;
                        case MsgType.MsgWPEStartRequestWimFile:
                            {
                                pWPEMachineHandle.BackReplyCurrstatus(ref e, 0);
                            }
                            break;
                        case MsgType.MsgWPEStartRequestHardInfo:
                            {
                                pWPEMachineHandle.BackReplyCurrstatus(ref e, 0);
                            }
                            break;
                        case MsgType.MsgWPEProgressInfo:
                            {
                                GoLog($"IdByWinInstallDeployProcess++收到安装windows的进度--progress:{e.RespMsg}；Id:{pWPEMachineHandle.Id}");
                                var update = e.RespMsg != null
                                  ? (WinInstallProcessType)Convert.ToInt32(e.RespMsg)
                                  : WinInstallProcessType.WinInstallProcess1;
                                Dispatcher.BeginInvoke(new Action(() => { NotifiyWinInstallProcess(update); }));
                            }
                            break;
                        case MsgType.MsgWPEProgressInfoAbout:
                            {
                                GoErrorLog($"IdByWinInstallDeployProcess++收到安装windows的报错--progress:{e.RespMsg}；Id:{pWPEMachineHandle.Id}");
                                var cause = e.RespMsg != null ? (ErrorCode)Convert.ToInt32(e.RespMsg) : 0;
                                if (cause == ErrorCode.maliciousSoftwareInterrupt)
                                {
                                    cts.Cancel();
                                    ShowErrorPage(cause);
                                    break;
                                }
                                Dispatcher.BeginInvoke(new Action(() => { ShowErrorPage(cause); }));
                            }
                            break;
                    }
                };
                try
                {
                    //预定义安装目标磁盘--获取待安装的磁盘特征信息(磁盘真真的信息也在被修改)
                    DiskPartManager.DefineInstallDisk(burnDiskInfo);
                    using (var md5 = BaseHardInfo.Md5Get())
                    {
                        await pWPEMachineHandle.RunAsync(md5, cts.Token);
                    }
                }
                catch (Exception e)
                {
                    GoErrorLog($"IdByDeployingWim++安装报错，去返回home主页面：\n{e.Message}");
                    // Stop, Back or the malware stop (shown by ShowErrorPage) cancelled the wait:
                    // that is no failed install.
                    if (!cts.IsCancellationRequested)
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            IsInstallFailed = true;
                            if (IsCancelDeployWin == false)
                            {
                                WinInstallExecuteSwitchControl(InstallViewType);
                                InstallTotalProgressValue = 0;
                            }
                        }));
                    }
                }
                finally
                {
                    cts.Cancel();
                }

            });
    }

    /// <summary>
    ///     磁盘硬盘信息正常就可以安装windos
    /// </summary>
    private bool CheckHardDiskTargetThanSystem(DiskInfo e)
    {
        return true;
    }

    #region 安装流程

    /// <summary>
    ///     上次安装失败后是否正在重试
    /// </summary>
    public bool IsRetryInstallWinProcess { get; set; }

    /// <summary>
    ///     是否先在线下载windows镜像
    /// </summary>
    public bool IsExecuteDownLoadWindowsIso { get; set; }

    /// <summary>
    ///     要安装的windows镜像文件
    /// </summary>
    public string WindowsIsoFilePathChange { get; set; }

    /// <summary>
    ///     用户选择的本地镜像文件
    /// </summary>
    public string UseIsoFilePath { get; set; }

    /// <summary>
    ///     在线下载的镜像文件
    /// </summary>
    public string OnlineDownLoadIsoFilePath { get; set; }

    /// <summary>
    ///     本次安装是否用的本地镜像文件
    /// </summary>
    public bool IsIsoFileUsed { get; set; }

    /// <summary>
    ///     用户是否选择使用本地镜像文件
    /// </summary>
    public bool IsSelectedUsedIso { get; set; }

    /// <summary>
    ///     镜像下载到的文件夹
    /// </summary>
    public string CurrentInstallDownLoadPath { get; set; }

    /// <summary>
    ///     镜像版本的选择方式，同 WinIsoVersionTypeVlaue
    /// </summary>
    public int ChangeWindowsIsoVersionType { get; set; }

    /// <summary>
    ///     用户是否停止了安装
    /// </summary>
    public bool IsCancelDeployWin { get; set; }

    /// <summary>
    ///     启动配置是否已改为进入安装环境，停止时要改回
    /// </summary>
    public bool IsNeedResetBootConfigFile { get; set; }

    /// <summary>
    ///     安装步骤的进度是否显示
    /// </summary>
    public Visibility IsShowInstallInitProgressValue { get; set; } = Visibility.Collapsed;

    /// <summary>
    ///     企业版（已授权）才有安装故障上报
    /// </summary>
    public bool IsQiYeVersion => CheckRegister();

    /// <summary>
    ///     按当前进度预估的安装总耗时
    /// </summary>
    public TimeSpan PredictTotalTime { get; set; }

    /// <summary>
    ///     停止下载和部署
    /// </summary>
    private CancellationTokenSource DeployProcessCancelToken { get; set; } = new CancellationTokenSource();

    /// <summary>
    ///     重装计算机阶段的进度计时器
    /// </summary>
    private readonly System.Timers.Timer RestoreComputerTimer = new System.Timers.Timer(1000);

    private DateTime _installStartTime = DateTime.Now;

    private Dispatcher Dispatcher => Application.Current.Dispatcher;

    protected override void OnPageLoaded()
    {
      base.OnPageLoaded();
      HardwareHelper.ReadDisksIfNone();
      InitWinInstallOperate();
    }

    protected override void OnDiskSelected(object obj)
    {
      TargetDiskInfo = obj as DiskInfo;
    }

    /// <summary>
    ///     从功能介绍回到安装界面，或从安装界面回到windows操作菜单
    /// </summary>
    protected override void OnBackToMain(OperateType operateType)
    {
      if (operateType.HasFlag(OperateType.WindowsInstallFucMain))
      {
        WinInstallExecuteSwitchControl(WindowsInstallProcessType.WindowsInstallToDisk);
        return;
      }
      DeployProcessCancelToken.Cancel();
      if (Global.BackToMain_PageContentType == WindowsOperateMenuPageVM.PageContentType.windows_operate_menu)
      {
        MainWindowVM.Instance.Navigate("WindowsOperateMenuPage");
      }
    }

    /// <summary>
    ///     切换安装界面：进入安装进度时准备十个安装步骤，回到安装界面时结束下载和部署
    /// </summary>
    private void WinInstallExecuteSwitchControl(WindowsInstallProcessType e)
    {
      switch (e)
      {
        case WindowsInstallProcessType.InstallProcess:
          if (InstallProcessDatas == null || InstallProcessDatas.Count == 0)
          {
            InstallProcessDatas = new ObservableCollection<InstallProcessData>(Enumerable.Range(0, 10)
              .Select(i => new InstallProcessData { InstallProcessType = WinInstallProcessType.WinInstallProcess1 + i }));
          }
          if (!IsRetryInstallWinProcess || CurrentinstallProcess == null)
          {
            CurrentinstallProcess = InstallProcessDatas[0];
            _installStartTime = DateTime.Now;
          }
          break;
        case WindowsInstallProcessType.WindowsInstallToDisk:
          DeployProcessCancelToken.Cancel();
          RestoreComputerTimer.Stop();
          break;
      }
      InstallViewType = e;
    }

    /// <summary>
    ///     安装的是WIM映像（不经过重装计算机阶段）
    /// </summary>
    private bool IsWimSystem()
    {
      return string.Equals(Path.GetExtension(WindowsIsoFilePathChange), ".wim", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    ///     下载选中的windows版本（已下载完整的不再下载），下载进度显示在第一个安装步骤上，然后安装
    /// </summary>
    private void DownLoadWindowsIsoThenInstall(WindowEsd esd, CancellationToken token)
    {
      IsExecuteDownLoadWindowsIso = true;
      InstallExecuteProcess = WindowsInstallExecuteType.OnlineExecute;
      CurrentInstallDownLoadPath = AppStoreInfo.Instance.GetFileSavePath("WindowsImage", App.Settings.SoftWareIdentifyMode);
      WinInstallExecuteSwitchControl(WindowsInstallProcessType.InstallProcess);
      long length = long.TryParse(esd.Size, out long size) ? size : 0;
      Progress<DownloadProgressChangedEventArgs> progress = new Progress<DownloadProgressChangedEventArgs>(e => CurrentinstallProcess.ProcessProgressValue = e.ProgressPercentage);
      Task.Run(async () =>
      {
        try
        {
          string path = Path.Combine(CurrentInstallDownLoadPath, esd.FileName);
          if (!InstallationHelper.IsDownloadComplete(path, length))
          {
            Directory.CreateDirectory(CurrentInstallDownLoadPath);
            path = await InstallationHelper.DownloadAsync(esd.FileName, CurrentInstallDownLoadPath, esd.FilePath, length, progress, token);
          }
          OnlineDownLoadIsoFilePath = path;
          WindowsIsoFilePathChange = path;
          Dispatcher.Invoke(GoNext);
        }
        catch (Exception e)
        {
          GoErrorLog($"下载windows镜像失败：{e.Message}");
          ShowErrorPage(token.IsCancellationRequested ? ErrorCode.wpeWinUserCancelInstall : ErrorCode.wpeWinDownloadImageFailed, true);
        }
      });
    }

    /// <summary>
    ///     重装计算机阶段：每秒累计耗时，进度缓慢推进到45%
    /// </summary>
    private void V1TimerGoOnInstallComputer()
    {
      RestoreComputerTimer.Elapsed -= RestoreComputerTimer_Elapsed;
      RestoreComputerTimer.Elapsed += RestoreComputerTimer_Elapsed;
      RestoreComputerTimer.Start();
    }

    private void RestoreComputerTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      Dispatcher.BeginInvoke(new Action(() =>
      {
        V1SetCurrentResetSystemCostTime();
        if (InstallTotalProgressValue < 45)
          InstallTotalProgressValue += 0.1;
      }));
    }

    /// <summary>
    ///     按已用时间和当前进度预估总耗时
    /// </summary>
    private void V1SetTimePredictTotalTime()
    {
      PredictTotalTime = InstallTotalProgressValue > 0
        ? TimeSpan.FromTicks((long)(TotalCostTime.Ticks * 100 / InstallTotalProgressValue))
        : TimeSpan.Zero;
    }

    private void V1SetCurrentResetSystemCostTime()
    {
      TotalCostTime = DateTime.Now - _installStartTime;
    }

    /// <summary>
    ///     安装结果写入日志，不上报服务器
    /// </summary>
    private void ReportsInstallWindowsSuccess(int result, string description)
    {
      GoLog($"安装结果 {result}：{description}");
    }

    private void GoLog(string text)
    {
      _logger.Info(text);
    }

    private void GoErrorLog(string text)
    {
      _logger.Error(text);
    }

    #endregion
  }
}
