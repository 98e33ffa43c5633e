// Stand-in for the outside host library AgentSupportDotNET: no licence server is contacted, the buy
// page is a plain placeholder address.
namespace AgentSupportDotNET.Product
{
    public static class ProductActive
    {
        public static string GetUserLicenseTypeDialyeAction(string platform)
        {
            return "about:blank";
        }
    }
}
