using TS.Language;

namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The interface text of an error code.
    /// </summary>
    public class ErrorService
    {
        public static ErrorService Instance { get; } = new ErrorService();

        /// <summary>
        /// The text of the code's name in the current language; empty for a number that is no
        /// ErrorCode.
        /// </summary>
        public string GetMsg(uint code)
        {
            if (code > int.MaxValue || !System.Enum.IsDefined(typeof(ErrorCode), (int)code))
            {
                return string.Empty;
            }
            return LanguageManager.Instance.GetString(((ErrorCode)(int)code).ToString());
        }
    }
}
