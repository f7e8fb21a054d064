using System.Collections.Generic;

namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// A support ticket as the issue reporter files it.
    /// </summary>
    public class Ticket
    {
        public string Subject { get; set; }

        public string Comment { get; set; }

        /// <summary>
        /// Names the report; the collected logs' archive carries it too.
        /// </summary>
        public string ReportId { get; set; }

        public IEnumerable<string> Tags { get; set; }

        public bool IsPublic { get; set; }

        /// <summary>
        /// The collected logs' archive, or null when none was collected.
        /// </summary>
        public string AttachmentFilePath { get; set; }
    }
}
