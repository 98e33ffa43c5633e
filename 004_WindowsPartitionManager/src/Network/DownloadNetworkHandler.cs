/*
 * Declares a sealed handler that keeps a lock object, a MultiDownloadClient and an integer state,
 * with Enable and Restore methods.
 */
using TS.Downloader;

namespace WindowsPartitionManager.Network
{
    internal sealed class DownloadNetworkHandler
    {
        readonly object syncRoot;
        MultiDownloadClient client;
        int state;

        public void Enable(MultiDownloadClient client)
        {
        }

        public void Restore()
        {
        }
    }
}
