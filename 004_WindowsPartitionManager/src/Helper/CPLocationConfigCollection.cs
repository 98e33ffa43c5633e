using System.Collections.Generic;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The pages this copy's location configuration applies to.
    /// </summary>
    public class CPLocationConfigCollection
    {
        public static CPLocationConfigCollection Instance { get; } = new CPLocationConfigCollection();

        private readonly List<LocationPageType> _pageTypes = PEFileStore.Read<List<LocationPageType>>("CPLocationConfig.json");

        public bool IsLocationType(LocationPageType pageType)
        {
            return _pageTypes.Contains(pageType);
        }
    }
}
