namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// How the PE restore page shows a backup: for looking at it, or while an import is prepared.
    /// </summary>
    public enum PEBackupRestorePreviewViewType
    {
        Display,
        Edit
    }
}
