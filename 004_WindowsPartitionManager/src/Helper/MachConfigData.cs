namespace WindowsPartitionManager.Helper
{
    public static class MachConfigData
    {
        /// <summary>
        /// The first version of the machine service that answers the installer's PE requests.
        /// </summary>
        public const int VerDedDrive = 3;
    }
}
