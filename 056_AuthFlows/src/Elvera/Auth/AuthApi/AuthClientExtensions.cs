/*
 * Exposes the F# auth client to C# callers as Task-returning extension methods, each wrapping its
 * input into the F# union or option the client expects, building the F# async computation and
 * starting it with FSharpAsync.StartAsTask.
 */
using System;
using System.Threading.Tasks;

using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

using Elvera.Auth.Data;
using Elvera.Batteries.Errors;

namespace Elvera.Auth.AuthApi
{
    using Interfaces;

    public static class AuthClientInstallerExtensions
    {
        public static Task<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>>
            FlatLogIn(this IAuthApiClient authClient, AuthCredential cred)
        {
            // The login is sent with an EdCredential of three empty strings; only the wrapped
            // credential differs between the two overloads.
            var edCred = new EdCredential(String.Empty, String.Empty, String.Empty);
            var authCredType = AuthCredentialType.NewAuthLoginPassword(cred);
            var logIn = authClient.NewLogIn(authCredType, edCred);
            // Null for both optional arguments is F# None, so the task uses default creation
            // options and the default cancellation token.
            return FSharpAsync.StartAsTask(logIn, null, null);
        }

        public static Task<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> FlatLogIn(this IAuthApiClient authClient, AuthGoogleDetails cred)
        {
            var edCred = new EdCredential(String.Empty, String.Empty, String.Empty);

            var authCredType = AuthCredentialType.NewAuthGoogleDetails(cred);
            var logIn = authClient.NewLogIn(authCredType, edCred);
            return FSharpAsync.StartAsTask(logIn, null, null);
        }

    }

    public static class AuthClientExtensions
    {
        public static Task<Unit> FlatLogOut(this IAuthApiClient authClient, String token, String csrfToken, String tdiToken)
        {
            // A null C# string becomes F# None, which is represented as null; otherwise Some wraps
            // it, so "abc" becomes Some "abc".
            var csrf = csrfToken == null ? null : FSharpOption<String>.Some(csrfToken);
            var tdi = tdiToken == null ? null : FSharpOption<String>.Some(tdiToken);
            var logOut = authClient.LogOut(token, csrf, tdi);
            return FSharpAsync.StartAsTask(logOut, null, null);
        }

        public static Task<FSharpOption<AuthEDC>> FlatGetSsoInfo(this IAuthApiClient authClient, String tdiToken)
        {
            var tdi = tdiToken == null ? null : FSharpOption<String>.Some(tdiToken);
            var logOut = authClient.GetSsoInfo(tdi);
            return FSharpAsync.StartAsTask(logOut, null, null);
        }
    }
}
