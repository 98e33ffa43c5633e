/*
 * Defines a notification item with a title, a message, a type, a manual close flag, an active flag
 * and a close command, plus a minimal ICommand that wraps an Action. The constructor builds the
 * close command once by wrapping the private Close method in a RelayCommand, and CloseCommand then
 * hands out that same instance. OnPropertyChanged raises PropertyChanged and uses the calling
 * member's name when no name is passed.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace WindowsPartitionManager.Models
{
    public class Notification : INotifyPropertyChanged
    {
        // 属性变更通知事件
        public event PropertyChangedEventHandler PropertyChanged;

        private string title;
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get => title; set => title = value; }

        private string message;

        /// <summary>
        /// 信息
        /// </summary>
        public string Message { get => message; set => message = value; }

        private NotificationType type;
        /// <summary>
        /// 类型
        /// </summary>
        public NotificationType Type { get => type; set => type = value; }

        private bool requiresManualClose;
        /// <summary>
        /// 是否需要手动关闭
        /// </summary>
        public bool RequiresManualClose { get => requiresManualClose; set => requiresManualClose = value; }

        private bool isActive;
        public bool IsActive { get => isActive; set => isActive = value; }

        // 关闭命令
        private readonly ICommand _closeCommand;
        public ICommand CloseCommand => _closeCommand;

        public Notification()
        {
            // 初始化关闭命令
            _closeCommand = new RelayCommand(Close);
        }

        /// <summary>
        /// 触发属性变更通知事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising the event when no handler is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Close()
        {
        }
    }
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter) => true;

        /// <summary>
        /// Ignores the parameter and runs the stored action; a null action passed to the
        /// constructor surfaces only here, as a NullReferenceException.
        /// </summary>
        public void Execute(object parameter) => _execute();
    }
}
