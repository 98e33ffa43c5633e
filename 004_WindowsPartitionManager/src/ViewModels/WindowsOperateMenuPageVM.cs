/*
 * Backs a menu page that offers three Windows operations: the upgrade check, a download and an
 * install. Each command property wraps one Goto method. That method runs its checks on the chosen
 * disk and on shared TSGlobal and Global state in a fixed order, and at the first failure it shows
 * an error dialog and returns. If every check passes it sets WinOperateType, whose setter switches
 * screens, and it stores windows_operate_menu in Global.BackToMain_PageContentType. OnBackToMain
 * and BackToOperateMenu set WinOperateType back to is_null.
 */
using System;
using System.Linq;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Common;
using TS.Language;
using WindowsPartitionManager.Models;
using System.Windows;
using System.Windows.Threading;
using BugSplatDotNet;
using CommonRegister;
using System.Runtime.Serialization.Json;
using System.Net.Security;
using System.Windows.Forms;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.IO.Pipes;
using System.Data.SQLite;
using TSEmbeddedPurchase;
using TS.Common;
using System.Management;
using System.ServiceProcess;
using System.Runtime.CompilerServices;
using TS.Json;
using LibcurlCLR;
using TS.Downloader;

namespace WindowsPartitionManager.ViewModels
{
    using Global = WindowsPartitionManager.Global.Global;

    /// <summary>
    /// OnPageLoaded, OnDiskSelected and OnBackToMain override members of PageVMBase; the rest of
    /// the page's behaviour is the three commands and their Goto methods.
    /// </summary>
    public class WindowsOperateMenuPageVM : PageVMBase
    {
        /// <summary>
        /// The setter stores the value first and then navigates. It has no equality check, so
        /// setting windows_install twice navigates twice. Setting is_null or any other value only
        /// stores it.
        /// </summary>
        public WindowsOperateFucType WinOperateType
        {
            get { return _winOperateType; }
            set
            {
                _winOperateType = value;
                // The chosen operation's screen: the upgrade check, or the install (a download
                // installs the image it downloads).
                if (value == WindowsOperateFucType.windows_update)
                {
                    MainWindowVM.Instance.Navigate("WindowsUpgrade");
                }
                else if (value == WindowsOperateFucType.windows_dowload || value == WindowsOperateFucType.windows_install)
                {
                    MainWindowVM.Instance.Navigate("WindowsInstallToDiskPage");
                }
            }
        }

        private WindowsOperateFucType _winOperateType;

        /// <summary>
        /// The menus a finished operation returns to.
        /// </summary>
        public enum PageContentType
        {
            windows_operate_menu
        }

        /// <summary>
        /// Has no state to set up; fields start at their defaults, so WinOperateType begins as the
        /// enum's default value.
        /// </summary>
        public WindowsOperateMenuPageVM()
        {
        }

        /// <summary>
        /// If the disk read throws, the "end Loaded" line is never logged, which marks where
        /// loading stopped.
        /// </summary>
        protected override void OnPageLoaded()
        {
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM begin Loaded");
            Helper.HardwareHelper.ReadDisksIfNone();
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end Loaded");
        }

        protected override void OnDiskSelected(object obj)
        {
            // The as cast turns anything that is not a DiskInfo into null instead of throwing.
            // Only GotoWindowsUpdate reads CurrentDisk; download and install read
            // TSGlobal.Selected_Local_Disk_die directly.
            CurrentDisk = obj as DiskInfo;
        }

        protected override void OnBackToMain(OperateType operateType)
        {
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM begin OnBackToMain");
            // is_null matches none of the setter's branches, so this only clears the stored choice
            // and causes no navigation.
            this.WinOperateType = WindowsOperateFucType.is_null;
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end OnBackToMain");
        }

        public DelegateCommand ExecuteGotoWindowsUpdate
        {
            get
            {
                // Each read of the property builds a new command object. IsEnabled is always true,
                // so the buttons are never greyed out by this class, and every check runs only
                // when the command executes.
                return new DelegateCommand(() => this.GotoWindowsUpdate()) { IsEnabled = true };
            }
        }
        public DelegateCommand ExecuteGotoWindowsDownload
        {
            get
            {
                return new DelegateCommand(() => this.GotoWindowsDownload()) { IsEnabled = true };
            }
        }
        public DelegateCommand ExecuteGotoWindowsInstall
        {
            get
            {
                return new DelegateCommand(() => this.GotoWindowsInstall()) { IsEnabled = true };
            }
        }
        /// <summary>
        /// Refuses unless all four checks pass, in this order: the disk has a restore point; it is
        /// UEFI and GPT; no partition holds an OS; the original disk has an EFI partition. For
        /// example, a GPT disk on a non-UEFI system fails the second check and never reaches the
        /// partition loop.
        /// </summary>
        public void GotoWindowsUpdate()
        {
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM begin GotoWindowsUpdate_11");
            // The disk chosen on the screen; the system disk while none is chosen.
            TSGlobal.LocalDisk disk = CurrentDisk != null ? new TSGlobal.LocalDisk(CurrentDisk) : TSGlobal.Selected_Local_Disk_die;

            if (disk.HasRestorePoint == false)
            {
                string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.DiskOpt_None_Restore_point_error);
                this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsUpdate");

                return;
            }

