/*
 * Holds a JSON payload mapped through System.Text.Json, with a compliance flag, SSO address and
 * institution name.
 */
using System.Text.Json.Serialization;

namespace Elvera.Services.OAuth2.Models
{
    public class AuthEDC
    {
        /// <summary>
        /// Stays false when the key is absent.
        /// </summary>
        [JsonPropertyName("compliant")]
        public bool Compliant { get; set; }

        [JsonPropertyName("ssoUrl")]
        public string SsoUrl { get; set; }

        [JsonPropertyName("institutionName")]
        public string InstitutionName { get; set; } 
    }
}
