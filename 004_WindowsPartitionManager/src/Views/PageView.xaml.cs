using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The plain view of a screen: its name and a button for each command of its view model. A page
    /// view model is told when the view is loaded and unloaded.
    /// </summary>
    public partial class PageView : UserControl
    {
        public PageView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            title.Text = DataContext?.GetType().Name;
            commands.ItemsSource = CommandsOf(DataContext);
            // A view kept for the next screen of the same template is not loaded again: the screen
            // it showed is unloaded and the new one loaded here.
            if (IsLoaded)
            {
                OnUnloaded(sender, null);
                OnLoaded(sender, null);
            }
        }

        /// <summary>
        /// The view model's commands by name, without the load and unload commands the view fires.
        /// </summary>
        internal static List<KeyValuePair<string, ICommand>> CommandsOf(object viewModel)
        {
            return viewModel?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0
                    && p.Name != nameof(PageVMBase.ExecutePageLoaded) && p.Name != nameof(PageVMBase.ExecutePageUnLoaded))
                .Select(p => new KeyValuePair<string, ICommand>(p.Name, (ICommand)p.GetValue(viewModel)))
                .ToList();
        }

        /// <summary>
        /// The view model the view was loaded with: a view made from a template has lost its
        /// DataContext by the time it is unloaded.
        /// </summary>
        private PageVMBase loaded;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (loaded = DataContext as PageVMBase)?.ExecutePageLoaded.Execute();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            loaded?.ExecutePageUnLoaded.Execute();
        }
    }
}
