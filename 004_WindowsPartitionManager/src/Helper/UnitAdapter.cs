namespace WindowsPartitionManager.Helper
{
    public static class UnitAdapter
    {
        /// <summary>
        /// The bytes of a sector, as the recovery counts them.
        /// </summary>
        public const double SectorSize = 512;
    }
}
