using System;

namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// The ticket service refused or failed the ticket.
    /// </summary>
    public class TicketCreatorException : Exception
    {
        public TicketCreatorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
