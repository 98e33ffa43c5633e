/*
 * Configures a self-update component and drives a chain of timed update checks. Init installs
 * callbacks that show the offered version and content through AppVersion, then starts the first
 * check. CheckUpdateWithAutoCheck starts a background task that waits, checks once, and then
 * queues a fresh call of itself on the UI dispatcher. A shared generation counter lets a newer
 * call end any task still waiting. CheckUpdateWithMenu uses this together with the
 * ManualCheckUpdate cache flag to replace the pending timer with a quick check.
 */
using NLog;
using System;
using System.Data.SQLite;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// 更新软件辅助类
    /// </summary>
    public class UpgradeHelper
    {
        /// <summary>
        /// 当前有效的定时检查序号（新的定时检查启动后，旧的定时检查自动结束）
        /// </summary>
        private static int _checkGeneration;
        /// <summary>
        /// 初始化更新配置
        /// </summary>
        public static void Init()
        {
            // 检查升级时，定制下载后的文件名
            UpgradeBySelf.Instance.SetFileName($"{AppConfigHelper.AppName}_v{{VERSION}}_{{TIME}}.exe");

            // 设置是否在检查更新时通知用户（有新版时提示更新）
            UpgradeBySelf.Instance.SetPushMessage(false, (appInfo) =>
            {
                // All three callbacks return true and only refresh the displayed version text.
                AppVersion.UpdateNewVersion($"【{appInfo.version}】{appInfo.content}");
                return true;
            });
            
            // 设置是否允许检查更新时下载（是否在检查到有新版时，直接下载也受本配置影响；有更新则开始下载更新）
            bool enabled;
            // Only the exact string false turns downloading off; any other value, including an
            // empty one, leaves it on.
            if (WinGlobal.GlobalAutoUpdate == "false")
            {
                enabled = false;
            }
            else
            {
                enabled = true;
            }
                
            UpgradeBySelf.Instance.SetAutoUpdate(enabled, (appInfo) =>
            {
                AppVersion.UpdateNewVersion($"【{appInfo.version}】{appInfo.content}");
                return true;
            });

            // 设置用户确认是否更新（只有true会立刻更新）
            UpgradeBySelf.Instance.SetConfirmation((appInfo) =>
            {
                AppVersion.UpdateNewVersion($"【{appInfo.version}】{appInfo.content}");
                return true;// 返回值是当option=0时使用
            }, (isCancel) =>
            {
                AppVersion.UpdateNewVersion($"客户端取消更新：{(isCancel ? "是" : "否")}");
            });

            // 检查主程序当前正在运行的版本是否有新版（递归检查）
            CheckUpdateWithAutoCheck();
        }

        /// <summary>
        /// 自动检查更新（通过主程序的定时器发出）
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public static void CheckUpdateWithAutoCheck()
        {
            // 获取当前是否正在下载中
            var isDownloading = UpgradeBySelf.Instance.IsAppUpdating(out var appUpgrade);

            // 从缓存获取手动点击检查更新按钮的ID
            var isClickCheckUpdate = LocalCache.GetCacheValue("ManualCheckUpdate").ToBooleanSafe();

            // 正在下载，不重复检查
            if (isDownloading)
            {
                // The ManualCheckUpdate flag read above stays cached here, because only a
                // completed check deletes it.
                return;
            }

            // 不检查更新
            if (WinGlobal.GlobalAutoUpdate == "false")
            {
                // The same setting also ends the whole chain, since neither a task nor a
                // rescheduled call is started.
                return;
            }

            // 实现计时器检查
            var generation = Interlocked.Increment(ref _checkGeneration);
            // Manual passes 1: forNum is 0, i starts at 0 and the wait is 1 second. Automatic
            // passes -1: forNum is -2, so i starts at -2 and the wait is 30 to 59 minutes, because
            // Random.Next excludes its upper bound.
            Task.Factory.StartNew((counter) =>
            {
                // 计时和是否检查，任务线程可能包含上次定的几个定时器，所以不能使用上次缓存的时间来判定，用n次的计数有效，多次的则无效
                var forNum = (int)counter - 1;
                var isCheck = Convert.ToBoolean(counter);

                // 循环执行检查
                for (int i = forNum == -1 ? 0 : forNum; i < 999; i++)
                {
                    // 检查是否正在强退
                    if (WinGlobal.IsClosing)
                    {
                        return;
                    }

                    // 首次延时1分钟（手动检查为1秒），之后随机延时30-60分钟检测是否更新
                    Thread.Sleep(i == 0 ? isClickCheckUpdate ? TimeSpan.FromSeconds(1) : TimeSpan.FromMinutes(1) : TimeSpan.FromMinutes(new Random().Next(30, 60)));

                    // 已有新的定时检查启动，本次定时结束
                    if (generation != Volatile.Read(ref _checkGeneration))
                    {
                        // A later call has incremented _checkGeneration, for example from the
                        // menu, so this task ends without checking or rescheduling.
                        return;
                    }

                    // 等待时间过
                    if (isCheck)
                    {
                        var appUpgradeCurr = UpgradeBySelf.Instance.GetAppCheckUpgrade();
                        AppVersion.UpdateVersion(CommonHelper.GetDispatcher(), appUpgradeCurr);
                        var ret = UpgradeBySelf.Instance.CheckAppUpgrade();
                        // A result of zero or below logs the component's error text, prefixed with
                        // the code when it is non-zero, and clears the new-version text.
                        if (ret <= 0)
                        {
                            var upgradeMsg = UpgradeBySelf.Instance.GetAppError();
                            var msg = ret != 0 ? $"（{ret}）{upgradeMsg}" : upgradeMsg;
                            LogHelper.Set($"当前版本：{appUpgradeCurr.version}，{msg}", LogLevel.Debug, false);
                            AppVersion.UpdateNewVersion("");
                        }

                        // 清空缓存，下次从里头读
                        LocalCache.DelCacheValue("ManualCheckUpdate");
                    }

                    // 递归计时
                    forNum += 1;
                    // Each task runs one pass and then breaks. The next timer comes from a new
                    // CheckUpdateWithAutoCheck queued on the dispatcher, which takes a new
                    // generation. With no dispatcher the chain stops.
                    CommonHelper.GetDispatcher()?.BeginInvoke(new Action(() => { Task.Factory.StartNew(CheckUpdateWithAutoCheck); }));
                    break;
                }
            }, isClickCheckUpdate ? 1 : -1);
        }

        /// <summary>
        /// 手动检查更新（通过菜单发出）
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        [System.Security.SecurityCritical]
        public static void CheckUpdateWithMenu()
        {
            // 获取当前是否正在下载中
            if (UpgradeBySelf.Instance.IsAppUpdating(out _))
            {
                // The manual flag is not set in this case, so the request is dropped rather than
                // queued.
                LogHelper.SetUiLog("软件正更新中，请耐心等待更新完成 ......");
                return;
            }

            // 缓存手动检查更新的状态
            LocalCache.SetCacheValue("ManualCheckUpdate", "true");

            // 检查是否有新版
            CheckUpdateWithAutoCheck();
        }
    }
}
