/*
 * Browser names and the kinds of browsing data to clean share one enum; Chrome is 0.
 */
namespace WindowsPartitionManager.Models.WinowsCleanModels
{
    public enum BrowserItemType
    {
        Chrome,
        Edge,
        IE,
        Opera,
        Firefox,
        Brave,
        InternetCache,
        History,
        SessionHistory,
        SearchHistory,
        Cookies,
        FormData,
    }
}
