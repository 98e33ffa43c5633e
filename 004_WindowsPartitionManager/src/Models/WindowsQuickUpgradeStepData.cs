/*
 * Tracks one quick-upgrade step: its type, progress value, status text and flags for quick-upgrade
 * mode and near-completion display. Failure text comes from a stored delegate, so it can be
 * rebuilt later by calling RefreshFailureText.
 */
using System;
using System.Windows;
using TS.Language;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    public class WindowsQuickUpgradeStepData : BindBase
    {
        public WindowsQuickUpgradeStepData()
        {
        }

        #region 变量定义

        private WindowsQuickUpgradeStepType installProcessType;

        public double _processProgressValue = 0;

        private bool isQuickUpgrade = false;

        private string statusText;

        private Func<string> failureTextCreator;

        private bool showNearCompletion = false;

        #endregion 变量定义

        #region 公共属性

        public WindowsQuickUpgradeStepType InstallProcessType
        {
            get { return installProcessType; }
            set { installProcessType = value; }
        }

        public bool IsQuickUpgrade { get => isQuickUpgrade; set => isQuickUpgrade = value; }

        public string StatusText { get => statusText; set => statusText = value; }

        /// <summary>
        /// Stores the creator and applies it at once. Each later RefreshFailureText call reruns the
        /// same delegate to produce fresh text.
        /// </summary>
        public void SetFailureText(Func<string> createText)
        {
            failureTextCreator = createText;
            RefreshFailureText();
        }

        public void RefreshFailureText()
        {
            // If no creator has been set, StatusText keeps whatever was last assigned.
            if (failureTextCreator != null)
            {
                var s = failureTextCreator();
                // The text is built on the calling thread. It is then assigned through the
                // application dispatcher with Invoke, which blocks until the UI thread has run the
                // assignment.
                App.Current.Dispatcher.Invoke(() =>
                {
                    StatusText = s;
                });
            }
        }

        public bool ShowNearCompletion { get => showNearCompletion; set => showNearCompletion = value; }

        public double ProcessProgressValue
        {
            get => _processProgressValue;
            set
            {
                _processProgressValue = value;
            }
        }

        #endregion 公共属性
    }
}
