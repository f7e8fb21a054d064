/*
 * Forwards a Ticket's fields to the injected API client to create a Zendesk ticket, and rethrows
 * the client's IssueReporterServiceException as a TicketCreatorException; other exceptions
 * propagate unchanged.
 */
using System.Threading.Tasks;
using Elvera.Desktop.LogsCollection.Services;
using Elvera.Services.IxtaVia;
using Elvera.Services.IxtaVia.Exceptions;

namespace Elvera.Desktop.Main.Controllers
{
    public class TicketCreator : ITicketCreator
    {
        private readonly IGBApiClient _gbApiClient;

        public TicketCreator(IGBApiClient gbApiClient)
        {
            _gbApiClient = gbApiClient;
        }

        public async Task Zendesk(Ticket ticket)
        {
            try
            {
                // The client call is awaited inside the try, so failures it raises are caught
                // here.
                await this._gbApiClient.CreateZendeskTicket(
                    ticket.Subject,
                    ticket.Comment,
                    ticket.ReportId,
                    ticket.Tags,
                    ticket.IsPublic,
                    ticket.AttachmentFilePath);
            }
            catch (IssueReporterServiceException ex)
            {
                // Keeps the original message and exception as the inner exception.
                throw new TicketCreatorException(ex.Message, ex);
            }
        }
    }
}
