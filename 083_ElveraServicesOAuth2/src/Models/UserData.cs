using System.Text.Json.Serialization;

namespace Elvera.Services.OAuth2.Models
{
    /// <summary>
    /// The user as the OAuth2 userinfo endpoint describes them; an id starting with "-" is an
    /// anonymous (signed-out) user.
    /// </summary>
    public class UserData
    {
        [JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonPropertyName("email")]
        public string Email { get; set; }

        [JsonPropertyName("anonymous")]
        public bool IsAnonymous { get; set; }

        [JsonPropertyName("premium")]
        public bool IsPremium { get; set; }

        /// <summary>
        /// Null when the user belongs to no organization.
        /// </summary>
        [JsonPropertyName("institutionInfo")]
        public InstitutionInfo InstitutionInfo { get; set; }
    }
}
