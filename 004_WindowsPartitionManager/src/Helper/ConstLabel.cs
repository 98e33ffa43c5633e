namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The names the PE writing work passes around: the commands of its internal channel, the
    /// PE images by name, and the install location type; each is its own name.
    /// </summary>
    public static class ConstLabel
    {
        public const string SetPEConfig = nameof(SetPEConfig);
        public const string SetPEISOResult = nameof(SetPEISOResult);
        public const string DonotNeedDowmPE = nameof(DonotNeedDowmPE);
        public const string A2022oct = nameof(A2022oct);
        public const string BOOT304LANG = nameof(BOOT304LANG);
        public const string BOOT304LANG64 = nameof(BOOT304LANG64);
        public const string BOOT320LANG = nameof(BOOT320LANG);
        public const string BOOT320LANG64 = nameof(BOOT320LANG64);
        public const string BOOT520LANG = nameof(BOOT520LANG);
        public const string BOOT520LANG64 = nameof(BOOT520LANG64);
    }
}
