using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using TS.Language;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The buttons of a notice that a notice can show or hide.
    /// </summary>
    public enum NoticeTWButtonAction
    {
        LeftBtnVis,
        RightBtnVis
    }

    public enum NoticeFormat
    {
        CheckBox
    }

    /// <summary>
    /// A notice asking yes or no: the text key, what each answer does, the answer a closed notice
    /// gives, the delay before it shows and its buttons.
    /// </summary>
    public class NoticeCommand
    {
        public string Key { get; set; }

        public Action<BaseLibCommunicationInfo<string>> Yes { get; set; }

        public Action<BaseLibCommunicationInfo<string>> No { get; set; }

        public bool DefaultYes { get; set; }

        public TimeSpan Delay { get; set; }

        public Dictionary<NoticeTWButtonAction, Visibility> Buttons { get; set; }
    }

    public class SWNoticeResult
    {
        public Dictionary<NoticeTWButtonAction, Visibility> DirectPline { get; } = new Dictionary<NoticeTWButtonAction, Visibility>
        {
            [NoticeTWButtonAction.LeftBtnVis] = Visibility.Visible,
            [NoticeTWButtonAction.RightBtnVis] = Visibility.Visible
        };

        public NoticeCommand CopyCommandBuilder(string key, Action<BaseLibCommunicationInfo<string>> yes, Action<BaseLibCommunicationInfo<string>> no, bool defaultYes, TimeSpan delay)
        {
            return new NoticeCommand { Key = key, Yes = yes, No = no, DefaultYes = defaultYes, Delay = delay, Buttons = new Dictionary<NoticeTWButtonAction, Visibility>(DirectPline) };
        }
    }

    /// <summary>
    /// A notice in the order it is shown; a cancellable one can be closed without an answer.
    /// </summary>
    public class NoticeFlow
    {
        public NoticeCommand Command { get; set; }

        public bool CanCancel { get; set; }
    }

    public class NoticeFlowFactory
    {
        private readonly bool canCancel;

        public NoticeFlowFactory(bool canCancel)
        {
            this.canCancel = canCancel;
        }

        public NoticeFlow Play(NoticeCommand next)
        {
            return new NoticeFlow { Command = next, CanCancel = canCancel };
        }
    }

    public static class NoticeUiFlowFactory
    {
        public static NoticeFlowFactory YesOrNoCancelFactory { get; } = new NoticeFlowFactory(true);
    }

    /// <summary>
    /// Shows the notices of a page one after the other.
    /// </summary>
    public class NoticePageQueue
    {
        private Task last = Task.CompletedTask;

        /// <summary>
        /// Shows the notice after its delay: OK answers yes; Cancel, or closing it, gives the
        /// notice's default answer.
        /// </summary>
        public void Play(NoticeFlow flow)
        {
            NoticeCommand command = flow.Command;
            last = last.ContinueWith(_ => Task.Delay(command.Delay).Wait()).ContinueWith(_ =>
            {
                bool yes = AppMessageBox.Instance.ShowMsgBox(LanguageInfo.tid_top_tip, LanguageManager.Instance.GetString(command.Key), MsgType.Confirm) || command.DefaultYes;
                (yes ? command.Yes : command.No)?.Invoke(new BaseLibCommunicationInfo<string> { Data = command.Key });
            });
        }
    }

    /// <summary>
    /// The settings a notice shows, by group and name.
    /// </summary>
    public class NoticeSettings
    {
        public NoticeFormat Format { get; set; }

        public NoticeSettingTable Ctrl_Cfg { get; } = new NoticeSettingTable();
    }

    public class NoticeSettingTable
    {
        private readonly Dictionary<(string, string), object> values = new Dictionary<(string, string), object>();

        public object this[string group, string name]
        {
            get { return values.TryGetValue((group, name), out object value) ? value : null; }
            set { values[(group, name)] = value; }
        }
    }

    public static class MsgBoxAuxiliary
    {
        /// <summary>
        /// Shows the question and waits for the answer: OK, or Cancel for any other.
        /// </summary>
        public static System.Windows.Forms.DialogResult InvokeWaitingShow(Window owner, string text, string caption, MessageBoxButton buttons)
        {
            bool ok = AppMessageBox.Instance.ShowMsgBox(caption, text, buttons == MessageBoxButton.OK ? MsgType.MT_WARN_OK : MsgType.Confirm);
            return ok ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
        }
    }
}
