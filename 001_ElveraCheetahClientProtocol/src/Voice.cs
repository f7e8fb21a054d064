/*
 * Voice configuration made of the chosen style and tones, a setup flag, and optionally the
 * available styles, the selected role and the list of roles.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    public class Voice
    {
        [JsonPropertyName("selectedStyle")]
        public string SelectedStyle { get; set; }

        [JsonPropertyName("selectedTones")]
        public IList<string> SelectedTones { get; set; }

        [JsonPropertyName("needSetup")]
        public bool NeedSetup { get; set; }

        /// <summary>
        /// Styles, SelectedRole and Roles are left out while null, so a voice with only its
        /// selection writes just the three required fields.
        /// </summary>
        [JsonPropertyName("styles")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public IList<Style> Styles { get; set; }

        [JsonPropertyName("selectedRole")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public string SelectedRole { get; set; }

        [JsonPropertyName("roles")]
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
        public IList<string> Roles { get; set; }
    }
}
