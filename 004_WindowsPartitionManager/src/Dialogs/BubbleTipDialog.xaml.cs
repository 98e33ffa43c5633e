/*
 * Shows a message in a tip window for a short time: the text is set at once, the window appears
 * 300 ms later and hides after delaytime ms.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// BubbleTipDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BubbleTipDialog : Window
    {
        public BubbleTipDialog()
        {
            InitializeComponent();
        }
        public void ShowTxt(string msg, int delaytime=3000)
        {
            msg_txt.Text = msg;
            // Not awaited, so ShowTxt returns at once; hiding instead of closing lets the window
            // be reused.
            _ = MsgTip(msg, delaytime);
        }

        async Task MsgTip(string msg,int delaytime=3000)
        {
            await Task.Delay(300);
            this.Show();
            await Task.Delay(delaytime);
            this.Hide();
        }
    }
}
