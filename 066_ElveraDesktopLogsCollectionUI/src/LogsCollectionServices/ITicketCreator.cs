using System.Threading.Tasks;

namespace Elvera.Desktop.LogsCollection.Services
{
    /// <summary>
    /// Files support tickets; a refusal of the service throws <see cref="TicketCreatorException"/>.
    /// </summary>
    public interface ITicketCreator
    {
        Task Zendesk(Ticket ticket);
    }
}
