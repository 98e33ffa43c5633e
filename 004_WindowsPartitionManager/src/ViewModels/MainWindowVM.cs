using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using TS.MvvmLight.Command;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.Models.WinowsCleanModels;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The main window's view model and the one place where screens switch: the current screen is
    /// one of ViewModelLocator's screens, or none for the home view.
    /// </summary>
    public class MainWindowVM : VMBase
    {
        private object _currentPage;

        public MainWindowVM()
        {
            ExecuteNavigate = new DelegateCommand<string>(Navigate);
            ExecuteGoHome = new DelegateCommand(GoHome);
            Instance = this;
        }

        /// <summary>
        /// The main window's view model last made.
        /// </summary>
        public static MainWindowVM Instance { get; private set; }

        /// <summary>
        /// The disks the main window lists.
        /// </summary>
        public ObservableCollection<DiskInfo> DiskCollection { get; } = new ObservableCollection<DiskInfo>();

        /// <summary>
        /// The browser junk rows of the cleanup summary, one per kind of browser data.
        /// </summary>
        public GCBrowserCarbageInfo BrowserCarbageCleanInfo { get; } = new GCBrowserCarbageInfo { BrowserCarbageTypeItemInfos = new List<BrowserCarbageTypeItemInfo>() };

        public DelegateCommand<string> ExecuteNavigate { get; }

        public DelegateCommand ExecuteGoHome { get; }

        /// <summary>
        /// The screen shown beside the home view; null shows the home view alone. A head line goes
        /// with the screen that set it.
        /// </summary>
        public object CurrentPage
        {
            get => _currentPage;
            set
            {
                if (SetProperty(ref _currentPage, value))
                {
                    CurrentMainHead = null;
                }
            }
        }

        /// <summary>
        /// The names of the locator's screens, in its order; the Last* getters and Main are not screens.
        /// </summary>
        public IEnumerable<string> Screens
        {
            get
            {
                object locator = Locator;
                if (locator == null)
                {
                    return Enumerable.Empty<string>();
                }
                return locator.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(e => e.Name != "Main" && !e.Name.StartsWith("Last") && e.PropertyType.IsSubclassOf(typeof(VMBase)))
                    .Select(e => e.Name)
                    .ToList();
            }
        }

        private static object Locator => Application.Current?.TryFindResource("Locator");

        /// <summary>
        /// Shows the screen that the locator hands out under this name; an unknown name changes nothing.
        /// </summary>
        public void Navigate(string screen)
        {
            object locator = Locator;
            PropertyInfo property = locator?.GetType().GetProperty(screen ?? "");
            if (property != null)
            {
                CurrentPage = property.GetValue(locator);
            }
        }

        public void GoHome()
        {
            CurrentPage = null;
        }

        /// <summary>
        /// The PE images on this computer, as the PE screens last listed them.
        /// </summary>
        public ObservableCollection<ISOInfo> PEProgramInfos { get; set; } = new ObservableCollection<ISOInfo>();
        private MainHead _currentMainHead;

        /// <summary>
        /// The head line over the current screen: its title and the text of its progress.
        /// </summary>
        public MainHead CurrentMainHead
        {
            get => _currentMainHead;
            set => SetProperty(ref _currentMainHead, value);
        }
    }
}
