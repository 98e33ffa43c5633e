using System;

namespace WindowsPartitionManager.ViewModels
{
    /// <summary>
    /// The time a partition operation may lean on the storage helper (the operation's disk stays
    /// reserved for it).
    /// </summary>
    public static class StorageAssistedOperation
    {
        public static DateTime? AssistedUntil { get; private set; }

        /// <summary>
        /// Reserves the storage helper for the next minutes.
        /// </summary>
        public static void StorageAssistedOperationTimeRefresh(int minutes)
        {
            AssistedUntil = DateTime.Now.AddMinutes(minutes);
        }

        public static void ClearStorageAssistedOperationFlag()
        {
            AssistedUntil = null;
        }
    }
}
