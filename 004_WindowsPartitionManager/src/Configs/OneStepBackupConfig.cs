namespace WindowsPartitionManager.Configs
{
    /// <summary>
    /// The settings of a one-step backup; a task and each of its backups carry one.
    /// </summary>
    public class OneStepBackupConfig
    {
    }
}
