namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// One partition of a clone as a confirmation lists it: its name, size text and numbers.
    /// </summary>
    public class MacInof
    {
        public string MacName { get; set; }

        public string LenName { get; set; }

        public string SerialNumber { get; set; }
    }
}
