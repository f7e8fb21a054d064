/*
 * Declares an F# async authentication client: log-in and user-data lookups yield a Result carrying
 * either an auth status over details paired with user data, or an exception, rather than throwing.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Elvera.Batteries.Errors;
using Elvera.Http.ResponseHandling;
using Elvera.Auth.Data;

namespace Elvera.Auth.Interfaces
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IAuthApiClient
    {
        FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> NewLogIn(AuthCredentialType p0, EdCredential p1);

        FSharpAsync<Result<AuthStatusInternal<Tuple<AuthDetails, AuthUserData>>, Exception>> GetUserData(AuthDetails p0);

        FSharpAsync<Unit> SetFreemiumGroup(AuthDetails p0);

        /// <summary>
        /// The CSRF and tdi tokens are optional, so callers pass None when they have none.
        /// </summary>
        FSharpAsync<Unit> LogOut(string token, FSharpOption<string> csrfToken, FSharpOption<string> tdiToken);

        FSharpAsync<FSharpOption<AuthEDC>> GetSsoInfo(FSharpOption<string> tdiToken);

        FSharpAsync<FSharpOption<string>> GetLimitedLoginKey(AuthDetails p0);
    }
}
