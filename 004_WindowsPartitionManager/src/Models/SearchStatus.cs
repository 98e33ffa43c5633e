/*
 * Outcome of a search: still executing, succeeded or failed; Excuting is 0.
 */
namespace WindowsPartitionManager.Models
{
    public enum SearchStatus
    {
        Excuting,
        Success,
        Failed
    }
}
