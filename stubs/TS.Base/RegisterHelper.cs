// Stand-in for the outside base library TS.Base: the registration state. Nothing is registered here.
namespace TS.Base
{
    public static class RegisterHelper
    {
        public static bool IsRegisterSuccessed()
        {
            return false;
        }

        public static string GetRegisterMail()
        {
            return string.Empty;
        }

        public static int GetRegisterPid()
        {
            return 0;
        }
    }
}
