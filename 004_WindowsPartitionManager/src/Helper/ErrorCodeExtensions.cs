namespace WindowsPartitionManager.Helper
{
    public static class ErrorCodeExtensions
    {
        /// <summary>
        /// The text that tells the user an error code: its "ErrorCode_" key in the current language.
        /// </summary>
        public static string ErrorCodeMessage(this ErrorCode errorCode)
        {
            return IoC.Get<ILanguageManager>().GetString("ErrorCode_" + (int)errorCode);
        }
    }
}
