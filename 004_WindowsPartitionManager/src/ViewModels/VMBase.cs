/*
 * Root of the view models: it gives each one a logger named after its runtime type and a Language
 * lookup that picks text resources by UI culture.
 */
#pragma warning disable 1591
using TS.MvvmLight;
using WindowsPartitionManager.Helper;
using NLog;
using System.Globalization;
using System.Timers;

namespace WindowsPartitionManager.ViewModels
{
    public abstract class VMBase : ViewModelBase
    {
        protected ILogger _logger;

        public LanguageHelper Language
        {
            get
            {
                // Tries the current UI language first, e.g. "vmLanguage.de" for German. It then
                // falls back to "vmLanguage.en", then "vmLanguage", and finally
                // LanguageHelper.Instance. The lookup runs on every access; nothing is cached.
                var language =
                    ResourceManager.GetObject("vmLanguage." + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                        CultureInfo.CurrentUICulture) as
                    LanguageHelper;
                if (language == null)
                {
                    language =
                        ResourceManager.GetObject("vmLanguage.en", CultureInfo.CurrentUICulture) as
                        LanguageHelper;
                    if (language == null)
                    {
                        language = ResourceManager.GetObject("vmLanguage") as LanguageHelper;
                    }
                }
                return language ?? LanguageHelper.Instance;
            }
        }

        public Timer _timerShowToast;

        protected VMBase()
        {
            // GetType() gives the concrete subclass, so a BackupPageVMBase logs under
            // WindowsPartitionManager.ViewModels.BackupPageVMBase.
            _logger = LogManager.GetLogger(GetType().FullName);
        }
    }
}
#pragma warning restore 1591
