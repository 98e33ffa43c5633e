namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// Writes the screens' log lines to the program's log.
    /// </summary>
    public class LoggerService : ILoggerService
    {
        public void Info(string message)
        {
            LoggerHelper.Log.Info(message);
        }

        public void Error(string message)
        {
            LoggerHelper.Log.Error(message);
        }
    }
}
