namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// The Windows release the program runs on, client and server lines apart.
    /// </summary>
    public enum WindowsVersion
    {
        Windows_Unknown,
        Windows_XP,
        Windows_2003,
        Windows_Vista,
        Windows_2008,
        Windows_7,
        Windows_2008R2,
        Windows_8_X,
        Windows_2012,
        Windows_8_1,
        Windows_2012R2,
        Windows_10,
        Windows_2016,
        Windows_2019,
        Windows_2022
    }
}
