/*
 * Maps an institution's JSON record onto properties through System.Text.Json key names, nesting a
 * VoxInfo object for branding.
 */
using System.Text.Json.Serialization;

namespace Elvera.Services.OAuth2.Models
{
    public class InstitutionInfo
    {
        [JsonPropertyName("id")]
        public int Id { get; set; }

        [JsonPropertyName("admin")]
        public bool IsAdmin { get; set; }

        [JsonPropertyName("voxInfo")]
        public VoxInfo VoxInfo { get; set; }

        [JsonPropertyName("organizationType")]
        public string OrganizationType { get; set; }

        [JsonPropertyName("onboardingType")]
        public string OnboardingType { get; set; }

        /// <summary>
        /// Nullable, so an absent or null maxUsers key stays null rather than becoming 0.
        /// </summary>
        [JsonPropertyName("maxUsers")]
        public int? MaxUsers { get; set; }
    }
}
