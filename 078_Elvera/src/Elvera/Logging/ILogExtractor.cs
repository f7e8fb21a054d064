namespace Elvera.Logging
{
    public interface ILogExtractor
    {
        LogsInfo GetCompressedLogs(string header = null);

        string GetLogsDirectoryPath();

        void EnableUserLogs();

        void DisableUserLogs();

        void RemoveLogs();
    }
}
