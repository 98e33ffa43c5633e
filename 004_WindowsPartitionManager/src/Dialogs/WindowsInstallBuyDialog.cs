/*
 * Modal prompt for paid features, shown through ShowBuyDialog. That method picks the visible
 * button from the label and keeps the window in a static field, so CloseDialog can close it from
 * elsewhere. The label is stored and passed on by the buy and register handlers. OnClosed clears
 * the static field when this window is the one stored.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace WindowsPartitionManager.Dialogs;

public partial class WindowsInstallBuyDialog : Window
{
    private static WindowsInstallBuyDialog currentDialog;

    private string dialogLabel;

    private bool statusFlag;

    public WindowsInstallBuyDialog()
    {
        InitializeComponent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ShowBuyDialog(string label)
    {
        var dialog = new WindowsInstallBuyDialog();
        dialog.dialogLabel = label;
        // "Windows Install" shows only the buy button and "FeatureSupport" only the register
        // button; any other label leaves the XAML defaults.
        switch (label)
        {
            case "Windows Install":
                dialog.Btn_register.Visibility = Visibility.Hidden;
                dialog.Btn_buy.Visibility = Visibility.Visible;
                break;
            case "FeatureSupport":
                dialog.Btn_register.Visibility = Visibility.Visible;
                dialog.Btn_buy.Visibility = Visibility.Hidden;
                break;
        }

        // Stored before ShowDialog, which blocks until the window closes.
        currentDialog = dialog;
        dialog.ShowDialog();
    }

    public static void CloseDialog()
    {
        var dialog = currentDialog;
        dialog?.Close();
        currentDialog = null;
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Dispatcher.Invoke(delegate { Close(); });
    }

    protected override void OnClosed(EventArgs e)
    {
        try
        {
            // Cleared only when it still points at this window, so closing an older dialog does
            // not drop a newer one.
            if (currentDialog == this)
            {
                currentDialog = null;
            }
        }
        catch (Exception)
        {
        }

        base.OnClosed(e);
    }
    
    private void OnBuyClick(object sender, RoutedEventArgs e)
    {
        BuyDialog.ShowBuyDialog(dialogLabel);
    }

    public void OnRegsiterClick(object sender, RoutedEventArgs e)
    {
        Helper.DialogHelper.ShowUnLockRegisterDialog(dialogLabel);
    }
    
}
