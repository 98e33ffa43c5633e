/*
 * Backs the upgrade-check details dialog: it holds the check entries and result type for binding,
 * and its two commands end the dialog by raising CloseRequested. The convert command then tries to
 * open a help page. It goes first through Carrier.Contact, with the page URL as an encoded query
 * parameter, then through explorer.exe, and shows a message when neither launch works.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs;

public class WinUpgradeCheckDetailsVM : VMBase
{
    /// <summary>
    ///     窗口关闭事件
    /// </summary>
    public event EventHandler<bool> CloseRequested;

    /// <summary>
    ///     存储所需呈现条目的List
    /// </summary>
    public List<NewShowSingleCheckInfo> ShowSingleCheckInfos { get; set; }

    /// <summary>
    ///     保存各检查的类型
    /// </summary>
    public WinUpgradeCheckResultType IsCheckPassedType { get; set; }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public WinUpgradeCheckDetailsVM(List<NewShowSingleCheckInfo> singleCheckInfos,
        WinUpgradeCheckResultType checkPassType)
    {
        ShowSingleCheckInfos = singleCheckInfos;
        IsCheckPassedType = checkPassType;
    }

    /// <summary>
    /// Both commands are rebuilt on each property read.
    /// </summary>
    public DelegateCommand ExecuteCloseDetailsDialog => new(delegate { CloseDetailsDialog(); });

    public DelegateCommand ExecuteStartDiskTypeConvertOparate => new(delegate { StartDiskTypeConvert(); });

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CloseDetailsDialog()
    {
        CloseRequested?.Invoke(this, true);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void StartDiskTypeConvert()
    {
        // The dialog is asked to close before the link is tried, so any failure message appears
        // after the close request.
        CloseRequested?.Invoke(this, true);
        if (OpenLink("https://www.partition-help.example/help/tool/partition_master_win10.html"))
        {
            return;
        }

        // Reached only when OpenLink returns false. That happens after OpenLink has already shown
        // its own OpenLinkFailedMsg, so the user sees two messages.
        DialogHelper.ShowDialog(Application.Current.FindResource("ShellOpenFailedMsg").ToString(), "OK");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool OpenLink(string url)
    {
        try
        {
            // UseShellExecute lets the shell pick the handler for the combined address; success
            // means only that Process.Start did not throw.
            Process.Start(new ProcessStartInfo(Carrier.Contact + $"?url={url.UrlEnCode()}") { UseShellExecute = true });

            //目标程序没报错，则认为启动浏览器成功
            return true;
        }
        catch
        {
            try
            {
                // As a fallback, the unencoded URL is passed to explorer.exe as its argument.
                Process.Start("explorer.exe", url);
                return true;
            }
            catch
            {
                DialogHelper.ShowDialog(Application.Current.FindResource("OpenLinkFailedMsg").ToString(), "OK");
            }
        }

        //若在未安装过浏览器或将浏览器环境变量给清空了，将报错，告诉用户没有浏览器无法打开链接

        return false;
    }
}
