/*
 * Declares an asynchronous lookup of the current subscription entitlement, plus a stub
 * implementation that reports no information.
 */
namespace Elvera.Services.ElveraBusiness.Abstractions.Passport
{
    using System.Threading.Tasks;

    public interface IPassportManager
    {
        Task<Entitlement> GetEntitlement(bool identityChanged = false);
    }

    public class DummyPassportManager : IPassportManager
    {
        public Task<Entitlement> GetEntitlement(bool identityChanged = false)
        {
            // Ignores identityChanged and returns an already-completed task holding None.
            return Task.FromResult(Entitlement.None);
        }
    }
}
