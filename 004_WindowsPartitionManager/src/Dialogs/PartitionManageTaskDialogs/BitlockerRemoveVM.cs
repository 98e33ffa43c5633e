/*
 * Removes BitLocker from a list of partitions on a thread-pool task. For each partition it starts
 * one removal through BitLocker.Instance and polls that task every 500 ms until it reports
 * finished. The loop writes CurrPartLetter and CurrProgress as it goes, and writes IsDecyptSuccess
 * when a partition finishes. A removal that yields no positive task id stops the whole run after
 * an error dialog. Closing goes through OnClose, which sets DialogResult on the UI thread; the
 * close command marks ClosedByUser first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs;

/// <summary>
/// Removes BitLocker from partitions one at a time on a background task; the dialog follows the
/// letter, the progress and the close request through change notifications.
/// </summary>
public class BitlockerRemoveVM : VMBase
{
    private bool isBusy;

    private readonly List<PartitionInfo> partitions;

    private string currPartLetter;

    private double currProgress;

    private bool dialogResult;

    private bool isDecyptSuccess;

    private bool closedByUser;

    public double CurrProgress
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => currProgress;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { currProgress = value; RaisePropertyChanged(); }
    }

    public bool DialogResult
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => dialogResult;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { dialogResult = value; RaisePropertyChanged(); }
    }

    /// <summary>
    /// The worker writes this when a partition's task finishes; unlike CurrProgress and
    /// CurrPartLetter, its setter raises no change notification.
    /// </summary>
    public bool IsDecyptSuccess
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => isDecyptSuccess;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => isDecyptSuccess = value;
    }

    public bool ClosedByUser
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => closedByUser;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => closedByUser = value;
    }

    public string CurrPartLetter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => currPartLetter;
        [MethodImpl(MethodImplOptions.NoInlining)]
        set { currPartLetter = value; RaisePropertyChanged(); }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public BitlockerRemoveVM(List<PartitionInfo> parts)
    {
        partitions = parts;
    }

    /// <summary>
    /// Each read builds a new command; it flags the close as user-initiated before OnClose sets
    /// DialogResult.
    /// </summary>
    public DelegateCommand ExecuteCloseCommand => new(() =>
    {
        ClosedByUser = true;
        OnClose();
    });

    /// <summary>
    /// Returns at once. Partitions are handled strictly one after another on a thread-pool task,
    /// and a failure on one leaves the rest unprocessed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveBitlockers(List<PartitionInfo> parts)
    {
        Task.Run(delegate
        {
            var succeeded = false;
            foreach (var partitionInfo in parts)
            {
                // The letter is shown without its colon, e.g. a mount point "E:" gives "E".
                CurrPartLetter = partitionInfo.Mount_point.TrimEnd(':');
                LogHelper.Instance.Info("Bitlocker Decyption Started -partition X:{0}", new object[1]
                {
                    partitionInfo.Mount_point
                });
                // Progress restarts at 0 for each partition and is set straight from the worker
                // thread.
                CurrProgress = 0.0;
                // The partition is wrapped in a one-element list, and the first result is read as
                // the task id; manageBl is passed as false for this removal run.
                var taskId = Convert.ToInt32(
                    BitLocker.Instance
                        .ManageBitlocker(new List<PartitionInfo> { partitionInfo }, manageBl: false)[0]);
                var isFinished = false;
                while (true)
                {
                    // A task id of zero or less means there is no task to poll, so it counts as
                    // unfinished and leads to the failure path below.
                    if (taskId <= 0)
                    {
                        isFinished = false;
                    }
                    else
                    {
                        LogHelper.Instance.Info("Bitlocker decyption will check after 0.5 sec",
                            new object[0]);
                        isFinished = BitLocker.Instance.IsBitlockerTaskFinished(taskId);
                    }

                    if (isFinished)
                    {
                        CurrProgress = 1.0;
                        succeeded = true;
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(delegate { CurrProgress = 1.0; });
                        if (taskId <= 0)
                        {
                            // The worker blocks on this event until the UI-thread call to
                            // DialogHelper.ShowDialog has returned. It then returns, ending the
                            // run without touching IsDecyptSuccess.
                            var errorShown = new ManualResetEvent(false);
                            var message =
                                "Decyption volume failed:" + partitionInfo.Mount_point +
                                "\nIf this problem persists after restart win10, please send log to our e-mail";
                            LogHelper.Instance.Info(message, new object[0]);
                            Application.Current.Dispatcher.Invoke(delegate
                            {
                                DialogHelper.ShowDialog(message, "OK", "Cancel", MessageIcon.Error);
                                errorShown.Set();
                            });
                            errorShown.WaitOne();
                            return;
                        }
                    }

                    LogHelper.Instance.Info("Bitlocker {3} Status,IsFinished:{0};BitlockerRatio:{1};ID:{2}",
                        new object[4]
                        {
                            isFinished,
                            CurrProgress,
                            taskId,
                            "Remove"
                        });
                    // Only a finished task moves on to the next partition; otherwise the loop
                    // waits 500 ms and polls the same id again, with no limit on attempts.
                    if (isFinished)
                    {
                        IsDecyptSuccess = succeeded;
                        break;
                    }

                    Thread.Sleep(500);
                }
            }
        });
    }

    /// <summary>
    /// Marshals to the UI thread, so the worker and the command alike can call this to set
    /// DialogResult.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnClose()
    {
        Application.Current.Dispatcher.Invoke(delegate { DialogResult = true; });
    }
}
