using Elvera.Services.CoreApi.CheckingService.Models;

namespace Elvera.Domain.Models.Suggestions
{
    /// <summary>
    /// The checking session of the attached field, once the service has started it.
    /// </summary>
    public sealed record SessionContext(CapiSessionUuid SessionId);
}
