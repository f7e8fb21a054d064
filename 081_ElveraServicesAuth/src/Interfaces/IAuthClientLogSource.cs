/*
 * Exposes a settable predicate that decides whether internal errors get logged.
 */
using System;

namespace Elvera.Services.Auth.Interfaces
{
    public interface IAuthClientLogSource
    {
        Func<bool> IsLogInternalErrorEnabled { get; set; }
    }
}
