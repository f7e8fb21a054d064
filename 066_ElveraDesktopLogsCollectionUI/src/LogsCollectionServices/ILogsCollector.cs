using System.Threading.Tasks;
using LanguageExt;

namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// Packs what support needs to look into an issue.
    /// </summary>
    public interface ILogsCollector
    {
        /// <summary>
        /// The path of the archive made for the report.
        /// </summary>
        Task<string> CollectAsync(string reportId, Option<string> recordingFilePath);
    }
}
