namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What the data-rescue tool is started to do.
    /// </summary>
    public enum DeployCmdParmars
    {
        做系统
    }
}
