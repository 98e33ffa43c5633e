using System.Collections.Generic;
using System.Windows;

namespace WindowsPartitionManager.Dialogs
{
    /// <summary>
    /// The message windows open at the moment, shared by the dialogs under one lock.
    /// </summary>
    public static class DialogRegistry
    {
        public static readonly object SyncRoot = new object();

        public static readonly List<Window> OpenWindows = new List<Window>();
    }
}
