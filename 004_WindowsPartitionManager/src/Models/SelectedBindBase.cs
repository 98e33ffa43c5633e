using System.Runtime.Serialization;
using TS.MvvmLight;

namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Adds a selection flag plus a tri-state check that follows it; neither value is serialized,
    /// and only the selection flag raises a change notification.
    /// </summary>
    public abstract class SelectedBindBase : BindBase
    {
        bool isSelected;
        private bool? isSelectedCheck;
        [IgnoreDataMember]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                // When the two-state selection differs from a definite check value, the check
                // falls back to the indeterminate null state rather than mirroring it.
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
                if (IsSelectedCheck.HasValue && IsSelectedCheck != value)
                {
                    IsSelectedCheck = null;
                }
            }
        }

        [IgnoreDataMember]
        public bool? IsSelectedCheck
        {
            get
            {
                return isSelectedCheck;
            }

            set
            {
                // Null sets the check to indeterminate and leaves isSelected unchanged; only true
                // or false carry over to the selection.
                isSelectedCheck = value;
                if (value == true)
                {
                    isSelected = true;
                }
                else if (value == false)
                {
                    isSelected = false;
                }
            }
        }
    }
}
