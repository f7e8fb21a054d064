/*
 * Declares Task-based reads of user props and experimental settings for an authenticated user,
 * each returning an AuthResult rather than an option.
 */
using System.Threading.Tasks;
using Microsoft.FSharp.Core;
using Elvera.Http.ResponseHandling;
using Elvera.Http;
using Elvera.Auth.Data;

namespace Elvera.Auth.Interfaces
{
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IDapiApiClientEx
    {
        Task<AuthResult<Settings>> GetUserPropsEx(AuthDetails p0);

        Task<AuthResult<DapiUserData>> GetUserExperimentalSettingsEx(AuthDetails p0);
    }
}
