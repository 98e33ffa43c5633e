/*
 * Garbage selection modes: all, default, nothing selected, or current; None is 0.
 */
namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public enum GarbageSelectedType
    {
        None,
        SelectedAll,
        SelectedDefault,
        SelectedNull,
        SelectedCurrent,
    }
}
