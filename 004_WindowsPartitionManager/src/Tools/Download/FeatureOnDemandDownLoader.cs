/*
 * Keeps static state shared by every caller: a folder path beside the entry assembly, a completion
 * source and a cancellation source. StartGen returns 0, and the other methods return without
 * reading their arguments.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;


#pragma warning disable IDE0051



namespace WindowsPartitionManager.Tools.Download

{
    class FeatureOnDemandDownLoader
    {

        /// <summary>
        /// A literal backslash joins the folder, so the result uses Windows separators and has no
        /// trailing one.
        /// </summary>
        private static string ExePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\b";


        private static TaskCompletionSource<int> impCompletionSource;
        private static CancellationTokenSource preCmdCts;

        public static int StartGen(string filePath, string fileIso, string fileName, string editionId, string architecture )
        {
            return 0;
        }

        public static void Startpre()
        {
        }

        private static async Task preasync(string filePath, string fileIso, string fileName, string editionId, string architecture, CancellationToken token)
        {
        }

        private static void TryKillGenerateExe(string name)
        {

        }

    }

}
