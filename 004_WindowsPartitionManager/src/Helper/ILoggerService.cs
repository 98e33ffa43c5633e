namespace WindowsPartitionManager.Helper
{
    /// <summary>
    /// The program's log, as the screens fetch it through IoC.
    /// </summary>
    public interface ILoggerService
    {
        void Info(string message);

        void Error(string message);
    }
}
