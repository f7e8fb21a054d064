/*
 * Three button kinds, mapped in JSON to lowercase names by the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(ButtonKindJsonConverter))]
    public enum ButtonKind
    {
        Primary,
        Secondary,
        Toggle,
    }
}
