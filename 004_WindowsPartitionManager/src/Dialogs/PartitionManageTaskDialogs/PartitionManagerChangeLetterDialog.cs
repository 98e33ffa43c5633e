/*
 * Window whose constructor only loads its XAML layout; its behavior lives in that markup and its
 * bindings.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs;

public partial class PartitionManagerChangeLetterDialog : Window
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public PartitionManagerChangeLetterDialog()
    {
        InitializeComponent();
    }
}
