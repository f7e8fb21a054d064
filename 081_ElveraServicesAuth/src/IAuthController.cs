using System.Threading.Tasks;
using Elvera.Services.Auth.Interfaces;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// Starts the browser sign-in and sign-up of the app's session.
    /// </summary>
    public interface IAuthController
    {
        IAuthorizationHandler AuthSession { get; }

        Task SignInAsync();

        Task SignUpAsync();
    }
}
