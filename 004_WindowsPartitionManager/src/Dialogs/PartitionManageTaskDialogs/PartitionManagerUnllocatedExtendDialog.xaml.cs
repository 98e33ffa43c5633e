/*
 * A WPF dialog window whose constructor only builds the window from its XAML markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;

namespace WindowsPartitionManager.Dialogs.PartitionManageTaskDialogs
{

    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class PartitionManagerUnllocatedExtendDialog : Window
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        
        public PartitionManagerUnllocatedExtendDialog()
        {
            // Loads the XAML layout and creates its named controls, so it must run before any of
            // them are used.
            this.InitializeComponent();
        }
    }
}
