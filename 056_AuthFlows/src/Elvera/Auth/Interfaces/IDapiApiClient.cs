/*
 * Declares an F# async client that reads user props and experimental settings for an authenticated
 * user, each as an option.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Elvera.Http.ResponseHandling;
using Elvera.Auth.Data;

namespace Elvera.Auth.Interfaces
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IDapiApiClient
    {
        FSharpAsync<FSharpOption<Settings>> GetUserProps(AuthDetails p0);

        FSharpAsync<FSharpOption<DapiUserData>> GetUserExperimentalSettings(AuthDetails p0);
    }
}
