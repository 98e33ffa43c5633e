/*
 * Shows the details of an upgrade check. The constructor builds a WinUpgradeCheckDetailsVM from
 * the given entries and result type, makes it the DataContext, and closes the window whenever the
 * view model raises CloseRequested.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs;

public partial class WinUpgradeCheckDetailsDialog : Window
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public WinUpgradeCheckDetailsDialog(List<NewShowSingleCheckInfo> checkInfos,
        WinUpgradeCheckResultType checkPassType)
    {
        InitializeComponent();
        var viewModel = new WinUpgradeCheckDetailsVM(checkInfos, checkPassType);
        viewModel.CloseRequested += OnCloseRequested;
        DataContext = viewModel;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnCloseRequested(object sender, bool e)
    {
        Close();
    }
}
