namespace Elvera.Logging
{
    /// <summary>The log files found and their content, compressed and encrypted, as one Base64 string.</summary>
    public class LogsInfo
    {
        public static readonly LogsInfo Empty = new LogsInfo(0, string.Empty);

        public LogsInfo(int filesCount, string encryptedCompressedLogs)
        {
            FilesCount = filesCount;
            EncryptedCompressedLogs = encryptedCompressedLogs;
        }

        public int FilesCount { get; }

        public string EncryptedCompressedLogs { get; }
    }
}
