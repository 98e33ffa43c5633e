// Stand-in for the outside product library TsPartitionManager: the edition and the product's
// agreement pages. This is not the turbo edition, and no maker page is named.
using TsPartitionManager.Models;

namespace TsPartitionManager.Helpers
{
    public static class CommonVersion
    {
        public static bool IsTurbo
        {
            get { return false; }
        }
    }

    public static class ProductHelper
    {
        public static ProductInfo ProductInfo { get; } = new ProductInfo();
    }
}

namespace TsPartitionManager.Models
{
    public class ProductInfo
    {
        public string MonthAgreementLink { get; } = "about:blank";

        public string WeekAgreementLink { get; } = "about:blank";
    }
}
