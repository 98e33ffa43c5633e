/*
 * Backs the PE guide page with two commands: one shows a preview message box built from two
 * localized strings, the other returns to the main page.
 */
using System.Text;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Common;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Helper;
using WindowsPartitionManager.Controls;
using System.Windows;
using WindowsPartitionManager.Models.RepairOemPointModels;
using Newtonsoft.Json;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// PE孔洞启动包制作指引
    /// </summary>
    public class PEGuidePageVM : PageVMBase
    {
        public PEGuidePageVM()
        {
            ExecutePreview = new DelegateCommand<object>(e => PreviewOperate(e));
            ExecuteBack = new DelegateCommand(() => Back());
        }

        #region 按钮事件

        #region 操作预览
        /// <summary>
        /// 操作预览
        /// </summary>
        public DelegateCommand<object> ExecutePreview { get; }
        private void PreviewOperate(object e)
        {
            // The first text is looked up in the error-tips resources and the second in the main
            // resources, so the wording comes from the language files, not from this class.
            AppData.MainWindow.OperatePreviewMessageBox.Show(LanguageHandler.GetString(LanguageResType.ErrorTips, @"f84b3a27-5c29-4239-872d-f0c4d3e40494"), LanguageHandler.GetString(LanguageResType.Main, @"17c3753e-c23e-437d-ba38-d3bb58ca7dc0"));
        }

        #endregion

        #region 返回按钮,恢复主页面
        public DelegateCommand ExecuteBack { get; }
        private void Back()
        {
            // The page has no fields, so nothing here needs resetting before the main page is
            // shown.
            AppData.ShowMainPage();
        }
        #endregion

        #endregion
    }
}
