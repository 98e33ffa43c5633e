// Stand-in for TS.Common's TS.Common.Core.Extensions string helpers (IsNotBlank).
namespace TS.Common.Core.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNotBlank(this string value)
        {
            return !string.IsNullOrWhiteSpace(value);
        }
    }
}
