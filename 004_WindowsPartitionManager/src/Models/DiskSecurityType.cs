namespace WindowsPartitionManager.Models
{
    /// <summary>
    /// What stands against repairing the boot of a disk; Normal when nothing does.
    /// </summary>
    public enum DiskSecurityType
    {
        Normal,
        HasBootPeLetter,
        CurrSysDiskIsYunFile,
        HasBootPeLetterAndSourcesInstall,
        CurrSystemIsWindowsPE,
        CurrSystemIsWindowsPEAndHasSourcesInstall,
        CurrSystemIsInstallWim,
        CurrSystemIsGho,
        VolumeTypeIsFAT,
        CurSystemDiskIsGPT,
        EfiSysPartLetterExist,
        SurplusSpaceNotFat32,
        SurplusSpaceNotFat32WithYourself,
        DynamicDisk,
        HardDiskNotHasCapacity
    }
}
