using System.Globalization;
using System.Linq;
using System.Windows;
using TS.TSEmbeddedPurchase;

namespace WindowsPartitionManager.Dialogs
{
    public partial class AppLicenseVM
    {
        /// <summary>
        /// The prices are shown in the interface language, e.g. "French" for fr-FR.
        /// </summary>
        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            UpdatePricing(new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName);
        }

        private void BuyMonth(object e)
        {
            Buy(e);
        }

        private void BuyYear(object e)
        {
            Buy(e);
        }

        private void BuyLifetime(object e)
        {
            Buy(e);
        }

        /// <summary>
        /// The purchase goes to the store, then the licence window closes.
        /// </summary>
        private void Buy(object e)
        {
            EmbeddedPurchase.BuyPro(EmbeddedPurchase.MD_ProRemove);
            Leave(e);
        }

        private void Leave(object e)
        {
            GetWindow(e)?.Close();
        }

        private void Minimize(object e)
        {
            Window window = GetWindow(e);
            if (window != null)
                window.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The window given as the command parameter, else the one that shows this view model.
        /// </summary>
        private Window GetWindow(object e)
        {
            return e as Window ?? Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.DataContext == this);
        }
    }
}
