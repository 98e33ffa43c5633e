// Stand-in for the outside base library TS.Base: its value comparison helper.
namespace TS.Base
{
    public static class Common
    {
        public static class ValHelper
        {
            /// <summary>
            /// True when both values read the same as text, so 10030 equals "10030".
            /// </summary>
            public static bool StrEquals(object a, object b)
            {
                return a?.ToString() == b?.ToString();
            }
        }
    }
}
