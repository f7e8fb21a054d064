using System;

namespace Elvera.Services.Common.Interfaces
{
    /// <summary>
    /// Who this client is to the services: its client id and version.
    /// </summary>
    public interface IAppIdentityProvider
    {
        string ClientId { get; }

        Version ClientVersion { get; }
    }
}
