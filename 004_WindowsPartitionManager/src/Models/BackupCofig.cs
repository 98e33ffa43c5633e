namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The configuration file of a backup folder.
    /// </summary>
    public class BackupCofigDataBase
    {
    }

    /// <summary>
    /// The configuration of a system backup: the folder, inside the backup folder, that holds the
    /// system image.
    /// </summary>
    public class BackupCofig : BackupCofigDataBase
    {
        public string SaveDir { get; set; }
    }
}
