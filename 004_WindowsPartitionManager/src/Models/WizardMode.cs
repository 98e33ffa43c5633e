namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the program was started for.
    /// </summary>
    public enum WizardMode
    {
        Normal,
        BackupRestore
    }
}
