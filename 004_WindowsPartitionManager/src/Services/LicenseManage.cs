namespace WindowsPartitionManager.Services
{
    /// <summary>
    /// The licence of the Windows install.
    /// </summary>
    public static class LicenseManage
    {
        /// <summary>
        /// Brings the licence file up to this version; true only for a licence the maker signed.
        /// No signed licence and no key to check one ship here, so the answer is unlicensed.
        /// </summary>
        public static bool UpgradeLicenseFile()
        {
            return false;
        }
    }
}
