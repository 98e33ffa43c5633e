/*
 * Windows operation pages. is_null and windows_install are aliases of None (0) and
 * WinInstallToDisk (3).
 */
namespace WindowsPartitionManager.Models
{
    public enum WindowsOperateFucType
    {
        None,
        WinOperateMenu,
        WinUpdateOrDownload,
        WinInstallToDisk,
        windows_update,
        windows_dowload,
        is_null = None,
        windows_install = WinInstallToDisk,
    }
}
