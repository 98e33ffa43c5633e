using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using WindowsPartitionManager.Models;
using WindowsPartitionManager.ViewModels;

namespace WindowsPartitionManager.Views
{
    /// <summary>
    /// The view of the clone pages: the source and target disks with their partitions, the clone's
    /// progress, and the page's commands that take no value. A choice goes to the page's command
    /// that takes it (the selection change, the disk or the partition), if the page has that
    /// command.
    /// </summary>
    public partial class CloneDiskView : UserControl
    {
        /// <summary>
        /// Set while a choice is handed to the page, so the lists it redraws meanwhile are not taken
        /// for new choices.
        /// </summary>
        private bool handing;

        public CloneDiskView()
        {
            InitializeComponent();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            title.Text = DataContext?.GetType().Name;
            // A command that takes a value (a disk, a partition, a row) is run by the lists' choice.
            commands.ItemsSource = PageView.CommandsOf(DataContext)?.Where(c => c.Value != null && !c.Value.GetType().IsGenericType).ToList();
            // A view kept for the next screen of the same template is not loaded again: the screen
            // it showed is unloaded and the new one loaded here.
            if (IsLoaded)
            {
                OnUnloaded(sender, null);
                OnLoaded(sender, null);
            }
        }

        /// <summary>
        /// The view model the view was loaded with: a view made from a template has lost its
        /// DataContext by the time it is unloaded.
        /// </summary>
        private PageVMBase loaded;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Hand(() => (loaded = DataContext as PageVMBase)?.ExecutePageLoaded.Execute());
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            loaded?.ExecutePageUnLoaded.Execute();
        }

        private void OnSourceDiskChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!handing && sources.SelectedItem is DiskInfo disk)
            {
                Hand(() =>
                {
                    Run("ExcuteSourcePartSelected", e);
                    Run("ExecuteSelectSource", disk);
                });
            }
        }

        private void OnTargetDiskChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!handing && targets.SelectedItem is DiskInfo)
            {
                Hand(() => Run("ExcuteTargetSelected", e));
            }
        }

        private void OnSourcePartitionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!handing && sourcePartitions.SelectedItem is PartitionInfo partition)
            {
                Hand(() => Run("ExecuteSelectSourcePartition", partition));
            }
        }

        private void OnTargetPartitionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!handing && targetPartitions.SelectedItem is PartitionInfo partition)
            {
                Hand(() =>
                {
                    Run("ExecuteSelectTargetPartition", partition);
                    Run("ExecuteExceptPartitionSelected", partition);
                });
            }
        }

        /// <summary>
        /// Runs the page's command of the name with the parameter, when the page has it.
        /// </summary>
        private void Run(string command, object parameter)
        {
            var run = DataContext?.GetType().GetProperty(command)?.GetValue(DataContext) as ICommand;
            if (run != null && run.CanExecute(parameter))
            {
                run.Execute(parameter);
            }
        }

        /// <summary>
        /// Shows the disk the page has chosen under the property's name in the list, when the page
        /// has that property.
        /// </summary>
        private void Select(ListBox list, string chosen)
        {
            PropertyInfo property = DataContext?.GetType().GetProperty(chosen);
            if (property != null)
            {
                list.SelectedItem = property.GetValue(DataContext);
            }
        }

        /// <summary>
        /// Hands the choice to the page, then shows its disk lists and the disks it chose again
        /// (the pages replace them without telling).
        /// </summary>
        private void Hand(System.Action choice)
        {
            handing = true;
            try
            {
                choice();
                BindingOperations.GetBindingExpression(sources, ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                BindingOperations.GetBindingExpression(targets, ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                Select(sources, "SourceDiskInfo");
                Select(targets, "TargetDiskInfo");
            }
            finally
            {
                handing = false;
            }
        }
    }
}
