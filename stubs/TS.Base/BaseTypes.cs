// Stand-in for the outside base library TS.Base: the interfaces the app's log and analytics helpers
// implement, and the product name it reports under.
namespace TS.Base
{
    public interface ILogBase
    {
    }

    public interface IGABase
    {
    }

    public static class Global
    {
        public static string analyticsSoftName = "WindowsPartitionManager";
    }
}
