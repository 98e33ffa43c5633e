using System;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Update
{
    /// <summary>
    /// A button of a tip window that runs its action when clicked.
    /// </summary>
    public class UpdateButton : Button
    {
        public UpdateButton(Action action)
        {
            Content = "OK";
            MinWidth = 80;
            Margin = new Thickness(8);
            Click += (s, e) => action();
        }
    }
}
