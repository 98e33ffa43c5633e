namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// Which screen is shown: the new PE or the Windows 10 PE writing, the main page, the lost-partition
    /// recovery or its confirmation.
    /// </summary>
    public enum PageType
    {
        PEBurnISONew,
        PEBurnISOWin10,
        MainPage,
        FindOrRecoveryPartitionPage,
        ConfirmRecoveryPage
    }
}
