/*
 * Shows a timed guide with two panels, one for cleaning and one for expanding a partition, which
 * alternate every 5 seconds on a DispatcherTimer. The root fades in over 0.5 s, stays for about 10
 * s, then fades out over 1 s and closes itself. A mouse press on the root closes it at once. The
 * timer and the mouse wheel share tickCount, so both advance the same rotation. Each tab button
 * posts a TipsMessage and then the source DiskInfo on the MvvmLight default Messenger, and
 * CloseGuide then stops the timer and closes the window.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Dialogs
{
    public partial class WinCleanExpandPartGuide : Window
    {
        private readonly DispatcherTimer _tabTimer = new DispatcherTimer();
        /// <summary>
        /// An even value shows the clean panel and an odd value shows the expand panel. Both the
        /// timer and the wheel handler read and increment it.
        /// </summary>
        private int tickCount = 0;
        /// <summary>
        /// True from the start of the fade-in until the fade-out begins. While it is true, wheel
        /// input is ignored.
        /// </summary>
        private bool isPlaying = false;
        private DiskInfo _sourceDisk;

        public WinCleanExpandPartGuide(DiskInfo source_disk, double win_width, double win_height)
        {
            this.Width = win_width;
            this.Height = win_height;

            InitializeComponent();
            this._sourceDisk = source_disk;

            StartTabTimer();
            PlayGuideAnimation();
        }

        // --- Grid单击事件：统一关闭 ---
        private void GuideRoot_MouseDown(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        // --- 定时器Tick：标签轮播 ---
        private void TabTimer_Tick(object sender, EventArgs e)
        {
            // 按顺序轮播两个标签
            SwitchTab(tickCount % 2);
            // Example: the first tick, after 5 s, sees 0 and shows the clean panel, then moves the
            // counter to 1. The next tick sees 1 and shows the expand panel.
            tickCount++;
        }

        // --- 鼠标滚轮：切换标签 ---
        private void GuideRoot_MouseWheel(object sender, MouseEventArgs e)
        {
            if (isPlaying)
                return;
            // The wheel is acted on only after the 10 s hold ends, because isPlaying stays true
            // until then.
            SwitchTab((tickCount + 1) % 2);
            tickCount++;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SwitchTab(int index)
        {
            // The index always comes from a value modulo 2, so the two cases cover every input.
            switch (index)
            {
                case 0:
                    WindowsCleanPanel.Visibility = Visibility.Visible;
                    ExpandPartitionPanel.Visibility = Visibility.Hidden;
                    break;
                case 1:
                    WindowsCleanPanel.Visibility = Visibility.Hidden;
                    ExpandPartitionPanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        // --- 动画：图片淡入 → 显示10s → 淡出关闭 ---
        private void PlayGuideAnimation()
        {
            this.isPlaying = true;
            DoubleAnimation fadeIn = new DoubleAnimation(0,1, new Duration(TimeSpan.FromSeconds(0.5)));
            fadeIn.Completed += delegate
            {
                // The 10 s wait runs on a separate thread so the UI thread stays responsive during
                // the hold.
                Thread thread = new Thread(() =>
                {
                    Thread.Sleep(10000);
                    // The animation and isPlaying must be touched on the UI thread, so the worker
                    // hands this step back to the dispatcher.
                    this.Dispatcher.Invoke(() =>
                    {
                        DoubleAnimation fadeOut = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(1)));
                        fadeOut.Completed += (s, e) => this.Close();
                        this.GuideRoot.BeginAnimation(OpacityProperty, fadeOut);
                        this.isPlaying = false;
                    });
                });
                // As a background thread it does not keep the process alive if the application
                // exits during the wait.
                thread.IsBackground = true;
                thread.Start();
            };
            // The Completed handler is attached before the animation starts, so the
            // hold-and-fade-out chain runs once the fade-in finishes.
            GuideRoot.BeginAnimation(OpacityProperty, fadeIn);
        }

        /// <summary>
        /// Stops the tab rotation and closes the guide.
        /// </summary>
        private void CloseGuide()
        {
            // Stopping the timer ends the tab rotation before the window goes away.
            _tabTimer.Stop();
            this.Close();
        }

        // --- 定时器启动 ---
        private void StartTabTimer()
        {
            _tabTimer.Interval = TimeSpan.FromSeconds(5);
            _tabTimer.Tick += TabTimer_Tick;
            _tabTimer.Start();
        }

        // --- 清理按钮：触发自动清理 ---
        private void WindowsCleanTabButton_Click(object sender, RoutedEventArgs e)
        {
            // MvvmLight sends these synchronously in this order, so any recipients see the flags
            // before they receive the disk.
            Messenger.Default.Send<TipsMessage>(new TipsMessage { AutoClean = true });
            Messenger.Default.Send<DiskInfo>(this._sourceDisk);
            this.CloseGuide();
        }

        // --- 扩展分区按钮：触发自动清理并扩展分区 ---
        private void ExpandPartitionTabButton_Click(object sender, RoutedEventArgs e)
        {
            // Sets ExpPart as well, which is the only difference from the clean button's message.
            Messenger.Default.Send<TipsMessage>(new TipsMessage { AutoClean = true, ExpPart = true });
            Messenger.Default.Send<DiskInfo>(this._sourceDisk);
            this.CloseGuide();
        }
    }
}
