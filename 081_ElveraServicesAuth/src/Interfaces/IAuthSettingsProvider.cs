using System;
using Elvera.Services.Auth.Data;
using Elvera.Services.OAuth2.Configuration;
using Elvera.Services.OAuth2.Models;

namespace Elvera.Services.Auth.Interfaces
{
    /// <summary>
    /// The sign-in's settings: the services' addresses, who the client is, and the tokens kept
    /// between runs.
    /// </summary>
    public interface IAuthSettingsProvider : IOAuth2Configuration
    {
        /// <summary>
        /// Base address of the auth service.
        /// </summary>
        string AuthBaseUrl { get; }

        /// <summary>
        /// The page the browser signs in on, and the one it signs up on.
        /// </summary>
        string SignInUrl { get; }

        string SignUpUrl { get; }

        /// <summary>
        /// Where a signed-in user of a blocked country is reported.
        /// </summary>
        string BlockedBaseUrl { get; }

        string Origin { get; }

        Version ClientVersion { get; }

        string ContainerId { get; }

        /// <summary>
        /// The device's id at the auth service; null until it has one.
        /// </summary>
        string Tdi { get; }

        /// <summary>
        /// Set when an organization enrolled this install; its users sign in through their SSO.
        /// </summary>
        string ElveraEnrollmentToken { get; }

        /// <summary>
        /// The client's sign-in has moved to OAuth2: its session tokens are exchanged for OAuth2
        /// tokens, which are then preferred.
        /// </summary>
        bool IsBramemexTokenMigrated { get; }

        /// <summary>
        /// The stored session credentials; null when none are stored.
        /// </summary>
        UserAccountCredentials UserAccountCredentials { get; set; }

        /// <summary>
        /// The stored OAuth2 tokens; null when none are stored.
        /// </summary>
        OAuth2Tokens OAuth2Tokens { get; set; }

        DateTime LastSignOutTimestamp { get; set; }
    }
}
