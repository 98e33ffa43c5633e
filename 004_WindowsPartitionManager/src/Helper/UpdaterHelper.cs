namespace WindowsPartitionManager.Helper
{
    public static class UpdaterHelper
    {
        /// <summary>
        /// Shows the message the first time it is asked for, then only hands it back.
        /// </summary>
        public static string ShowmsgMode(string message, ref bool isPrompt)
        {
            if (isPrompt)
            {
                isPrompt = false;
                IoC.Get<IMessageBoxService>().ShowError(message);
            }
            return message;
        }
    }
}
