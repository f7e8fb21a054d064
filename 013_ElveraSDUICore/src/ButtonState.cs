/*
 * Four button states, stored in JSON as lowercase strings through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(ButtonStateJsonConverter))]
    public enum ButtonState
    {
        Disabled,
        Enabled,
        Hidden,
        Selected,
    }
}
