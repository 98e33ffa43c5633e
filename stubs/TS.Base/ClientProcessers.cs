// Stand-in for the outside base library TS.Base: its clients of the maker's click-log and
// recommendation agents (hosts). Nothing is sent.
namespace TS.Base
{
    public static class RegisterAndLogClientProcesser
    {
        public static void AppWriteClickLog(int logType, int viewType)
        {
        }
    }

    public static class AgentSupportClientProcesser
    {
        public static void PopupRecommendMessageCmd(int logFlag, string message, string consoleMessage)
        {
        }
    }
}