            if (disk.SystemType != BIOSType.UEFI
                || disk.IsGPTDisk == false)
            {
                string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.DiskOpt_None_Restore_point_error);
                this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                Helper.LogHelper.Instance.Info("Disk must base UEFI and GPT error");
                return;
            }

            // Stops at the first partition that reports an OS. A disk with an empty partition list
            // passes this check.
            for (int i = 0; i < disk.PartitionsList.Count; i++)
            {
                if (disk.PartitionsList[i].HasOSOnPartition == true)
                {
                    string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                    string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Win_Update_refuse_append_win);
                    this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                    Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsUpdate");
                    return;
                }
            }

            if (TSGlobal.IsOriDiskHasEFIPartition == false)
            {
                string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_Missing_EFI_Txt);
                this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsDownload");
                return;
            }

            // The setter navigates before the next line stores the return menu, so both lines
            // together complete a successful start.
            this.WinOperateType = WindowsOperateFucType.windows_update;
            Global.BackToMain_PageContentType = PageContentType.windows_operate_menu;

            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsUpdate");
        }

        /// <summary>
        /// Checks run in this order: EFI partition, EC availability, then the product-specific OS
        /// checks. Only after all of them does the method set WinOperateType, whose setter opens
        /// the install screen.
        /// </summary>
        public void GotoWindowsDownload()
        {
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM begin GotoWindowsDownload");

            if(TSGlobal.IsOriDiskHasEFIPartition == false)
            {
                string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_Missing_EFI_Txt);
                this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsDownload");
                return;
            }

            // Reading EC_Server_Usable inside Global.My_Lock_EC keeps the read in step with other
            // code that takes the same lock. Returning from inside the lock releases it. An
            // exception in this block is caught and ignored, and the method goes on to the next
            // checks.
            try
            {
                lock (Global.My_Lock_EC)
                {
                    if (Global.EC_Server_Usable == false)
                    {
                        string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                        string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.DiskOpt_Illegal_DiskOperate);
                        this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                        Helper.LogHelper.Instance.Log(("EC service is NOT available"), TS.Common.LogLevel.Error);
                        Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsDownload");
                        return;
                    }
                }
            }
            catch (Exception e)
            {
            }

            try
            {
                // The OS checks apply only when the product string equals the TyLDO member's name;
                // any other product goes straight to navigation.
                if (Global.supportRequest.product == TSEmbeddedPurchase.UserProductId.TyLDO.ToString())
                {
                    // HasWindows11_instl_rqmt_ext_file picks one of two rules, and both are
                    // skipped when Selected_Local_Disk_die is null. When the flag is false, the
                    // operation is refused if the disk has no OS and its OEM differs from
                    // Global.Local_Oem.
                    if (TSGlobal.Selected_Local_Disk_die != null
                        && TSGlobal.HasWindows11_instl_rqmt_ext_file == false)
                    {
                        if ((TSGlobal.Selected_Local_Disk_die.HasOSOnPartition == false)
                            && (TSGlobal.Selected_Local_Disk_die.OEM != Global.Local_Oem))
                        {
                            string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                            string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_WinDown_Frist_Win_Bugou);
                            this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                            Helper.LogHelper.Instance.Info("Os_Oper_Exe_Frist_Self_Txt end");
                            return;
                        }
                    }

                    if (TSGlobal.Selected_Local_Disk_die != null
                        && TSGlobal.HasWindows11_instl_rqmt_ext_file == true)
                    {
                        // When the flag is true, the operation is refused only if some partition
                        // reports Windows 10, none reports Windows 11, and the OEM differs.
                        // Example: partitions "Windows 10 Pro" and "" with a foreign OEM are
                        // refused; adding a "Windows 11 Home" partition lets the operation
                        // through.
                        bool hasWin10Os = false;
                        bool hasWin11Os = false;
                        for (int i = 0; i < TSGlobal.Selected_Local_Disk_die.PartitionsList.Count; i++)
                        {
                            // string.Contains(string) is an ordinal, case-sensitive match, so
                            // "windows 10" would not set the flag.
                            if (TSGlobal.Selected_Local_Disk_die.PartitionsList[i].WindowsVersionInfo.Contains("Windows 10"))
                            {
                                hasWin10Os = true;
                            }

                            if (TSGlobal.Selected_Local_Disk_die.PartitionsList[i].WindowsVersionInfo.Contains("Windows 11"))
                            {
                                hasWin11Os = true;
                            }
                        }
                        if (hasWin10Os == true
                            && hasWin11Os == false
                            && (TSGlobal.Selected_Local_Disk_die.OEM != Global.Local_Oem))
                        {
                            string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                            string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_WinDown_Frist_Win_Bugou);
                            this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                            Helper.LogHelper.Instance.Info("Os_Oper_Exe_Frist_Self_Txt end");
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike the EC block, an exception in these checks ends the method here, with no
                // dialog and no navigation. That includes an exception raised by a null
                // WindowsVersionInfo.
                return;
            }

            this.WinOperateType = WindowsOperateFucType.windows_dowload;
            Global.BackToMain_PageContentType = PageContentType.windows_operate_menu;

            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsDownload");
        }

        /// <summary>
        /// Runs the same checks as GotoWindowsDownload, in the same order and with the same
        /// messages; only the WinOperateType value and the log text differ. A change to one
        /// method's checks must be copied to the other to keep the two operations in step.
        /// </summary>
        public void GotoWindowsInstall()
        {
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM begin GotoWindowsInstall");

            if (TSGlobal.IsOriDiskHasEFIPartition == false)
            {
                string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_Missing_EFI_Txt);
                this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsDownload");
                return;
            }

            try
            {
                lock (Global.My_Lock_EC)
                {
                    if (Global.EC_Server_Usable == false)
                    {
                        string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                        string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.DiskOpt_Illegal_DiskOperate);
                        this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                        Helper.LogHelper.Instance.Log(("EC service is NOT available"), TS.Common.LogLevel.Error);
                        Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsInstall");

                        return;
                    }
                }
            }
            catch (Exception e)
            {
            }

            try
            {
                if (Global.supportRequest.product == TSEmbeddedPurchase.UserProductId.TyLDO.ToString())
                {
                    if (TSGlobal.Selected_Local_Disk_die != null
                        && TSGlobal.HasWindows11_instl_rqmt_ext_file == false)
                    {
                        if ((TSGlobal.Selected_Local_Disk_die.HasOSOnPartition == false)
                            && (TSGlobal.Selected_Local_Disk_die.OEM != Global.Local_Oem))
                        {
                            string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                            string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_WinDown_Frist_Win_Bugou);
                            this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                            Helper.LogHelper.Instance.Info("Os_Oper_Exe_Frist_Self_Txt end");
                            return;
                        }
                    }
                    if (TSGlobal.Selected_Local_Disk_die != null
                        && TSGlobal.HasWindows11_instl_rqmt_ext_file == true)
                    {
                        bool hasWin10Os = false;
                        bool hasWin11Os = false;
                        for(int i=0;i< TSGlobal.Selected_Local_Disk_die.PartitionsList.Count;i++)
                        {
                            if(TSGlobal.Selected_Local_Disk_die.PartitionsList[i].WindowsVersionInfo.Contains("Windows 10"))
                            {
                                hasWin10Os = true;
                            }

                            if (TSGlobal.Selected_Local_Disk_die.PartitionsList[i].WindowsVersionInfo.Contains("Windows 11"))
                            {
                                hasWin11Os = true;
                            }
                        }
                        if(hasWin10Os == true 
                            && hasWin11Os == false
                            && (TSGlobal.Selected_Local_Disk_die.OEM != Global.Local_Oem))
                        {
                            string cancelTitle = TsLanguageManager.LanguageResources.ErrCommon_Title;
                            string cancelTextBlockInfo = string.Format(TsLanguageManager.LanguageResources.Os_Oper_WinDown_Frist_Win_Bugou);
                            this.ShowMessage(MsgType.Error, cancelTitle, cancelTextBlockInfo);
                            Helper.LogHelper.Instance.Info("Os_Oper_Exe_Frist_Self_Txt end");
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                return;
            }

            // Stores windows_install. The setter sends both download and install to the same
            // install page.
            this.WinOperateType = WindowsOperateFucType.windows_install;
            Global.BackToMain_PageContentType = PageContentType.windows_operate_menu;

            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM end GotoWindowsInstall");
        }

        /// <summary>
        /// Does the same reset as OnBackToMain but can be called from outside. Neither method
        /// touches Global.BackToMain_PageContentType, so it keeps the last value stored.
        /// </summary>
        public void BackToOperateMenu()
        {
            Helper.LogHelper.Instance.Info("WindowsOperateMenuPageVM BackToOperateMenu");
            this.WinOperateType = WindowsOperateFucType.is_null;
        }

        /// <summary>
        /// Tells the user why the operation can't start, in the program's message dialog.
        /// </summary>
        private void ShowMessage(MsgType type, string title, string text)
        {
            // The dialog offers only an OK button, so the user can't override a refusal. Every
            // caller returns right after this call.
            Common.MessageBox.Show(text, title, System.Windows.MessageBoxButton.OK, type);
        }
    }
}
