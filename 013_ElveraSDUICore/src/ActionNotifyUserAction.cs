/*
 * Two user-action kinds, sent in JSON as kebab-case strings through the attached converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
    [JsonConverter(typeof(ActionNotifyUserActionJsonConverter))]
    public enum ActionNotifyUserAction
    {
        Click,
        SelectSliderChoice,
    }
}
