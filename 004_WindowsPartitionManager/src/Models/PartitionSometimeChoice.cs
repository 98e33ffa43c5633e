namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the user chose for the selected partition on a task page.
    /// </summary>
    public enum PartitionSometimeChoice
    {
        CurrentChoiceNone,
        CurrentChoiceKeep,
        CurrentChoiceFormat
    }
}
