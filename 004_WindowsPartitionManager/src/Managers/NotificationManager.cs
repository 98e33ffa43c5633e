/*
 * Keeps one process-wide observable list of notifications that a view can bind to. Every add and
 * remove is sent through the WPF application dispatcher, so the list is only changed on the UI
 * thread.
 */
using System.Collections.ObjectModel;
using WindowsPartitionManager.Models;
using System.Windows;

namespace WindowsPartitionManager.Managers
{
    public static class NotificationManager
    {
        private static readonly ObservableCollection<Notification> _notifications;
        public static ObservableCollection<Notification> Notifications => _notifications;

        static NotificationManager()
        {
            _notifications = new ObservableCollection<Notification>();
        }

        public static void AddNotification(Notification notification)
        {
            // 在UI线程上添加通知
            if (Application.Current != null)
            {
                // Invoke blocks the caller until the add has run. When Application.Current is
                // null, the notification is never added.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _notifications.Add(notification);
                });
            }
        }

        public static void RemoveNotification(Notification notification)
        {
            // 在UI线程上移除通知
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Removing a notification that is not in the list leaves the list unchanged.
                    _notifications.Remove(notification);
                });
            }
        }
    }
}
