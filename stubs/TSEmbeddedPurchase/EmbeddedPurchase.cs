// Stand-in for the outside purchase library TS.TSEmbeddedPurchase: no store is reachable here, so a
// purchase is refused (logged only) and no code entry is offered.
using System.Diagnostics;
using System.Windows;

namespace TS.TSEmbeddedPurchase
{
    public static class EmbeddedPurchase
    {
        public const string ModelCode_ProUpdate = "ProUpdate";
        public const string MD_ProRemove = "ProRemove";
        public const string MD_TurboUSBUpdate = "TurboUSBUpdate";
        public const string MD_ProCopyManage = "ProCopyManage";

        public static void BuyPro(string modelCode)
        {
            Trace.WriteLine("Purchase refused, no store: " + modelCode);
        }
    }

    public class FeedOpManager
    {
        private static readonly FeedOpManager instance = new FeedOpManager();

        public static FeedOpManager GetInstance()
        {
            return instance;
        }

        public void ShowAuthInputDialog(Window owner)
        {
        }
    }
}
