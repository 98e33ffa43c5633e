/*
 * Helpers build a Notification from a title and message, then pass it to NotificationManager,
 * which adds it to the shared list on the UI thread. The three methods differ only in the
 * NotificationType they set. manualClose defaults to false, so a caller that omits it gets
 * RequiresManualClose set to false.
 */
using System;
using System.Windows;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Managers
{
    public static class NotificationService
    {
        // 显示成功通知
        public static void ShowSuccess(string title, string message, bool manualClose = false)
        {
            // Notification properties not set here keep whatever defaults the model gives them.
            var notification = new Notification
            {
                Title = title,
                Message = message,
                Type = NotificationType.Success,
                RequiresManualClose = manualClose
            };

            NotificationManager.AddNotification(notification);
        }

        // 显示错误通知
        public static void ShowError(string title, string message, bool manualClose = false)
        {
            var notification = new Notification
            {
                Title = title,
                Message = message,
                Type = NotificationType.Error,
                RequiresManualClose = manualClose
            };

            // As with the other helpers, nothing is shown if no WPF Application is running.
            NotificationManager.AddNotification(notification);
        }

        // 显示信息通知
        public static void ShowInfo(string title, string message, bool manualClose = false)
        {
            var notification = new Notification
            {
                Title = title,
                Message = message,
                Type = NotificationType.Info,
                RequiresManualClose = manualClose
            };

            NotificationManager.AddNotification(notification);
        }
    }
}
