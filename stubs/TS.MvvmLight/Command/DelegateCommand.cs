// Stand-in for the outside MVVM library TS.MvvmLight: commands that call their delegates.
using System;
using System.Windows.Input;

namespace TS.MvvmLight.Command
{
    /// <summary>
    /// What both commands share: the can-execute notice.
    /// </summary>
    public abstract class CommandBase
    {
        private EventHandler canExecuteChanged;

        /// <summary>
        /// Raised by RaiseCanExecuteChanged, and whenever WPF asks its commands to be checked again.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                canExecuteChanged += value;
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                canExecuteChanged -= value;
                CommandManager.RequerySuggested -= value;
            }
        }

        public void RaiseCanExecuteChanged()
        {
            canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DelegateCommand : CommandBase, ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;
        private bool isEnabled = true;

        public DelegateCommand(Action execute)
            : this(execute, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = parameter => execute();
            if (canExecute != null)
            {
                this.canExecute = parameter => canExecute();
            }
        }

        /// <summary>
        /// The delegate gets the command parameter. The optional second argument keeps a parameterless
        /// anonymous method (delegate { }) on the Action overload.
        /// </summary>
        public DelegateCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// A disabled command can't execute, whatever its predicate says.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                RaiseCanExecuteChanged();
            }
        }

        public bool CanExecute(object parameter = null)
        {
            return isEnabled && (canExecute == null || canExecute(parameter));
        }

        public void Execute(object parameter = null)
        {
            if (CanExecute(parameter))
            {
                execute(parameter);
            }
        }
    }

    public class DelegateCommand<T> : CommandBase, ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(T parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                execute(parameter);
            }
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(Cast(parameter));
        }

        void ICommand.Execute(object parameter)
        {
            Execute(Cast(parameter));
        }

        /// <summary>
        /// A null parameter gives the type's default, so a value-type command can be bound without one.
        /// </summary>
        private static T Cast(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
