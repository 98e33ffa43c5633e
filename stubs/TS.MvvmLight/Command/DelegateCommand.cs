// Stand-in for the outside MVVM library TS.MvvmLight: commands that call their delegates.
using System;
using System.Windows.Input;

namespace TS.MvvmLight.Command
{
    public class DelegateCommand : ICommand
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

        public event EventHandler CanExecuteChanged;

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

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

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

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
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
