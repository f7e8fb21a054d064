using Elvera.Auth.Interfaces;
using Microsoft.FSharp.Core;

namespace Elvera.Services.Auth.Data
{
    /// <summary>
    /// Present when the user's organization manages their client: the service sent managed-mode
    /// (compliance) info for the user.
    /// </summary>
    public class ManagedModeOrganizationInfo
    {
        private ManagedModeOrganizationInfo(bool isManagedMode)
        {
            IsManagedMode = isManagedMode;
        }

        public bool IsManagedMode { get; }

        /// <summary>
        /// Null when the service sent no managed-mode info.
        /// </summary>
        public static ManagedModeOrganizationInfo FromAuthEdc(FSharpOption<AuthEDC> managedModeInfo)
        {
            return managedModeInfo == null ? null : new ManagedModeOrganizationInfo(true);
        }
    }
}
