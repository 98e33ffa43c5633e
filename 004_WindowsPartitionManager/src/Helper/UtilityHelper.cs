using System.IO;
using TS.MvvmLight;

namespace WindowsPartitionManager.Helper
{
    public class UtilityHelper : ObservableObject
    {
        private string _showMessage;

        /// <summary>
        /// The last progress message of the running work.
        /// </summary>
        public string ShowMessage
        {
            get { return _showMessage; }
            set
            {
                _showMessage = value;
                Common.LogManager.CommonLogger.Info(value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Deletes the file if it is there.
        /// </summary>
        public static void RmFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
