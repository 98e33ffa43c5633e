/*
 * Shows one modal unlock prompt, owned by the main window, and from it a registration tip window.
 * A static reference stops a second prompt from opening until the Closed handler clears it. The
 * button handlers record the outcome in a flag, and OnClosed copies that flag to DialogResult when
 * the window closes.
 */
using System;
using System.Windows;
using WindowsPartitionManager.Update;
using WindowsPartitionManager.Info;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.PE;
using System.Collections.Generic;

namespace WindowsPartitionManager.Dialogs
{
    public partial class UnLockRegisterDialog : Window
    {
        /// <summary>
        /// Holds the prompt that is currently open; while it is non-null, ShowBuyDialog returns
        /// without opening another.
        /// </summary>
        private static UnLockRegisterDialog instance = null;
        public UnLockRegisterDialog()
        {
            InitializeComponent();
            this.Loaded += (e, o) => { WindowHelper.ForbidMaxSize(this); };
        }

        private bool dlgResult = false;
        private string label = null;
        public static void ShowBuyDialog(string label)
        {
            if (instance != null)
                return;
            instance = new UnLockRegisterDialog();
            instance.label = label;
            instance.Owner = Application.Current.MainWindow;
            // Clearing the reference on close lets a later ShowBuyDialog call open a new prompt;
            // without it the prompt could never reappear.
            instance.Closed += (e, o) => { instance = null; };
            // ShowDialog blocks the caller until the prompt closes.
            instance.ShowDialog();
        }
        public static void CloseDialog()
        {
            if (instance != null)
            {
                instance.Close();
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            this.DialogResult = dlgResult;
            base.OnClosed(e);
        }
        private void OnLaterClick(object sender, RoutedEventArgs e)
        {
            dlgResult = false;
            this.Close();
        }

        public void OnRegsiterClick(object sender, RoutedEventArgs e)
        {
            // The prompt is closed before the tip opens, and the tip is placed at the front form's
            // Left and Top.
            UnLockRegisterDialog.CloseDialog();
            double left = PMHelpers.Frontform.Left;
            double top = PMHelpers.Frontform.Top;

            RegisterMethodTip registerMethodTip = null;

            registerMethodTip = new RegisterMethodTip(left, top);


            List<UpdateButton> btnLst = new List<UpdateButton>();
            // The tip's single OK button sets the outcome to accepted and closes the tip, which
            // ends the blocking ShowDialog below.
            UpdateButton okBtn = new UpdateButton(() =>
            {
                dlgResult = true;
                registerMethodTip.Close();
            });
            btnLst.Add(okBtn);
            registerMethodTip.ButtonLst = btnLst;
            registerMethodTip.ShowDialog();
        }
    }
}
