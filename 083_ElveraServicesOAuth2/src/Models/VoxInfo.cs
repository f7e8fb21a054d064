/*
 * Carries company branding read from JSON, embedded in InstitutionInfo under the voxInfo key.
 */
using System.Text.Json.Serialization;

namespace Elvera.Services.OAuth2.Models
{
    public class VoxInfo
    {
        [JsonPropertyName("companyName")]
        public string CompanyName { get; set; }

        [JsonPropertyName("logoUrl")]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Stays false when the key is absent.
        /// </summary>
        [JsonPropertyName("styleGuideEnabled")]
        public bool StyleGuideEnabled { get; set; }
    }
}
