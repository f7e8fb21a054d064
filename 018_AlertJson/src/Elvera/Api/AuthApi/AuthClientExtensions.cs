/*
 * Exposes the F# async login and logout calls of the auth client as .NET Tasks for C# callers.
 * Each login overload wraps its credential in the matching credential-type case and passes an
 * EdCredential of three empty strings. Logout turns null tokens into F# options first. Every
 * method starts the F# async at once through StartAsTask.
 */
using System;
using System.Threading.Tasks;

namespace Elvera.Api.AuthApi
{
    public static class AuthClientInstallerExtensions
    {
        public static Task<Batteries.Errors.Result<Interfaces.AuthStatusInternal<Tuple<Interfaces.AuthDetails, Data.AuthUserData>>, Exception>> FlatLogIn(this Interfaces.IAuthApiClient authClient, Interfaces.AuthCredential cred) {
            var task = authClient.NewLogIn(Interfaces.AuthCredentialType.NewAuthLoginPassword(cred), new Interfaces.EdCredential(string.Empty, string.Empty, string.Empty));
            // The two nulls give StartAsTask no task creation options and no cancellation token,
            // so the returned Task cannot be cancelled from here.
            return Microsoft.FSharp.Control.FSharpAsync.StartAsTask(task, null, null);
        }

        public static Task<Batteries.Errors.Result<Interfaces.AuthStatusInternal<Tuple<Interfaces.AuthDetails, Data.AuthUserData>>, Exception>> FlatLogIn(this Interfaces.IAuthApiClient authClient, Interfaces.AuthGoogleDetails cred) {
            var task = authClient.NewLogIn(Interfaces.AuthCredentialType.NewAuthGoogleDetails(cred), new Interfaces.EdCredential(string.Empty, string.Empty, string.Empty));
            return Microsoft.FSharp.Control.FSharpAsync.StartAsTask(task, null, null);
        }
    }

    public static class AuthClientExtensions {
        public static Task<Microsoft.FSharp.Core.Unit> FlatLogOut
                  (this Api.Interfaces.IAuthApiClient authClient, 
                   string token, string csrfToken, string tdiToken) {        
            // F# represents None as null, so a null token becomes None and any other value becomes
            // Some; the main token is passed through unchanged.
            Microsoft.FSharp.Core.FSharpOption<string> csrfTokenOpt = csrfToken == null ? null : Microsoft.FSharp.Core.FSharpOption<string>.Some(csrfToken);
            Microsoft.FSharp.Core.FSharpOption<string> tdiTokenOpt = tdiToken == null ? null : Microsoft.FSharp.Core.FSharpOption<string>.Some(tdiToken);
            var task = authClient.LogOut(token, csrfTokenOpt, tdiTokenOpt);
            return Microsoft.FSharp.Control.FSharpAsync.StartAsTask
                       (task, null, null);
        }
    }
}
