/*
 * Two text sizes, stored in JSON as lowercase strings through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(TextSizeJsonConverter))]
    public enum TextSize
    {
        Regular,
        Small,
    }
}
