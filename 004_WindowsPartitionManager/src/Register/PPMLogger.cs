using System;
using System.Windows;
using WindowsPartitionManager.Update;

namespace WindowsPartitionManager.Register
{
    /// <summary>
    /// The registration entry points the prompts share.
    /// </summary>
    public static class PPMLogger
    {
        /// <summary>
        /// The platform the buy page is asked for.
        /// </summary>
        public static readonly string _PLATFORM = Environment.OSVersion.Platform.ToString();

        /// <summary>
        /// Shows how to register, placed at the main window; its button closes it.
        /// </summary>
        public static void ShowRegisterDlg()
        {
            Window owner = Application.Current.MainWindow;
            RegisterMethodTip tip = new RegisterMethodTip(owner.Left, owner.Top);
            tip.ButtonLst.Add(new UpdateButton(() => tip.Close()));
            tip.ShowDialog();
        }
    }
}
