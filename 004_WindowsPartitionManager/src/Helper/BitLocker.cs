namespace WindowsPartitionManager.Helper
{
    public class BitLocker
    {
        #region singleton stuff

        /// <summary>
        /// Private so that Instance is the only way to get one.
        /// </summary>
        private BitLocker() { }

        private static BitLocker _instance;

        private static readonly object _objLock = new object();

        public static BitLocker Instance
        {
            get
            {
                // This first check skips the lock once the instance exists.
                if (_instance == null)
                {
                    lock (_objLock)
                    {
                        // Checked again under the lock, because another thread may have created
                        // the instance while this one waited.
                        if (_instance == null)
                        {
                            _instance = new BitLocker();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion singleton stuff
    }
}
