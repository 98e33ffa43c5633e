namespace WindowsPartitionManager.Helper
{
    public static class UpdateHelp
    {
        /// <summary>
        /// What the installer is told about the PE image: whether it is still to be downloaded.
        /// </summary>
        public static string GetPEDowning()
        {
            return InstallPEMessage.bShouldDownLoadIso ? ConstLabel.SetPEISOResult : ConstLabel.DonotNeedDowmPE;
        }
    }
}
