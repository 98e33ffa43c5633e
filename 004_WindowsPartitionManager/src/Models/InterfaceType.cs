namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Bus a disk hangs on; numeric on the wire (bus_type).
    /// </summary>
    public enum InterfaceType
    {
    }
}
