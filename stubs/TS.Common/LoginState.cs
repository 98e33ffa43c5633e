// Stand-in for the outside library TS.Common: the account login and licence binding state. No account
// is logged in and no licence is bound here.
using System;

namespace TS.Common
{
    public static class LoginHelper
    {
        public static bool IsLogin
        {
            get { return false; }
        }
    }

    public class RegHelper
    {
        public RegHelper(IntPtr owner)
        {
        }

        public bool AuthHasBind()
        {
            return false;
        }
    }
}
