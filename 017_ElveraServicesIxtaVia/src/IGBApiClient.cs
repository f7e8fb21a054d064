using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elvera.Services.IxtaVia
{
    /// <summary>
    /// Calls of the business team service.
    /// </summary>
    public interface IGBApiClient
    {
        /// <summary>
        /// Files a support ticket with the given fields and attachment; a failure of the service
        /// throws <see cref="Exceptions.IssueReporterServiceException"/>.
        /// </summary>
        Task CreateZendeskTicket(string subject, string comment, string reportId, IEnumerable<string> tags, bool isPublic, string attachmentFilePath);
    }
}
