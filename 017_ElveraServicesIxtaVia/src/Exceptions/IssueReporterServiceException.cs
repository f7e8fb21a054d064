using System;

namespace Elvera.Services.IxtaVia.Exceptions
{
    /// <summary>
    /// The issue-reporting service refused or failed a request.
    /// </summary>
    public class IssueReporterServiceException : Exception
    {
        public IssueReporterServiceException(string message)
            : base(message)
        {
        }
    }
}
