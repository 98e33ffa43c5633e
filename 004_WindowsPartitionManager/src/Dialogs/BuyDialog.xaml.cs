/*
 * Keeps at most one purchase window open through a static field. ShowBuyDialog creates and shows
 * it with a purchase code chosen from the caller's label. Every close path runs through OnClosed,
 * which clears the field and opens the authorization input dialog over the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using TS.TSEmbeddedPurchase;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// BuyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BuyDialog : Window
    {
        static BuyDialog mybtb=null;
        public BuyDialog()
        {
            InitializeComponent();
        }

        public static void ShowBuyDialog(string label) {
            // A second request while a window is already open is ignored, not refocused.
            if (mybtb != null) return;

            mybtb = new BuyDialog();
            // Unmatched labels leave Tag null, and buy_Click then passes an empty string.
            if (label == "TSFFUpdater2")
            {
                mybtb.buy.Tag = EmbeddedPurchase.ModelCode_ProUpdate;
            }
            else if (label == "WindowsPartitionManager")
            {
                mybtb.buy.Tag = EmbeddedPurchase.MD_ProRemove;
            }
            else if (label == "TurboUSBUpdaterV2V3")
            {
                mybtb.buy.Tag = EmbeddedPurchase.MD_TurboUSBUpdate;
            }else if (label == "CopyManage")
            {
                mybtb.buy.Tag = EmbeddedPurchase.MD_ProCopyManage;
            }
            
            mybtb.Show();
        }

        public static void CloseDialog() {
            if (mybtb != null)
            {
                mybtb.Close();
                // OnClosed, which Close runs, has already cleared the field.
                BuyDialog.mybtb = null;
            }
        }

        private void close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            mybtb = null;
            FeedOpManager.GetInstance().ShowAuthInputDialog(Application.Current.MainWindow);
        }

        private void buy_Click(object sender, MouseButtonEventArgs e)
        {
            EmbeddedPurchase.BuyPro(buy.Tag + "");
        }
    }
}
