/*
 * Declares one asynchronous callback that receives an authentication change request.
 */
using System.Threading.Tasks;

namespace Elvera.WebUI.AuthenticationClient;

public interface IAuthenticationClient
{
    Task AuthenticationDidChange(AuthenticationDidChangeRequest authenticationDidChangeRequest);
}
